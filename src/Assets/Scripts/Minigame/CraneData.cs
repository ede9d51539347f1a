/*
 * Holds the crane minigame's serializable references and state: crane parts, buttons, prizes and
 * the caught prize.
 */
using UnityEngine;

[System.Serializable]
public class CraneData {
	public GameObject	Crane_Base;
	public tk2dSprite	Crane_Body;
	public GameObject[] Crane_Btn;
	public GameObject[] Prize;

	public Vector3 Crane_Temp_pos;
	public bool prize_getflg;
	
	public int prize_num;
	public tk2dSprite get_prize;
	public string get_prize_name;
}
