// Coins, capsule machines, serifu gimmicks and game over, slot machine, collection scene st26.
using System.Linq;
using UnityEngine;
using Xunit;

public class CoinsSlotCollectionTests : Play
{
	/// <summary>
	/// Shared start for the stage tests: load st01, let 1.2 s of frames pass, click SerifuChange on
	/// Manager twice, then run Close. The tests expect 2000 coins after it.
	/// </summary>
	const string Ready = "load st01; wait 1.2; click Manager SerifuChange; click Manager SerifuChange; " + Close;
	static readonly string[] Colours = { "Red", "Blue", "Yellow", "Green", "Pink" };

	static string[] Shown() { return Colours.Where(c => Active("Capsule_" + c)).ToArray(); }

	[Fact]
	public void CapsuleRollCostsAHundredAndShowsOneCapsule()
	{
		Run(Ready);
		Assert.Equal(2000, Coins());
		// Tapping the machine and then its lever costs 100 coins (2000 to 1900). The capsule is
		// still hidden after 1.4 s and shows 0.2 s later.
		string[] log = Run("tap CapMachine_Red; tap Roll_Red", "wait 1.4");
		Assert.Equal(1900, Coins());
		Assert.Contains("animation: CapMachine_Red CapRed_Roll", log);
		Assert.Empty(Shown());
		Run("wait 0.2");
		Assert.Single(Shown());
		Assert.Equal(0f, X("Gimmic/Capsule"));
	}

	[Fact]
	public void CapsuleColoursGiveTextsThenCollectionThenCoins()
	{
		Random.seed = 1;
		Run(Ready);
		// With seed 1 the draws come in this order, so any change in the number or order of random
		// draws shifts every pair. Each pair is the capsule colour drawn and the text its tap
		// shows. Texts 16 and 17 also light Collection_A and Collection_B, and only texts 12 and
		// 13 show Coin_Up.
		var draws = new[] { ("Red", 16), ("Yellow", 15), ("Green", 17), ("Green", 13), ("Yellow", 15), ("Blue", 15), ("Pink", 14), ("Red", 12) };
		foreach (var (colour, text) in draws)
		{
			Run("tap CapMachine_Blue; tap Roll_Blue; wait 1.6");
			Assert.Equal(new[] { colour }, Shown());
			Run("tap Capsule_" + colour);
			Assert.Equal("gimmic text " + text, Label("Text"));
			Assert.False(Active("Capsule_" + colour));
			if (text == 16) Assert.True(Go("Collection_A").renderer.enabled);
			if (text == 17) Assert.True(Go("Collection_B").renderer.enabled);
			Assert.Equal(text == 12 || text == 13, Go("Coin_Up").renderer.enabled);
			Run("click BtnManager PreBackBtn");
		}
		Assert.Equal("get", PlayerPrefs.GetString("collection_3"));
		Assert.Equal("get", PlayerPrefs.GetString("collection_1"));
		// Eight rolls cost 800, and the two coin capsules return 300 between them.
		Assert.Equal(2000 - 800 + 300, Coins());
	}

	[Fact]
	public void ChangeAndSerifuGimmicksShowTheirLines()
	{
		Run(Ready);
		string[] names = { "Change", "Prize_Serifu", "RaceChair_Up", "RaceBlind", "Stool_Serifu", "Stool_Back_Serifu", "Blue_Serifu", "Red_Serifu" };
		for (int i = 0; i < names.Length; i++)
		{
			Run("tap " + names[i]);
			// The text number is the gimmick's index in names, so the order of names matters.
			Assert.Equal("gimmic text " + i, Label("Text"));
			Assert.True(Active("MarikoBase") && Active("UpscreenCloseBtn"));
			Run(Close);
			Assert.False(Active("TextFrameBase"));
		}
	}

	[Fact]
	public void SpentCoinsLeadToGameOver()
	{
		Run(Ready);
		// Twenty rolls at 100 each spend all 2000 coins.
		for (int i = 0; i < 20; i++) Run("tap CapMachine_Blue; tap Roll_Blue; wait 1.6; click BtnManager PreBackBtn");
		Assert.Equal(0, Coins());
		Run("tap CapMachine_Blue; tap Roll_Blue");
		// With no coins left, the roll shows text 22 instead. The game-over screen follows within
		// 3 s, without the clear screen or the next button.
		Assert.Equal("gimmic text 22", Label("Text"));
		Assert.False(Active("JointAnchor"));
		Assert.Contains("sound: gameover", Run("wait 3"));
		Assert.True(Active("JointAnchor") && Active("GameOver"));
		Assert.False(Active("btn_next") || Active("Clear"));
	}

