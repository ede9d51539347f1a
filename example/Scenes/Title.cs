// The title screen, and the scenes that hold no script of this project.
using UnityEngine;

public static partial class Scenes
{
	public static void Title()
	{
		Obj("ActPackage").AddComponent<ActPackage>().Available = true;
		Ui<UISprite>("FadeBg", Obj("UI Root"), true);
		Obj("ReviewPopUpObj", null, false);
		Obj("TitleManager").AddComponent<TitleManager>();
		Obj("GameManager").AddComponent<GameManager>();
	}

	public static void Opening() { }

	public static void StageSelect() { }
}
