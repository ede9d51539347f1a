// Stage 07: keypad code 13800; the crane bear and the vinyl, combined, show the code.
using UnityEngine;

public static partial class Scenes
{
	public static void st07()
	{
		ManagerSt07 m = Stage<ManagerSt07>(Texts("Luiko_Happy|got the bear", "End"));
		GameObject crane = Host.FindAny("CraneGame");
		// Prize_1 was made by Shared with tool_coin; here it is reskinned as the bear.
		Host.FindAny("Prize_1").GetComponent<tk2dSprite>().SetSprite("st07_bear");
		Spr("Mouth_Top", crane, "up02_top_01");
		Spr("St07_Dummy", crane, "st07_bear");
		// Item creates the zoom screen st07_bear because no object had that name yet. Box below
		// then finds that screen.
		Item(1, "st07_bear", true).gameObject.SetActive(false);
		Item(2, "st07_vinyl", true);
		Item(3, "st07_bearvinyl");
		Box("Bear_Up", Host.FindAny("st07_bear"));
		Box("St07_Mark", Host.FindAny("st07_vinyl"));
		Up("Vinyl_Up");
		// The keypad fills the manager's Tk_Input with twelve keys.
		Keypad(m, Up("St07_Change"));
	}
}
