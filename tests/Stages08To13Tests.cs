/*
 * Stages 8 to 13, played from load to their clear, plus wrong orders and codes that must leave the
 * door shut. Start waits out the intro, advances the dialogue once and closes it. Crane catches
 * Prize_9 and leaves the minigame. Keys, from Play, taps keypad keys and then OK. Lamps and
 * Stage13ToPanel build the shared command sequences, and every step depends on the state the
 * earlier steps left.
 */
using UnityEngine;
using Xunit;

public class Stages08To13Tests : Play
{
	const string Start = Intro + "; click Manager SerifuChange; " + Close;
	const string Crane = "touch btn_a Began; trigger Crane_Detect Prize_9; wait 8; trigger Prize_9 PrizeGetBar; wait 0.1; tap btn_gmclose";

	[Fact]
	public void Stage08KeypadDispensesTheWaterKey()
	{
		// The right code shows 5 on the second digit and dispenses the water capsule, which holds
		// the key.
		Run("load st08", Start, "tap CapMachine_Blue; tap St08_Change", Keys(1, 6, 3, 1, 1));
		Assert.Equal("tenkey_num_5", Sprite("Tk_Num_2"));
		Assert.True(Active("Capsule_Water"));
		Run("tap Capsule_Water");
		Assert.Equal("st00_key", Sprite("UseItem1"));
		// Two closes leave the keypad and the machine. The key used on the door plays use_key.
		Run(Close, Close, "click ItemManager Push1");
		string[] log = Run(Door);
		Assert.Contains("sound: use_key", log);
		AssertCleared(8, log);
	}

	[Fact]
	public void Stage09CraneUfoShootingUfoAndKeypad()
	{
		// The crane prize changes the mouth sprite.
		Run("load st09", Start, "tap CraneGame", Crane);
		Assert.Equal("up02_top_02", Sprite("Mouth_Top"));
		// The item used on the UFO close-up opens it.
		Run("tap Item1; click ItemManager Push1; click ItemManager Push1; tap St09_UFO_Up");
		Assert.True(Active("UFO_open"));
		Assert.False(Active("UFO"));
		Run(Close, "tap ShootingGame; tap Screen_Bg");
		// Inside the shooting game the stage's UFO plays UFO_Move. Hitting it switches it to
		// sprite 04.
		Assert.Equal("UFO_Move", Go("St09_UFO").GetComponent<Animation>().playing);
		Run("touch Btn_A Began; trigger Bullet_1 EnemyUFO; wait 0.2");
		Assert.Equal("st09_ufo_04", Sprite("St09_UFO"));
		Run("tap btn_gmclose; tap St09_Change", Keys(9, 8, 5, 6, 1));
		AssertCleared(9, Run(Door));
	}

	[Fact]
	public void Stage10FiveHitsAtTheRightLamps()
	{
		// Closing tutorial 4 starts the lamps.
		Run("load st10", Start, "tap Popn; tap btn_tuto4");
		Assert.True(Active("Popn_Lamp_1"));
		Assert.False(Active("Tuto_04"));
		// Each tap arms an input, and the following lamp triggers are lamps reaching Popn_Gate.
		// These pairings give the five hits that reveal the font and disable the inputs.
		Run("tap Popn_Input_1", Lamps(1, 4), "tap Popn_Input_1", Lamps(1), "tap Popn_Input_6", Lamps(6, 5, 2, 3),
			"tap Popn_Input_1", Lamps(1, 7), "tap Popn_Input_6", Lamps(6));
		Assert.True(Active("St10_Font"));
		Assert.False(Go("Popn_Input_1").collider.enabled);
		AssertCleared(10, Run(Close, Door));
	}

	static string Lamps(params int[] lamps)
	{
		string s = "";
		// Each fragment ends in "; ", so results can be joined to other command strings.
		foreach (int k in lamps) s += "trigger Popn_Lamp_" + k + " Popn_Gate; ";
		return s;
	}

	[Fact]
	public void Stage10MissedHitsFailAndPopnRestarts()
	{
		// Arming input 2 first and running the whole lamp sequence leads to a miss on lamp 6. The
		// font and door stay shut, and tapping Popn restarts at lamp 1.
		Run("load st10", Start, "tap Popn; tap btn_tuto4", "tap Popn_Input_2", Lamps(1, 4, 1, 6, 5, 2, 3, 1, 7));
		string[] log = Run(Lamps(6));
		Assert.Contains("sound: tenkey_miss", log);
		Assert.False(Active("St10_Font"));
		Assert.False(Active("Door_Open"));
		Run("tap Popn");
		Assert.True(Active("Popn_Lamp_1"));
	}

