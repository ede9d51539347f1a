// Stage 06: the DDR pad 3-1-4-2-4 opens the door; the capsule swiped open gives its item.
using UnityEngine;

public static partial class Scenes
{
	public static void st06()
	{
		ManagerSt06 m = Stage<ManagerSt06>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End"));
		Up("CapBox");
		GameObject capsule = Up("St06_Capsule");
		// The Touch tag is also what Shared gives the crane and shooting-game buttons.
		Spr("Capsule_Close", capsule, "up_capsule_close", true).tag = "Touch";
		Spr("Capsule_Open", capsule, "up_capsule_open", true, false);
		Item(1, "st06_memo");
		GameObject ddr = Up("DDR");
		for (int i = 1; i <= 4; i++) Spr("DDR_Input_" + i, ddr, "up_ddr_" + i, true, true, 60 * i, 0);
		// The array is gathered by the same prefix and count, 4, as the loop above.
		Set(m, "St06_Input", Sprites<tk2dSprite>("DDR_Input_", 4));
		Up("Popn");
		// The mark exists from the start, with its renderer off.
		Spr("st06_Mark", Host.FindAny("Bg01"), "st06_mark").renderer.enabled = false;
	}
}
