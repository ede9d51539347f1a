// Stage 22: the key in the blue machine's key hole shows its keypad; 9-3-2-1-1 gives the sword; the sword on the figure.
using UnityEngine;

public static partial class Scenes
{
	public static void st22()
	{
		ManagerSt22 m = Stage<ManagerSt22>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End"));
		Item(1, "st22_key", true);
		tk2dSprite sword = Item(2, "st22_sword", true);
		sword.renderer.enabled = sword.collider.enabled = false;
		foreach (string up in new[] { "Tag_Up", "PrizeOut", "St22_Hint" }) Up(up);
		GameObject blue = Host.FindAny("CapMachine_Blue");
		Spr("Key_Hole", blue, "st22_key_hole", true);
		// the St22_Change button sits in Machinery (shown by the key); the Gimmic child St22_Change is the keypad screen
		Box("St22_Change", Obj("Machinery", blue, false));
		Keypad(m, Up("St22_Change"));
		Spr("St22_Figure", blue, "st22_figure_01", true);
		Spr("St22_FigureDummy", Host.FindAny("Bg01"), "st22_figure_01");
		Spr("kiraDummy", Host.FindAny("Bg01"), "kira");
	}
}
