// Stage 07: keypad code 13800; the crane bear and the vinyl, combined, show the code.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public static void st07()
	{
		ManagerSt07 m = Stage<ManagerSt07>(Texts("Luiko_Happy|got the bear", "End"));
		GameObject crane = Host.FindAny("CraneGame");
		Host.FindAny("Prize_1").GetComponent<tk2dSprite>().SetSprite("st07_bear");
		Spr("Mouth_Top", crane, "up02_top_01");
		Spr("St07_Dummy", crane, "st07_bear");
		Item(1, "st07_bear", true).gameObject.SetActive(false);
		Item(2, "st07_vinyl", true);
		Item(3, "st07_bearvinyl");
		Box("Bear_Up", Host.FindAny("st07_bear"));
		Box("St07_Mark", Host.FindAny("st07_vinyl"));
		Up("Vinyl_Up");
		// テンキー: Tk_Input_1..10 = 0..9
		GameObject tk = Up("St07_Change");
		for (int i = 1; i <= 10; i++) Spr("Tk_Input_" + i, tk, "up_tenkey_" + (i - 1), true, true, 30 * i, -50);
		Spr("Tk_InputClear", tk, "up_tenkey_clear", true);
		Spr("Tk_InputOK", tk, "up_tenkey_ok", true);
		for (int i = 1; i <= 5; i++) Spr("Tk_Num_" + i, tk, "", false, true, 30 * i, 50).renderer.enabled = false;
		tk2dSprite[] keys = Sprites<tk2dSprite>("Tk_Input_", 10);
		Set(m, "Tk_Input", keys.Concat(new[] { "Tk_InputClear", "Tk_InputOK" }.Select(n => Host.FindAny(n).GetComponent<tk2dSprite>())).ToArray());
		Set(m, "Tk_InputNum", keys);
	}
}
