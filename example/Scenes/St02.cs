// Stage 02: the bill into the change machine, then 1-5-4 on its three buttons.
using UnityEngine;

public static partial class Scenes
{
	public static void st02()
	{
		Stage<ManagerSt02>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End"));
		Item(1, "st02_bill", true);
		GameObject change = Up("St02_Change");
		Spr("Change_Kawa", change, "up_change_kawa", true);
		tk2dSprite coin = Spr("St02_Change_Coin", change, "up_change_coin", true);
		// The coin starts both invisible and untappable; both flags are cleared in one assignment.
		coin.renderer.enabled = coin.collider.enabled = false;
		for (int i = 1; i <= 3; i++)
		{
			// The three buttons sit at x 60, 120, 180 with colliders off. Each has an input
			// display above it that starts on up_tenkey_0.
			Spr("St02_Btn_" + i, change, "up_btn", true, true, 60 * i, -50).collider.enabled = false;
			Spr("St02_Input_" + i, change, "up_tenkey_0", false, true, 60 * i, 0);
		}
	}
}
