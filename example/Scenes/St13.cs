// Stage 13: the cutter, swiped open, breaks the stool; its button placed on the panel, the order 01 02 03 05 07 06 04
// opens the door.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public static void st13()
	{
		ManagerSt13 m = Stage<ManagerSt13>(Texts("Mariko_Normal|intro 1", "Luiko_Normal|intro 2", "End"));
		Item(1, "st13_cutter", true);
		Box("Cutter_Up", Host.FindAny("st13_cutter")).tag = "Touch";
		Up("Cutter_Brade_Up").SetActive(false);
		Spr("St13_Break", Up("Stool"), "st13_break_01", true);
		Item(2, "st13_btn_08");
		GameObject bg = Host.FindAny("Bg01");
		Spr("St13_Dummy", bg, "st13_break_01");
		Set(m, "St13_Input", Enumerable.Range(1, 7).Select(i => Spr("Popn_Input_0" + i, bg, "st13_btn_0" + i, true, true, 40 * i, 150)).ToArray());
		Spr("Popn_Dummy_07", bg, "st13_btn_07").renderer.enabled = false;
		Host.FindAny("Popn_Input_07").renderer.enabled = false;
		Obj("st13_Mark", bg, false);
	}
}
