// Stage 22: the key in the blue machine's key hole shows its keypad; 9-3-2 gives the sword; the sword on the figure.
using System.Linq;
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
		TkPad(Up("St22_Change"), m);
		Spr("St22_Figure", blue, "st22_figure_01", true);
		Spr("St22_FigureDummy", Host.FindAny("Bg01"), "st22_figure_01");
		Spr("kiraDummy", Host.FindAny("Bg01"), "kira");
	}

	/// <summary>The ten-key pad of stages 22, 23 and 25: Tk_Input_1..10 show 1..9, 0; Clear and OK; five digits shown.</summary>
	static void TkPad(GameObject parent, MonoBehaviour m)
	{
		for (int i = 1; i <= 10; i++) Spr("Tk_Input_" + i, parent, "up_tenkey_" + i % 10, true, true, 40 * i, -50);
		foreach (string b in new[] { "Tk_InputClear", "Tk_InputOK" }) Spr(b, parent, "up_tenkey_btn", true);
		for (int i = 1; i <= 5; i++) Spr("Tk_Num_" + i, parent, "", false, true, 40 * i, 50).renderer.enabled = false;
		tk2dSprite[] keys = Sprites<tk2dSprite>("Tk_Input_", 10);
		Set(m, "Tk_InputNum", keys);
		Set(m, "Tk_Input", keys.Concat(new[] { "Tk_InputClear", "Tk_InputOK" }.Select(b => Host.FindAny(b).GetComponent<tk2dSprite>())).ToArray());
	}
}
