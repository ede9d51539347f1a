/*
 * Holds the shooting minigame's serializable state: screens and logos, the player sprite, HP icons
 * and bullets, four enemy colours with matching beam pools, counters and per-stage flags.
 */
using UnityEngine;

[System.Serializable]
public class ShootingData {
	public GameObject	StartScreen;
	public GameObject	Logo_Cleared;
	public GameObject	Logo_Gameover;

	public bool ShDClear;

	public tk2dSprite 	Player;
	public tk2dSprite[] Player_HP;
	public tk2dSprite[] Bullet;

	public Vector3 Player_Temp_pos;

	public int hp_cnt;
	public int bullet_num;
	
	public tk2dSprite[] EnemyRed;
	public tk2dSprite[] EnemyPink;
	public tk2dSprite[] EnemyBlue;
	public tk2dSprite[] EnemyGreen;
	
	public int enemy_cnt;
	public bool cnt_stopper;

	public tk2dSprite[] BeamRed;
	public tk2dSprite[] BeamPink;
	public tk2dSprite[] BeamBlue;
	public tk2dSprite[] BeamGreen;
	public Animation EnemyMove;

	/// <summary>
	/// Enemy_Bullet decrements this each time a beam hits the wall or the player.
	/// </summary>
	public int beam_cnt;
	public int beam_safe = 2;

	public GameObject[] Shooting_Btn;
	public bool shooting_clear;
	public bool st09_flg;
	public bool st24_flg;
	public bool st24_clearflg;
}
