/*
 * Recycles a player bullet when it touches SpaceWall or any collider whose name contains Enemy,
 * reporting an enemy hit first.
 */
using UnityEngine;

public class Player_Bullet : MonoBehaviour {
	
	public MinigameManager MiM;

	private bool cnt_stopper;
	
	void OnTriggerEnter (Collider collider)
    {
		if (collider.gameObject.name == "SpaceWall")
        {
			gameObject.SetActive (false);
			// Reparenting first makes the (0, 20, 0) below relative to the player.
			MiM.ReloadBullet (gameObject.name);

			transform.localPosition = new Vector3(0, 20, 0);
		}
		if (collider.gameObject.name.Contains ("Enemy"))
        {

			MiM.PreEnemyDamage (collider);

			gameObject.SetActive (false);
			MiM.ReloadBullet (gameObject.name);

			transform.localPosition = new Vector3(0, 20, 0);
		}
	}
}
