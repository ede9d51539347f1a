// Stage 09: the keypad code 87450 opens the door; the crane's UFO prize opens to show it, and the shooting game's UFO.
using UnityEngine;

public static partial class Scenes
{
	public static void st09()
	{
		ManagerSt09 m = Stage<ManagerSt09>(Texts("Mariko_Normal|intro 1", "Luiko_Normal|intro 2", "End"));
		Keypad(m, Up("St09_Change"));
		GameObject crane = Host.FindAny("CraneGame");
		Spr("Mouth_Top", crane, "up02_top_01");
		Spr("St09_Dummy", crane, "st09_ufo_dummy");
		Spr("Prize_9", crane, "st09_ufo", true, true, 150, 0).gameObject.AddComponent<Prize_Detect>();
		Item(1, "st09_ufo_item", true).gameObject.SetActive(false);
		GameObject zoom = Host.FindAny("st09_ufo_item");
		Box("St09_UFO_Up", zoom);
		Obj("UFO", zoom);
		Obj("UFO_open", zoom, false);
		tk2dSprite ufo = Spr("St09_UFO", Host.FindAny("ShootingGame"), "st09_ufo_03");
		Set(m, "St09_UFO_anim", ufo.gameObject.AddComponent<Animation>());
	}
}