	[Fact]
	public void SlotJackpotPaysAndFlashesTheLamps()
	{
		Run(Ready, "tap Slot");
		// A spin costs 30 coins (2000 to 1970) and disables the lever's collider until the reels
		// stop.
		Assert.Contains("music: slot_roll", Run("tap Slot_Up"));
		Assert.Equal(1970, Coins());
		Assert.False(Go("Slot_Up").collider.enabled);
		// Stopping all three reels at once, then 0.85 s of frames, pays 777 and lights the lamps.
		// After 0.6 s more, every lamp is off again.
		string[] log = Run("tap Slot_Btn_01; tap Slot_Btn_02; tap Slot_Btn_03", "wait 0.85");
		Assert.Contains("music stop", log);
		Assert.Equal(1970 + 777, Coins());
		Assert.True(Active("Slot_Lamp_Left_01") && Active("Slot_Lamp_Right_01"));
		Run("wait 0.6");
		Assert.DoesNotContain(Enumerable.Range(1, 5), i => Active("Slot_Lamp_Left_0" + i) || Active("Slot_Lamp_Right_0" + i));
		Assert.True(Go("Slot_Up").collider.enabled);
	}

	[Fact]
	public void SlotRowsPayByRowAndCloseStopsReels()
	{
		// Stops made 0.9 s into the spin pay the 30 back (1970 to 2000) and leave the third reel
		// at y 100.
		Run(Ready, "tap Slot; tap Slot_Up", "wait 0.9", "tap Slot_Btn_01; tap Slot_Btn_02; tap Slot_Btn_03", "wait 0.9");
		Assert.Equal(2000, Coins());
		Assert.Equal(100f, Go("Lille_03").transform.localPosition.y);
		// Stopping the first reel at once and the other two a second later pays nothing and leaves
		// the reels at 100, 162 and 162.
		Run("tap Slot_Up; tap Slot_Btn_01", "wait 1", "tap Slot_Btn_02; tap Slot_Btn_03", "wait 1");
		Assert.Equal(1970, Coins());
		Assert.Equal(new[] { 100f, 162f, 162f }, new[] { 1, 2, 3 }.Select(i => Go("Lille_0" + i).transform.localPosition.y));
		Assert.False(Active("Slot_Lamp_Left_01"));
		Run("tap Slot_Up", "wait 2", "tap Slot_Btn_01", "wait 1");
		// Closing during a spin stops the music, freezes the reel where it is and re-enables the
		// lever.
		Assert.Contains("music stop", Run("tap Slot/btn_gmclose"));
		float y = Go("Lille_01").transform.localPosition.y;
		Run("wait 2");
		Assert.Equal(y, Go("Lille_01").transform.localPosition.y);
		Assert.True(Go("Slot_Up").collider.enabled);
		Assert.NotEqual(0f, X("Slot"));
		// a reel stopped before the close counts no more: two stops of the next spin check nothing
		Run("tap Slot; tap Slot_Up; tap Slot_Btn_01; tap Slot_Btn_02", "wait 1");
		Assert.False(Go("Slot_Up").collider.enabled);
	}

	[Fact]
	public void CollectionSceneBringsItsMachinesBack()
	{
		// The title's collection button leads to st26 after 2.1 s, and that scene has no
		// Red_Serifu.
		Run("load Title", "click TitleManager GoCollection", "wait 2.1");
		Assert.Equal("st26", Application.loadedLevelName);
		Assert.Null(Go("Red_Serifu"));
		Run("tap CapMachine_Red; tap Roll_Red; wait 1.6");
		Assert.Equal(1900, Coins());
		Assert.Single(Shown());
		Run("click BtnManager PreBackBtn");
		Assert.Equal(0f, X("CapMachine_Red"));
		Assert.NotEqual(0f, X("Gimmic/Capsule"));
		Run("click BtnManager PreBackBtn");
		Assert.NotEqual(0f, X("CapMachine_Red"));
		// A crane prize entering PrizeGetBar adds 250 coins (1900 to 2150) and shows text 18.
		Run("tap CraneGame", "trigger Crane_Detect Prize_1", "trigger Prize_1 PrizeGetBar");
		Assert.Equal(2150, Coins());
		Assert.Equal("gimmic text 18", Label("Text"));
		Run("click BtnManager PreBackBtn");
		Assert.Equal(0f, X("CraneGame"));
		Run("click CharacterManager CollectionOn");
		Assert.True(Active("CollectionObj"));
		// The sprite starts dark, with red below 0.1. The close button stays disabled until 2.1 s
		// have passed and the colour is full.
		Assert.True(Go("KobitoSprite").GetComponent<tk2dSprite>().color.r < 0.1f);
		Assert.False(Go("CollectionCloseBtnSprite").collider.enabled);
		Run("wait 2.1");
		Assert.Equal(1f, Go("KobitoSprite").GetComponent<tk2dSprite>().color.r, 1);
		Assert.True(Go("CollectionCloseBtnSprite").collider.enabled);
		Run("click CharacterManager CollectionOff");
		Assert.False(Active("CollectionObj"));
		// The only error this scene may log is GimmicAction's missing receiver.
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("error") && !l.Contains("GimmicAction has no receiver"));
	}
}
