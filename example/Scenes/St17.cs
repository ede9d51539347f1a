// Stage 17: the tenkey 4 3 9 5 7 opens the door; the capsule in the capsule box opens with a right swipe and
// leads to the hint colours.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static void st17()
	{
		ManagerSt17 m = Stage<ManagerSt17>();
		GameObject bg = Host.FindAny("Bg01");
		TenkeyPad(m, Up("St17_Change"));
		Up("CapBox");
		GameObject capsule = Up("St17_Capsule");
		capsule.AddComponent<tk2dSprite>().SetSprite("st06_ball");
		capsule.tag = "Touch";
		Obj("Capsule_Close", capsule);
		Obj("Capsule_Open", capsule, false);
		Up("St17_Hint01");
		Item(1, "st17_hint_01", true);
		Item(2, "st17_hint_02");
		Spr("St17_Mark03", bg, "st17_mark03", true, true, 100, 0);
		Box("St17_Hint04", bg, true, -100, 0);
		foreach (string c in new[] { "Red", "Blue", "Yellow" }) Spr("St17_" + c, bg, "st17_" + c.ToLower()).renderer.enabled = false;
	}

	/// <summary>The tenkey of stages 17 to 19 on its zoom screen: keys Tk_Input_1..10 showing 0..9 (Tk_InputNum_N),
	/// Clear and OK (the 12 Tk_Input), and the five entry places Tk_Num_1..5, hidden.</summary>
	static void TenkeyPad(MonoBehaviour m, GameObject screen)
	{
		List<tk2dSprite> keys = new List<tk2dSprite>();
		for (int i = 1; i <= 10; i++)
		{
			keys.Add(Spr("Tk_Input_" + i, screen, "tenkey_btn", true, true, 30 * i, -50));
			Spr("Tk_InputNum_" + i, keys[i - 1].gameObject, "tenkey_" + (i - 1));
		}
		keys.Add(Spr("Tk_InputClear", screen, "tenkey_clear", true, true, 0, -100));
		keys.Add(Spr("Tk_InputOK", screen, "tenkey_ok", true, true, 60, -100));
		for (int i = 1; i <= 5; i++) Spr("Tk_Num_" + i, screen, "", false, true, 30 * i, 50).renderer.enabled = false;
		Set(m, "Tk_Input", keys.ToArray());
	}
}
