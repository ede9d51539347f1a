/*
 * Forwards every trigger entry on its object to MinigameManager.CatchPrize, passing the collider.
 */
using UnityEngine;

public class Crane_Detect : MonoBehaviour {

	public MinigameManager MiM;

	// Use this for initialization
	void Start () {
	
	}

	//シングルトンを使ってない理由：GetComponentでうまく取得できない時があるので、引っ張ってくる方法をシンプルに変更
	void OnTriggerEnter(Collider collider){
		MiM.CatchPrize (collider);
	}
}
