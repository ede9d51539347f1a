// Stage 18: the tenkey 6 9 2 0 0 in the blue machine shows the gum; tilted right, it drops the key for the door.
using UnityEngine;

public static partial class Scenes
{
	public static void st18()
	{
		ManagerSt18 m = Stage<ManagerSt18>(Texts("Luiko_Normal|intro 1", "Mariko_Trouble|intro 2", "End"));
		Keypad(m, Up("St18_Change"));
		tk2dSprite gumUp = Up("St18_Gum").AddComponent<tk2dSprite>();
		gumUp.SetSprite("st18_gum");
		gumUp.renderer.enabled = false;
		gumUp.collider.enabled = false;
		Obj("St18_Gum2", gumUp.gameObject);
		Obj("St18_Gum02", gumUp.gameObject, false);
		Item(1, "st00_key", true).gameObject.SetActive(false);
		Up("RaceChair");
		Up("St18_Hint");
	}
}
