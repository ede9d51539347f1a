// Stage 12: the three meters set to 5, 1, 4 open the door; the card on the machinery shows the hint.
using UnityEngine;

public static partial class Scenes
{
	public static void st12()
	{
		Stage<ManagerSt12>(Texts("Mariko_Normal|intro 1", "Luiko_Normal|intro 2", "End"));
		GameObject input = Up("St12_Input");
		for (int i = 1; i <= 3; i++)
		{
			Spr("St12_Input_" + i, input, "st12_btn", true, true, 60 * i, -100);
			for (int k = 1; k <= 5; k++) Spr("St12_Meter_0" + i + "_" + k, input, "st12_meter", false, true, 60 * i, 20 * k);
			Spr("kira_" + i, Host.FindAny("Bg01"), "kira");
		}
		Box("Machinery", Host.FindAny("Vendor_Bottom"));
		Up("St12_Hint").SetActive(false);
		Item(1, "st12_card", true);
	}
}
