// Stage 10: the rhythm panel; ten lamps fall onto the gate, five of them hit at the right key open the door.
using UnityEngine;

public static partial class Scenes
{
	public static void st10()
	{
		Stage<ManagerSt10>(Texts("Mariko_Normal|intro 1", "Luiko_Normal|intro 2", "End"));
		GameObject popn = Up("Popn");
		for (int i = 1; i <= 7; i++)
		{
			GameObject lamp = Box("Popn_Lamp_" + i, popn, false, 40 * i, 200);
			lamp.AddComponent<Rigidbody>();
			lamp.AddComponent<st10_Popn>();
			Spr("Popn_Input_" + i, popn, "st10_btn_0" + i, true, true, 40 * i, -150);
		}
		Box("Popn_Gate", popn, true, 0, -120);
		Obj("St10_Font", popn, false);
		Box("btn_tuto4", Obj("Tuto_04", popn), true, 0, 50);
	}
}
