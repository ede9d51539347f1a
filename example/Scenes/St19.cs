// Stage 19: the tenkey 0 0 2 3 0 opens the door; the crane's candy unwraps into the cellophane for the maze.
using UnityEngine;

public static partial class Scenes
{
	public static void st19()
	{
		ManagerSt19 m = Stage<ManagerSt19>(Texts("Mariko_Normal|intro 1", "Luiko_Happy|intro 2", "End"));
		GameObject bg = Host.FindAny("Bg01");
		Keypad(m, Up("St19_Change"));
		GameObject crane = Host.FindAny("CraneGame");
		Spr("Mouth_Top", crane, "up02_top_01");
		Spr("St19_Dummy", crane, "st19_candy");
		// The crane's first prize, made with tool_coin in Shared, is reskinned as the candy.
		Host.FindAny("Prize_1").GetComponent<tk2dSprite>().SetSprite("st19_candy");
		Item(1, "st19_tag", true);
		// The candy item exists but starts inactive.
		Item(2, "st19_candy", true).gameObject.SetActive(false);
		Item(3, "st19_cellophane");
		// Both lookups find the zoom screens that Item created under Gimmic, named after the
		// sprites st19_candy and st19_cellophane.
		Box("Candy_Up", Host.FindAny("st19_candy"));
		Box("Cellophane_Up", Host.FindAny("st19_cellophane"));
		Box("St19_Maze", bg, true, 100, 0);
		// The room's cellophane starts with its renderer off.
		Spr("St19_Cellophane", bg, "st19_cellophane").renderer.enabled = false;
	}
}
