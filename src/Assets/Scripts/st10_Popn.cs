/*
 * Keeps a lamp's starting position; on touching Popn_Gate the lamp moves back there, sends LampSet
 * to Manager and deactivates itself.
 */
using UnityEngine;

public class st10_Popn : MonoBehaviour
{
		private Vector3 Temp_pos;
		public GameObject Manager;

		void Awake()
		{
				Temp_pos = transform.localPosition;
		}
	void OnTriggerEnter (Collider collider)
	{ 
			if (collider.gameObject.name == "Popn_Gate")
			{
					transform.localPosition = Temp_pos;
					Manager.SendMessage("LampSet");
					gameObject.SetActive(false);
			}
	}
}
