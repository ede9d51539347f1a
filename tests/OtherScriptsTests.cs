/*
 * Tests for the title menu bar and its ad toggles, the delayed scene loads of the menu buttons,
 * the touch particle effects, SoundManager.PlaySE and the st01 door. The checks read the game's
 * printed log through Run: lines starting "ad: ", "sound: ", "scene: " and so on. Ads keeps only
 * the ad lines, and Alpha reads the alpha of the menu bar button sprite. Each test sets
 * PlayerPrefs or builds objects first, because the scene reads them while it runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class OtherScriptsTests : Play
{
	static string[] Ads(string[] log) { return log.Where(l => l.StartsWith("ad: ")).ToArray(); }
	static float Alpha() { return Go("MenubarBtnSprite").GetComponent<tk2dSprite>().color.a; }

	[Fact]
	public void MenuBarOpensAfter13sAndTogglesAdViews()
	{
		// With adEnable 3, the icon, top and bottom ads are all toggled. A tap at 12.9 s is
		// refused because the bar only becomes tappable after 13 s.
		PlayerPrefs.SetInt("adEnable", 3);
		Assert.Contains("> MenubarSprite is not tappable now (inactive or no enabled collider)", Run("load Title", "wait 12.9", "tap MenubarSprite"));
		string[] log = Run("wait 0.2", "tap MenubarSprite");
		// Opening the menu hides the three ad views in this order and sets the button alpha to 1.
		// Tapping again reverses this and brings the alpha back to 0.265.
		Assert.Equal(new[] { "ad: AdWEbViewIconOff", "ad: AdViewTopOff", "ad: AdViewBottomOff" }, log);
		Assert.True(Active("MenuBg"));
		Assert.Equal(1f, Alpha());
		log = Run("tap MenubarSprite");
		Assert.Equal(new[] { "ad: AdWEbViewIconOn", "ad: AdViewTopOn", "ad: AdViewBottomOn" }, log);
		Assert.False(Active("MenuBg"));
		Assert.Equal(0.265f, Alpha());
	}

	[Fact]
	public void MenuBarAdStates()
	{
		// For adEnable values 0, 1 and 2, the menu hides no ads, then the icon and top ads, then
		// the icon and bottom ads. Title is reloaded on each pass, so no state carries over.
		string[][] want = { new string[0], new[] { "ad: AdWEbViewIconOff", "ad: AdViewTopOff" }, new[] { "ad: AdWEbViewIconOff", "ad: AdViewBottomOff" } };
		for (int s = 0; s < want.Length; s++)
		{
			PlayerPrefs.SetInt("adEnable", s);
			Run("load Title", "wait 13.1");
			Assert.Equal(want[s], Ads(Run("tap MenubarSprite")));
			Assert.True(Active("MenuBg"));
		}
	}

	[Fact]
	public void MenuButtonsWaitThenLoad()
	{
		// HomeBtnGo waits about a second. At 0.91 s nothing has loaded, and by 1.11 s the ad icon
		// is destroyed and then Title loads; Take(2) checks that order. SelectBtnGo loads
		// StageSelect, and Gohomesean loads Title without waiting.
		Run("load Title", "wait 13.1", "tap MenubarSprite", "click MenuBg HomeBtnGo", "wait 0.9");
		Assert.DoesNotContain("scene: Title", Run("wait 0.01"));
		string[] log = Run("wait 0.2");
		Assert.Equal(new[] { "ad: iconDestory", "scene: Title" }, log.Take(2));
		Run("load Title", "wait 13.1", "tap MenubarSprite", "click MenuBg SelectBtnGo", "wait 1.1");
		Assert.Equal("StageSelect", Application.loadedLevelName);
		Run("load Title", "wait 13.1", "tap MenubarSprite");
		Assert.Contains("scene: Title", Run("click MenuBg Gohomesean"));
	}

	[Fact]
	public void MenuButtonsFromCollectionLoadTitle()
	{
		// The Collection scene is pointed at Title's contents so that the menu bar exists there.
		// From Collection, both buttons load Title and do not destroy the icon.
		Host.Scenes["Collection"] = Host.Scenes["Title"];
		foreach (string m in new[] { "HomeBtnGo", "SelectBtnGo" })
		{
			string[] log = Run("load Collection", "wait 13.1", "tap MenubarSprite", "click MenuBg " + m, "wait 1.1");
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.DoesNotContain("ad: iconDestory", log);
		}
	}

	[Fact]
	public void TouchSpawnsColouredEffectThenDestroysIt()
	{
		// A touch at (120, 80) spawns TouchEffect1 under ParticleCamera at z -50: green 0.5,
		// playing, sorting order 1. It is gone after 1.1 s.
		Run("load Title", "touch ParticleCamera Began 120 80");
		GameObject fx = Go("TouchEffect1");
		Assert.Equal("ParticleCamera", fx.transform.parent.name);
		Assert.Equal(new Vector3(120, 80, -50), fx.transform.position);
		Assert.Equal(0.5f, fx.particleSystem.startColor.g);
		Assert.True(fx.particleSystem.isPlaying);
		Assert.Equal(1, fx.renderer.sortingOrder);
		Run("wait 1.1");
		Assert.Null(Go("TouchEffect1"));
	}

	[Fact]
	public void TouchMovedEveryThirdCanceledResetsLongDragLeavesNothing()
	{
		// After Began and Moved, no second effect exists after 0.02 s, but one does after a
		// further 0.02 s.
		Run("load Title", "touch ParticleCamera Began", "touch ParticleCamera Moved", "wait 0.02");
		Assert.Null(Go("TouchEffect2"));
		Run("wait 0.02");
		Assert.NotNull(Go("TouchEffect2"));
		// Canceled resets the count, so a Moved right after it spawns nothing within 0.02 s. A
		// long drag that ends leaves no children once the effects expire.
		Run("touch ParticleCamera Canceled", "touch ParticleCamera Moved", "wait 0.02");
		Assert.Null(Go("TouchEffect3"));
		Run("wait 2", "touch ParticleCamera Ended", "wait 1.1");
		Assert.Equal(0, Go("ParticleCamera").transform.childCount);
	}

	[Fact]
	public void PlaySEPlaysTheNamedClipOnly()
	{
		Run("load st01", "wait 0.1");
		// The named clip plays at volume 0.8. A name that matches no clip prints nothing.
		Assert.Equal(new[] { "sound: ドアが開く音 volume 0.8" }, Run("click SoundManager PlaySE ドアが開く音"));
		Assert.Empty(Run("click SoundManager PlaySE door"));
	}

	[Fact]
	public void DoorOpensWithSoundAndClearsOrComplains()
	{
		Run("load st01", Intro, "click Manager SerifuChange; click Manager SerifuChange", Close);
		// Without Flg, DoorMove shows the complaint on the upper screen, with SerifuUp at x 0, and
		// logs that the bad-face sprite is missing.
		string[] log = Run("click Door DoorMove");
		Assert.Contains("log: NoSprite:serifu_chara_bad", log);
		Assert.True(Active("UpscreenCloseBtn"));
		Assert.Equal(0f, X("SerifuUp"));
		Run("click BtnManager PreBackBtn");
		Transform t = new GameObject("Stage").transform;
		// Builds the chain Stage/Bg2/Bg2_Wall/TenkeySS. The test then checks that opening the door
		// deactivates the last object in that chain.
		foreach (string n in new[] { "Bg2", "Bg2_Wall", "TenkeySS" }) { GameObject g = new GameObject(n); g.transform.parent = t; t = g.transform; }
		GameObject tenkey = t.gameObject;
		// With Flg true, the door plays its sound, shows the open sprite and disables its own
		// collider and ClearObj's. After 0.5 s, tapping ClearObj clears stage 1.
		log = Run("click Door Flg true", "click Door DoorMove");
		Assert.Contains("sound: ドアが開く音 volume 0.8", log);
		Assert.Equal("2_door_open", Sprite("Door"));
		Assert.False(Go("Door").collider.enabled || tenkey.activeSelf || Go("ClearObj").collider.enabled);
		Run("wait 0.5");
		AssertCleared(1, Run("tap ClearObj", "wait 3"));
	}
}
