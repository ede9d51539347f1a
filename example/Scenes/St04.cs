// Stage 04: the six-key code 6-5-4-8-5-2; the soda from the vending machine, shaken or opened, shows the hint.
using UnityEngine;

public static partial class Scenes
{
	public static void st04()
	{
		// Stage returns the manager it added, so the sprite arrays below can be set on it.
		ManagerSt04 m = Stage<ManagerSt04>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End", "Mariko_Normal|-", "Mariko_Normal|-", "Mariko_Normal|-", "Luiko_Happy|soda opened"));
		Spr("Vd_Input_07", Host.FindAny("Vendor_Bottom"), "up07_btn_01", true);
		Item(1, "st04_soda");
		GameObject soda = Host.FindAny("st04_soda");
		Spr("Soda_Up", soda, "up_soda", true);
		Spr("Soda_Mark", soda, "up_soda_mark").renderer.enabled = false;
		Spr("Soda_Foam", soda, "up_soda_foam").renderer.enabled = false;
		Spr("collection_prize", Host.FindAny("Bg01"), "tool_coin");
		GameObject change = Up("St04_Change");
		// Nine keys, St04_Input_1 to 9, sit at x 40 to 360 in steps of 40, each showing its own
		// digit sprite.
		for (int i = 1; i <= 9; i++) Spr("St04_Input_" + i, change, "up_tenkey_" + i, true, true, 40 * i, -50);
		for (int i = 1; i <= 6; i++) Spr("St04_Light_" + i, change, "up_light", false, true, 40 * i, 50).renderer.enabled = false;
		// The prefixes and counts here (9 and 6) must match the two loops above, or the arrays
		// would not hold those sprites.
		Set(m, "St04_Input_sprt", Sprites<tk2dSprite>("St04_Input_", 9));
		Set(m, "St04_Light_sprt", Sprites<tk2dSprite>("St04_Light_", 6));
	}
}