	[Fact]
	public void Stage11ClothFreesTheCraneThenKeypad()
	{
		Run("load st11", Start);
		// The crane starts locked. The cloth used on the cloud consumes it and unlocks the crane
		// after 2.1 s.
		Assert.False(Go("CraneGame").collider.enabled);
		Run("tap Item2; click ItemManager Push1; tap St11_Cloud; wait 2.1");
		Assert.False(Go("UseItem1").GetComponent<UISprite>().enabled);
		Assert.True(Go("CraneGame").collider.enabled);
		Run("tap CraneGame", Crane, "tap Item1");
		Assert.Equal("up02_top_02", Sprite("Mouth_Top"));
		Assert.Equal("st11_hint", Sprite("UseItem1"));
		Run("tap St11_Change", Keys(4, 6, 8, 3, 1));
		AssertCleared(11, Run(Door));
	}

	[Fact]
	public void Stage12CardHintThenMeters514()
	{
		// The card used inside the vendor reveals the hint.
		Run("load st12", Start, "tap Item1; click ItemManager Push1; tap Vendor_Bottom; tap Machinery; tap St12_Hint");
		Assert.True(Active("St12_Hint"));
		Run(Close, Close, "tap St12_Input");
		// Meters 2, 3 and 1 are tapped 1, 4 and 5 times, which opens the door.
		Run(Taps("St12_Input_2", 1), Taps("St12_Input_3", 4), Taps("St12_Input_1", 5));
		Assert.False(Go("St12_Meter_01_5").renderer.enabled);
		Assert.True(Active("Door_Open"));
		AssertCleared(12, Run(Door));
	}

	[Fact]
	public void Stage12MeterPastOneLeavesDoorShutThenWraps()
	{
		Run("load st12", Start, "tap St12_Input", Taps("St12_Input_2", 2), Taps("St12_Input_3", 4), Taps("St12_Input_1", 5));
		Assert.False(Active("Door_Open"));
		// Six taps on meter 2 show its fifth mark but leave the door shut. One more, seven in all,
		// opens it like a single tap did.
		Run(Taps("St12_Input_2", 4));
		Assert.True(Go("St12_Meter_02_5").renderer.enabled);
		Assert.False(Active("Door_Open"));
		Run(Taps("St12_Input_2", 1));
		Assert.True(Active("Door_Open"));
	}

	/// <summary>
	/// The panel order is 1, 2, 3, 5, 7, 6, 4.
	/// </summary>
	const string Panel = "tap Popn_Input_01; tap Popn_Input_02; tap Popn_Input_03; tap Popn_Input_05; tap Popn_Input_07; tap Popn_Input_06; tap Popn_Input_04";

	static void Stage13ToPanel()
	{
		// An 80 px swipe on the cutter brings out the blade.
		Run("load st13", Start, "tap Item1; click ItemManager Push1; click ItemManager Push1",
			"touch Cutter_Up Began 0 0; touch Cutter_Up Moved 80 0; touch Cutter_Up Ended 80 0");
		Assert.True(Active("Cutter_Brade_Up"));
		Run(Close, "tap Stool; tap St13_Break");
		Assert.Equal("st13_break_02", Sprite("St13_Break"));
		// The second item makes panel button 7 visible.
		Run(Close, "click ItemManager Push2; tap Popn_Input_07");
		Assert.True(Go("Popn_Input_07").renderer.enabled);
	}

	[Fact]
	public void Stage13CutterButtonAndPanelOrder()
	{
		Stage13ToPanel();
		Run(Panel);
		Assert.True(Active("st13_Mark"));
		AssertCleared(13, Run(Door));
	}

	[Fact]
	public void Stage13WrongOrderLeavesDoorShutThenRetry()
	{
		Stage13ToPanel();
		// Ascending order misses. After 2.1 s the right order opens the door.
		string[] log = Run("tap Popn_Input_01; tap Popn_Input_02; tap Popn_Input_03; tap Popn_Input_04; tap Popn_Input_05; tap Popn_Input_06; tap Popn_Input_07", "wait 2.1");
		Assert.Contains("sound: tenkey_miss", log);
		Assert.False(Active("Door_Open"));
		Run(Panel);
		Assert.True(Active("Door_Open"));
	}

	[Fact]
	public void WrongKeypadCodesLeaveDoorShutUntilClearedAndRight()
	{
		foreach (var (stage, keys) in new[] { ("08", new[] { 1, 6, 3, 1, 1 }), ("09", new[] { 9, 8, 5, 6, 1 }), ("11", new[] { 4, 6, 8, 3, 1 }) })
		{
			// Keys 1, 2 and OK miss and open nothing.
			string[] log = Run("load st" + stage, Start, "tap St" + stage + "_Change", Keys(1, 2));
			Assert.Contains("sound: tenkey_miss", log);
			Assert.False(Active("Door_Open") || Active("Capsule_Water"));
			// The right code entered straight after a miss does not clear. It works only after
			// Tk_InputClear, and then it opens the door or, on st08, gives the capsule.
			log = Run(Keys(keys));
			Assert.DoesNotContain("sound: tenkey_clear", log);
			log = Run("tap Tk_InputClear", Keys(keys));
			Assert.Contains("sound: tenkey_clear", log);
			Assert.True(Active("Door_Open") || Active("Capsule_Water"));
		}
	}
}
