/*
 * Passes every trigger entry to GetPrize, which ignores any collider not named PrizeGetBar.
 */
using UnityEngine;

public class Prize_Detect : MonoBehaviour {
	
	public MinigameManager MiM;
	
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider collider) {
		MiM.GetPrize (collider);
	}
}
