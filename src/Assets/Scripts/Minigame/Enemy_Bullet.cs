/*
 * When it hits SpaceWall or Player, an enemy beam hides itself, reloads by name, parks at (0, -28,
 * 0) and decrements the manager's beam count. Player hits first call PrePlayerDamage.
 */
using UnityEngine;

public class Enemy_Bullet : MonoBehaviour {
	
	public MinigameManager MiM;
	
	void OnTriggerEnter(Collider collider){
		if (collider.gameObject.name == "SpaceWall") {
			gameObject.SetActive(false);
			MiM.ReloadBeam(gameObject.name);
			transform.localPosition = new Vector3 (0f, -28f, 0f);
			
			MiM.ShD.beam_cnt -= 1;
		}

		if (collider.gameObject.name == "Player"){
			MiM.PrePlayerDamage ();
			gameObject.SetActive (false);
			MiM.ReloadBeam(gameObject.name);
			transform.localPosition = new Vector3 (0f, -28f, 0f);
			
			MiM.ShD.beam_cnt -= 1;
		}
	}
}
