// Stages 00 and 02 to 07: each from load to the clear, and wrong codes that leave the door shut.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Stages 0 and 2 to 7, each played from load to its clear, plus wrong inputs that must leave the
/// door shut. Each test chains Run calls on one scene, so every step depends on the state the
/// earlier steps left.
/// </summary>
public class Stages00To07Tests : Play
{
	/// <summary>
	/// Taps prefix+k for each key in turn. Unlike Keys, it sends no OK tap.
	/// </summary>
	static string Inputs(string prefix, params int[] keys) { return string.Join(";", keys.Select(k => "tap " + prefix + k)); }
	/// <summary>
	/// Waits out the intro, advances the dialogue once and closes it.
	/// </summary>
	const string IntroClosed = Intro + "; click Manager SerifuChange; " + Close;

	static void AssertShut()
	{
		// Plays the door sequence and expects no clear post and no Clear object.
		string[] log = Run(Door);
		Assert.DoesNotContain(log, l => l.StartsWith("post: clearstage"));
		Assert.False(Active("Clear"));
	}

	[Fact]
	public void Stage00DoorOpensAtOnce()
	{
		Run("load st00");
		AssertCleared(0, Run(Door));
	}

	[Fact]
	public void Stage02BillThenCode154()
	{
		// The bill is used on the change machine: slot 1 empties and the coin appears.
		Run("load st02", IntroClosed, "tap Item1", "tap St02_Change", "click ItemManager Push1", "tap Change_Kawa");
		Assert.False(Go("UseItem1").GetComponent<UISprite>().enabled);
		Assert.True(Go("St02_Change_Coin").renderer.enabled);
		// Buttons 1, 2 and 3 are tapped 1, 5 and 4 times. The second display shows 5, and the
		// closed door's renderer turns off.
		Run(Taps("St02_Btn_1", 1), Taps("St02_Btn_2", 5), Taps("St02_Btn_3", 4));
		Assert.Equal("up_tenkey_5", Sprite("St02_Input_2"));
		Assert.False(Go("Door_Close").renderer.enabled);
		AssertCleared(2, Run(Door));
	}

	[Fact]
	public void Stage03SlotOn825GivesTheKey()
	{
		// These wait times between the reel stops give the winning result. The coins end at 1970
		// and the key goes into slot 1.
		Run("load st03", IntroClosed, "tap Slot; tap Slot_Up; wait 2; tap Slot_Btn_01; wait 2.6; tap Slot_Btn_03; wait 1.8; tap Slot_Btn_02; wait 1");
		Assert.Equal(1970, Coins());
		Assert.Equal("st00_key", Sprite("UseItem1"));
		Run(Close, "click ItemManager Push1");
		AssertCleared(3, Run(Door));
	}

	[Fact]
	public void Stage04SodaShakenThenCode654852()
	{
		// Buying with vendor input 07 leaves 1880 coins and puts the soda in slot 1.
		Run("load st04", IntroClosed, "tap Vendor_Bottom; tap Vd_Input_07; wait 0.2");
		Assert.Equal(1880, Coins());
		Assert.Equal("st04_soda", Sprite("UseItem1"));
		Run("click BtnManager PreBackBtn; click ItemManager Push1; click ItemManager Push1");
		// Four left-right tilts shake the soda: the mark appears and Soda_Up stops taking taps.
		for (int i = 0; i < 4; i++) Run("tilt 0.8 0 0; tilt -0.8 0 0");
		Assert.True(Go("Soda_Mark").renderer.enabled);
		Assert.False(Go("Soda_Up").collider.enabled);
		Run(Close, "tap St04_Change", Inputs("St04_Input_", 6, 5, 4, 8, 5, 2));
		AssertCleared(4, Run(Door));
	}

