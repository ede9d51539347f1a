// Stage 03: slot reels stopped on 8, 2, 5 give the key; the key opens the door.
using UnityEngine;

public static partial class Scenes
{
	public static void st03()
	{
		Stage<ManagerSt03>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End"));
		Item(1, "st00_key");
		GameObject slot = Host.FindAny("Slot");
		for (int i = 1; i <= 3; i++) Spr("kira_" + i, slot, "up_kira", false, true, 60 * i, 100);
	}
}
