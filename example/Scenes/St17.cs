// Stage 17: the tenkey 4 3 9 5 7 opens the door; the capsule in the capsule box opens with a right swipe and
// leads to the hint colours.
using UnityEngine;

public static partial class Scenes
{
	public static void st17()
	{
		ManagerSt17 m = Stage<ManagerSt17>();
		GameObject bg = Host.FindAny("Bg01");
		Keypad(m, Up("St17_Change"));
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
}
