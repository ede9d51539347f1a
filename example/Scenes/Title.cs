// The title screen, with its menu bar and touch effects; the scenes that hold no script of this project.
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
		// the menu bar (its button comes on after 13 s) and the menu with Home and Select, under the persistent Master
		Obj("BarManager").AddComponent<BarManager>();
		Obj("AdWebViewIcon").AddComponent<AdWebViewIcon>();
		tk2dSprite bar = Spr("MenubarSprite", Obj("Master"), "menubar", true);
		bar.collider.enabled = false;
		bar.gameObject.AddComponent<MenuBarManager>();
		Spr("MenubarBtnSprite", bar.gameObject, "btn_menu", true).color = new Color(1, 1, 1, 0.265f);
		GameObject bg = Obj("MenuBg", bar.gameObject, false);
		bg.AddComponent<MenuBtn>();
		Ui<UISprite>("HomeBtn", bg, true);
		Ui<UISprite>("SelectBtn", bg, true);
		// touch effects: the TouchEffect prefab (Resources) spawned under ParticleCamera
		GameObject cam = Obj("Main Camera");
		cam.AddComponent<Camera>();
		cam.tag = "MainCamera";
		Obj("ParticleCamera").AddComponent<Camera>();
		GameObject fx = Obj("TouchEffect");
		fx.AddComponent<MeshRenderer>();
		fx.AddComponent<ParticleSystem>();
		Host.RegisterResource("TouchEffect", fx);
		Obj("ParticleManager").AddComponent<ParticleManager>();
	}

	public static void Opening() { }

	public static void StageSelect() { }
}
