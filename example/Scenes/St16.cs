// Stage 16: the colour buttons yellow, green, cyan (3, 4, 2 taps) open the door; the coin under the vendor
// opens with an upward swipe; the sparkle gives its item.
using UnityEngine;

public static partial class Scenes
{
	public static void st16()
	{
		ManagerSt16 m = Stage<ManagerSt16>();
		GameObject bg = Host.FindAny("Bg01");
		GameObject change = Up("St16_Change");
		for (int i = 1; i <= 3; i++) Spr("St16_Input_" + i, change, "st16_btn", true, true, 50 * i, 0);
		GameObject under = Host.FindAny("Vendor_Under");
		Box("St16_Swipe", under).tag = "Touch";
		m.Coin_Up = Spr("St16_Coin", under, "st16_coin");
		Spr("CoinOpen_Up", under, "st16_coin_open", false, false);
		m.kira = Spr("St16_Kira", bg, "kira", true, true, 150, 0);
		Spr("kiraDummy", bg, "kira");
		Item(1, "st16_wood_light");
		Spr("collection_prize", bg, "tool_coin");
	}
}
