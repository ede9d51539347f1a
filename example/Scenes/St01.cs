// Stage 01: four red capsule rolls give the water capsule and its key; the key opens the door.
using UnityEngine;

public static partial class Scenes
{
	public static void st01()
	{
		// The texts become the manager's StageText through Stage.
		Stage<ManagerSt01>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "Mariko_Trouble|intro 3", "End", "Luiko_Happy|blue machine hint"));
		Spr("St01_Mark", Host.FindAny("Bg01"), "st01_mark");
		Item(1, "st00_key");
		Spr("collection_prize", Host.FindAny("Bg01"), "tool_coin");
		Spr("Door", Host.FindAny("Bg01"), "2_door_close", true, true, 0, 40).gameObject.AddComponent<Door>();
		Up("SerifuUp");
		SE open = new SE { volume = 0.8f };
		Set(open, "clip", new AudioClip { name = "ドアが開く音" });
		GameObject sm = Obj("SoundManager");
		sm.AddComponent<AudioSource>();
		sm.AddComponent<SoundManager>().SEList = new[] { open };
		GameObject ui = Host.FindAny("UI Root");
		// Tuto_01 to Tuto_04 are all created, but only the first three get a button, btn_tuto1 to
		// btn_tuto3, at x 10, 20, 30. Tuto_04 gets its button only in st10.
		for (int i = 1; i <= 4; i++)
		{
			GameObject tuto = Obj("Tuto_0" + i, ui);
			if (i < 4) Box("btn_tuto" + i, tuto, true, 10 * i, -400);
		}
	}
}
