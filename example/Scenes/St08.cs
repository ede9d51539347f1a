// Stage 08: in the blue machine, the keypad code 052 dispenses the water capsule; its key opens the door.
using System.Collections.Generic;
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

	/// <summary>A ten-key pad in a zoom screen: keys Tk_Input_1..10 (digits 0..9, shown by Tk_InputNum_N),
	/// Tk_InputClear and Tk_InputOK (the twelve Tk_Input), and the five hidden places Tk_Num_1..5.</summary>
	static void Keypad(MonoBehaviour m, GameObject screen)
	{
		List<tk2dSprite> keys = new List<tk2dSprite>();
		for (int i = 1; i <= 10; i++)
		{
			keys.Add(Spr("Tk_Input_" + i, screen, "tenkey_btn", true, true, 30 * i, -100));
			Spr("Tk_InputNum_" + i, keys[i - 1].gameObject, "tenkey_num_" + (i - 1));
		}
		keys.Add(Spr("Tk_InputClear", screen, "tenkey_clear", true, true, 30, -150));
		keys.Add(Spr("Tk_InputOK", screen, "tenkey_ok", true, true, 60, -150));
		Set(m, "Tk_Input", keys.ToArray());
		for (int i = 1; i <= 5; i++) Spr("Tk_Num_" + i, screen, "", false, true, 30 * i, 100).renderer.enabled = false;
	}
}
