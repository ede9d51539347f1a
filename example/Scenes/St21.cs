// Stage 21: a plus on the 3x3 grid opens the door; the drink and the rabbit on Pu, Ra and Su are the hint.
using UnityEngine;

public static partial class Scenes
{
	public static void st21()
	{
		ManagerSt21 m = Stage<ManagerSt21>(Texts("Mariko_Normal|intro 1", "End"));
		GameObject bg = Host.FindAny("Bg01");
		Item(1, "st21_prize", true);
		Item(2, "st20_drink");
		Item(3, "st17_rabbit", true);
		foreach (string up in new[] { "Cola_Top", "Cola_Bottom", "Rabbit_Up" }) Up(up);
		GameObject grid = Up("St21_Change");
		for (int i = 1; i <= 9; i++) Spr("Input_" + i, grid, "st21_btn", true, true, 40 * i);
		Set(m, "Input_sprt", Sprites<tk2dSprite>("Input_", 9));
		Spr("collection_prize", bg, "tool_coin");
		Spr("St21_Cola", Host.FindAny("Vendor_Under"), "st20_drink", true);
		Spr("St21_Kira", bg, "kira");
		foreach (string s in new[] { "Pu", "Ra", "Su" })
		{
			Box("St21_" + s, bg);
			tk2dSprite two = Spr("St21_" + s + s, bg, "st21_" + s.ToLower(), true);
			two.renderer.enabled = two.collider.enabled = false;
		}
	}
}
