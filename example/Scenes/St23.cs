// Stage 23: 3-4-8-3-8 on the keypad opens the door; the chocolate unwrapped is the hint.
using UnityEngine;

public static partial class Scenes
{
	public static void st23()
	{
		ManagerSt23 m = Stage<ManagerSt23>();
		Item(1, "st23_choco", true);
		Item(2, "st23_chocolate");
		Spr("Choco_Up", Host.FindAny("st23_choco"), "st23_choco_up", true);
		Keypad(m, Up("St23_Change"));
	}
}
