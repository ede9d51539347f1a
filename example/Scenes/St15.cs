// Stage 15: the DDR pad 3, 4, 4, 3, 3 opens the hole; the handle and the bit make the driver, which takes off
// the plate over the door button.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	public static void st15()
	{
		ManagerSt15 m = Stage<ManagerSt15>();
		GameObject bg = Host.FindAny("Bg01");
		m.St15_Input = Enumerable.Range(1, 4).Select(i => Spr("DDR_Input_0" + i, bg, "st15_ddr", true, true, 40 * i, -200)).ToArray();
		Obj("DDR_InputBase_02", bg);
		GameObject hole = Obj("St15_Hole", bg, false);
		Item(2, "st15_parts_02", true).transform.parent = hole.transform;
		Item(1, "st15_parts_01", true);
		Spr("Parts01_Dummy", bg, "st15_parts_01");
		Item(3, "st15_driver");
		Box("Parts01_Up", Host.FindAny("st15_parts_01"));
		Box("Parts02_Up", Host.FindAny("st15_parts_02"));
		Spr("St15_Plate", bg, "st15_plate", true, true, 200, 0);
		Spr("St15_Door_Btn", bg, "st15_door_btn", true, true, 200, 0).collider.enabled = false;
		Spr("kira_1", bg, "kira");
		Up("Stool");
		Up("Stool_Up");
		Obj("St15_anim", Box("RaceGame", bg, true, -200, 0)).AddComponent<Animation>();
	}
}
