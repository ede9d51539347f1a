// Stage 11: the cloth wipes the cloud off the crane; its prize shows the keypad code 35720, which opens the door.
using UnityEngine;

public static partial class Scenes
{
	public static void st11()
	{
		ManagerSt11 m = Stage<ManagerSt11>(Texts("Mariko_Normal|intro 1", "Luiko_Normal|intro 2", "End"));
		Keypad(m, Up("St11_Change"));
		GameObject crane = Host.FindAny("CraneGame");
		crane.collider.enabled = false;
		Spr("St11_Cloud", Host.FindAny("Bg01"), "st11_cloud", true, true, 100, 0);
		Spr("Mouth_Top", crane, "up02_top_01");
		Spr("Prize_9", crane, "st11_open", true, true, 150, 0).gameObject.AddComponent<Prize_Detect>();
		Item(1, "st11_hint", true).gameObject.SetActive(false);
		Item(2, "st11_cloth", true);
	}
}
