/*
 * Covers the title screen and the start of stage 1 using the same scripted Run commands. The tests
 * check the flags logged on load, the title's ad, music, buttons and fade, and the intro dialogue
 * advancing line by line. They also play a full clear of stage 1 under a fixed random seed and
 * confirm that tapping the open door too early does not clear.
 */
using UnityEngine;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void GameManagerLogsItsFlags()
	{
		string[] log = Run("load Title", "wait 0.1");
		Assert.Contains("log: aaaaaaaaaaDoorTapFlg, UnnkoFlg", log);
	}

	[Fact]
	public void TitleButtons()
	{
		string[] log = Run("load Title", "wait 0.1");
		Assert.Contains("ad: promo shown", log);
		Assert.Contains("music: main_bgm", log);
		log = Run("click TitleManager OnCloseBtn");
		Assert.Contains("ad: promo closed", log);
		Assert.False(Go("FadeBg").collider2D.enabled);
		Run("click TitleManager GoReview");
		// The first GoReview call stores ReviewFin as 1. The log of the second call is then
		// expected to hold a url entry.
		Assert.Equal(1, PlayerPrefs.GetInt("ReviewFin"));
		Assert.Contains("url: http://bit.ly/1wecbay", Run("click TitleManager GoReview"));
		// GoMiniGame must log exactly one entry, the button sound.
		Assert.Equal(new[] { "sound: btn_tap" }, Run("click TitleManager GoMiniGame"));
		Assert.Contains("scene: StageSelect", Run("click TitleManager GoSelect"));
		Assert.Contains("scene: Opening", Run("load Title", "click TitleManager GoStart"));
	}

	[Fact]
	public void TitleCollectionFadesThenLoadsSt26()
	{
		Run("load Title", "click TitleManager GoCollection");
		Assert.True(Go("FadeBg").collider2D.enabled);
		// While FadeBg's collider is enabled, the scene is still Title. The st26 load follows only
		// after the 2.1 s wait.
		Assert.Equal("Title", Application.loadedLevelName);
		Run("wait 2.1");
		Assert.Equal("st26", Application.loadedLevelName);
	}

	[Fact]
	public void StageStartShowsIntroUntilEnd()
	{
		Run("load st01", "wait 0.5");
		// At 0.5 s the text frame is not shown yet, but by 1.2 s in total the first intro line is.
		Assert.False(Active("TextFrameBase"));
		Run("wait 0.7");
		Assert.Equal("intro 1", Label("Text"));
		Assert.True(Active("MarikoBase"));
		Assert.True(Active("MarikoName"));
		Assert.Equal("chara_face_01_normal", Sprite("MarikoFace"));
		Run("click Manager SerifuChange");
		Assert.Equal("intro 2", Label("Text"));
		Assert.Equal("chara_face_02_trouble", Sprite("LuikoFace"));
		Assert.True(Active("BtnTap"));
		Run("click Manager SerifuChange");
		Assert.Equal("intro 3", Label("Text"));
		Assert.False(Active("BtnTap"));
		Assert.True(Active("UpscreenCloseBtn"));
		Assert.True(Go("FadeBg").collider2D.enabled);
		Run("wait 2.5");
		// After 2.5 s the fade's alpha sits at 1/255, compared to four decimal places, and its
		// collider is off.
		Assert.Equal(1f / 255, Go("FadeBg").GetComponent<UISprite>().color.a, 4);
		Assert.False(Go("FadeBg").collider2D.enabled);
	}

	[Fact]
	public void Stage01FromLoadToClearThenNext()
	{
		// Seeding Random keeps the four capsule rolls repeatable, which the 1600 coin count and
		// the active Capsule_Water depend on.
		Random.seed = 1;
		Run("load st01", Intro, "click Manager SerifuChange; click Manager SerifuChange", Close);
		for (int i = 0; i < 4; i++) Run("tap CapMachine_Red; tap Roll_Red; wait 1.6; click BtnManager PreBackBtn");
		Assert.Equal(1600, Coins());
		Assert.True(Active("Capsule_Water"));
		Run("tap Capsule_Water");
		Assert.Equal("st00_key", Sprite("UseItem1"));
		Run(Close, "click ItemManager Push1");
		string[] log = Run(Door);
		AssertCleared(1, log);
		Run("click BtnManager GoNext", "wait 2.5");
		Assert.Equal("st02", Application.loadedLevelName);
	}

	[Fact]
	public void DoorOpenBeforeSlideDoesNothing()
	{
		Run("load st01", Intro);
		// Capsule_Water is set active directly rather than through the capsule machine.
		Go("Capsule_Water").SetActive(true);
		Run("tap Capsule_Water", Close, "click ItemManager Push1", "tap Door_Close", "wait 0.5");
		// Door_Open is tapped only 0.5 s after Door_Close, compared with the 3 s wait used in the
		// stage tests. No clearstage post or Clear object may result.
		string[] log = Run("tap Door_Open");
		Assert.DoesNotContain("post: clearstage 1", log);
		Assert.False(Active("Clear"));
	}
}
