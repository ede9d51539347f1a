// Stage 14: the slot reels stopped on 1, 8, 6 open the door; the crane's potato shows the hint on its back.
using UnityEngine;

public static partial class Scenes
{
	public static void st14()
	{
		Stage<ManagerSt14>(Texts("Mariko_Normal|intro 1", "Luiko_Trouble|intro 2", "End"));
		GameObject crane = Host.FindAny("CraneGame");
		Spr("Mouth_Top", crane, "up02_top_01");
		Spr("St14_Dummy", crane, "st14_potato");
		Host.FindAny("Prize_1").GetComponent<tk2dSprite>().SetSprite("st14_potato");
		Item(1, "st14_potato", true).gameObject.SetActive(false);
		GameObject potato = Host.FindAny("st14_potato");
		Box("Potato_Up", potato);
		Box("PotatoBack_Up", potato, false);
		for (int i = 1; i <= 3; i++) Spr("kira_" + i, Host.FindAny("Slot"), "kira").renderer.enabled = false;
	}
}
