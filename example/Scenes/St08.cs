// Stage 08: in the blue machine, the keypad code 05200 dispenses the water capsule; its key opens the door.
using UnityEngine;

public static partial class Scenes
{
	public static void st08()
	{
		ManagerSt08 m = Stage<ManagerSt08>(Texts("Mariko_Normal|intro 1", "Luiko_Normal|intro 2", "End"));
		Keypad(m, Up("St08_Change"));
		Item(1, "st00_key");
		Spr("collection_prize", Host.FindAny("Bg01"), "tool_coin");
		Spr("kira_1", Host.FindAny("Bg01"), "kira");
	}
}
