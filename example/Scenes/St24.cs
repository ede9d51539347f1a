// Stage 24: three shakes, five upward swipes and one tap set the marks 3, 5, 1; the shooting game cleared shows the hint.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public static void st24()
	{
		ManagerSt24 m = Stage<ManagerSt24>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End"));
		GameObject marks = Up("St24_Change");
		for (int i = 1; i <= 3; i++) Spr("Input_0" + i, marks, "up_tenkey_mark_01", true, true, 80 * i);
		Host.FindAny("Input_02").tag = "Touch";
		Set(m, "Input_sprt", Sprites<tk2dSprite>("Input_0", 3));
		Set(m, "ShootKey", new[] { "Btn_Left", "Btn_Right", "Btn_A", "Btn_B" }.Select(Host.FindAny).ToArray());
		Obj("St24_Hint", Host.FindAny("ShootingGame"), false);
		for (int i = 1; i <= 2; i++) Spr("kira_" + i, Host.FindAny("Bg01"), "kira");
	}
}