	[Fact]
	public void Stage05TacksShootingHintThenDials312()
	{
		// Tapping the tacks in order 1, 2, 3 hides the paper.
		Run("load st05", Inputs("St05_Tack_", 1, 2, 3));
		Assert.False(Go("St05_Paper").renderer.enabled);
		Run("tap ShootingGame; tap Screen_Bg", "touch Btn_A Began; trigger Bullet_1 EnemyBlue_2; wait 0.2");
		Assert.False(Active("EnemyBlue_2"));
		// A hit on the wrong enemy, green 1, brings blue 2 back, so the sequence starts again.
		Run("touch Btn_A Began; trigger Bullet_2 EnemyGreen_1; wait 0.2");
		Assert.True(Active("EnemyBlue_2"));
		// Blue 2, pink 1 and pink 2 in turn reveal the hint and remove the green enemies. The
		// fifth shot reuses Bullet_1.
		Run("touch Btn_A Began; trigger Bullet_3 EnemyBlue_2", "touch Btn_A Began; trigger Bullet_4 EnemyPink_1",
			"touch Btn_A Began; trigger Bullet_1 EnemyPink_2; wait 0.2");
		Assert.True(Active("St05_Hint"));
		Assert.False(Active("EnemyGreen"));
		Run("tap btn_gmclose; tap St05_Change", Taps("St05_Input_1", 3), Taps("St05_Input_2", 1), Taps("St05_Input_3", 2));
		AssertCleared(5, Run(Door));
	}

	[Fact]
	public void Stage06CapsuleSwipedThenPad31424()
	{
		// A swipe of 120 px to the right opens the capsule.
		Run("load st06", IntroClosed, "tap CapBox; tap St06_Capsule",
			"touch Capsule_Close Began 100 200; touch Capsule_Close Moved 220 200; touch Capsule_Close Ended 220 200");
		Assert.True(Active("Capsule_Open"));
		Run("tap Capsule_Open");
		Assert.Equal("st06_memo", Sprite("UseItem1"));
		// DDR pads 3, 1, 4, 2, 4 turn the mark on.
		Run("tap DDR", Inputs("DDR_Input_", 3, 1, 4, 2, 4));
		Assert.True(Go("st06_Mark").renderer.enabled);
		Run(Close);
		Assert.False(Active("UpscreenCloseBtn")); // CapBox stays shut
		AssertCleared(6, Run(Door));
	}

	[Fact]
	public void Stage07CraneBearVinylThenCode13800()
	{
		// The crane prize gives the bear without changing the 1900 coins.
		Run("load st07", Intro, "tap CraneGame; touch btn_a Began; trigger Crane_Detect Prize_1; wait 6; trigger Prize_1 PrizeGetBar; wait 0.1");
		Assert.Equal("got the bear", Label("Text"));
		Assert.Equal(1900, Coins());
		// Combining the items leaves the vinyl in slot 1 and empties slot 2.
		Run(Close, "tap Item1; tap Item2", "click ItemManager Push2; click ItemManager Push2; click ItemManager Push1; tap St07_Mark");
		Assert.Equal("st07_bearvinyl", Sprite("UseItem1"));
		Assert.False(Go("UseItem2").GetComponent<UISprite>().enabled);
		Run(Close, "tap St07_Change", Inputs("Tk_Input_", 2, 4, 9, 1, 1), "tap Tk_InputOK");
		AssertCleared(7, Run(Door));
	}

	[Fact]
	public void WrongCodesLeaveTheDoorShut()
	{
		// Two taps on the first button instead of one.
		Run("load st02", IntroClosed, "tap Item1; tap St02_Change; click ItemManager Push1; tap Change_Kawa", Taps("St02_Btn_1", 2), Taps("St02_Btn_2", 5), Taps("St02_Btn_3", 4));
		AssertShut();
		// Stopping the reels at once awards no key.
		Run("load st03", IntroClosed, "tap Slot; tap Slot_Up; wait 2; tap Slot_Btn_01; tap Slot_Btn_02; tap Slot_Btn_03; wait 1");
		Assert.False(Go("UseItem1").GetComponent<UISprite>().enabled);
		AssertShut();
		// A first digit of 1 instead of 6; light 6 stays off after 1.1 s.
		Run("load st04", IntroClosed, "tap St04_Change", Inputs("St04_Input_", 1, 5, 4, 8, 5, 2), "wait 1.1");
		Assert.False(Go("St04_Light_6").renderer.enabled);
		AssertShut();
		// The dial is entered without the intro being closed.
		Run("load st05", "tap St05_Change", Inputs("St05_Input_", 1, 2, 3));
		AssertShut();
		// A wrong last pad; after 2.1 s the pads can be tapped again.
		Run("load st06", IntroClosed, "tap DDR", Inputs("DDR_Input_", 3, 1, 4, 2, 1), "wait 2.1");
		Assert.True(Go("DDR_Input_1").collider.enabled);
		AssertShut();
		Run("load st07", "tap St07_Change", Inputs("Tk_Input_", 2, 4, 8), "tap Tk_InputOK");
		AssertShut();
	}
}
