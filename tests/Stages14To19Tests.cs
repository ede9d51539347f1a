/*
 * Stages 14 to 19, played from load to their clear, plus wrong inputs. Talk advances the dialogue,
 * and Crane plays Prize_1 and closes the minigame. This file's AssertShut checks that the given
 * log had a miss and that tapping the door plays no open sound and leaves Door_Open untappable.
 * Some steps deselect or reselect items to show that an item is not used on the wrong target; the
 * existing comments name the handler involved.
 */
using Xunit;

public class Stages14To19Tests : Play
{
	const string Talk = "click Manager SerifuChange";
	const string Crane = "tap CraneGame; touch btn_a Began; trigger Crane_Detect Prize_1; wait 8; trigger Prize_1 PrizeGetBar; tap btn_gmclose";

	static void AssertShut(string[] log)
	{
		Assert.Contains("sound: tenkey_miss", log);
		string[] door = Run("tap Door_Close", "wait 3");
		Assert.DoesNotContain("sound: open_door", door);
		Assert.False(Go("Door_Open").collider.enabled);
	}

	[Fact]
	public void Stage14SlotOn186ThenPotatoHint()
	{
		Run("load st14", Intro, Talk, Close, Crane);
		Assert.Equal("up02_top_02", Sprite("Mouth_Top"));
		Run("tap Item1; click ItemManager Push1; click ItemManager Push1; tap Potato_Up");
		Assert.True(Active("PotatoBack_Up"));
		// With these stop timings the reels read 1, 8, 6. The coins are written as 2000 − 100 − 30
		// = 1870.
		Run(Close, "tap Slot; tap Slot_Up; wait 1.8; tap Slot_Btn_02; wait 1.8; tap Slot_Btn_03; wait 3.8; tap Slot_Btn_01; wait 1");
		Assert.Equal(new[] { 1, 8, 6 }, Go("BtnManager").GetComponent<BtnManager>().SD.lille_cnt);
		Assert.Equal(2000 - 100 - 30, Coins());
		AssertCleared(14, Run("tap btn_gmclose", Door));
	}

	[Fact]
	public void Stage14OtherReelsKeepDoorShut()
	{
		// Stopping at other times gives 0, 9, 8, and the door stays shut.
		Run("load st14", Intro, Talk, Close, "tap Slot; tap Slot_Up; tap Slot_Btn_01; wait 0.8; tap Slot_Btn_02; wait 1; tap Slot_Btn_03; wait 1; tap btn_gmclose");
		Assert.Equal(new[] { 0, 9, 8 }, Go("BtnManager").GetComponent<BtnManager>().SD.lille_cnt);
		Assert.DoesNotContain("sound: open_door", Run("tap Door_Close", "wait 3"));
		Assert.False(Go("Door_Open").collider.enabled);
	}

	const string Ddr = "tap DDR_Input_03; tap DDR_Input_04; tap DDR_Input_04; tap DDR_Input_03; tap DDR_Input_03";

	[Fact]
	public void Stage15DdrPartsDriverPlateButton()
	{
		// Pads 3, 4, 4, 3, 3 open the hole after 0.5 s and hide pad base 2.
		Run("load st15", Intro, Ddr, "wait 0.5");
		Assert.True(Active("St15_Hole"));
		Assert.False(Active("DDR_InputBase_02"));
		// The parts are combined into the driver. The driver on the plate exposes the button, and
		// tapping it mirrors the button to scale x -1.
		Run("tap Item1; tap Item2; click ItemManager Push1; click ItemManager Push1; click ItemManager Push2; tap Parts01_Up");
		Assert.Equal("st15_driver", Sprite("UseItem1"));
		Run("click ItemManager Push1; tap St15_Plate; tap St15_Door_Btn");
		Assert.Equal(-1f, Go("St15_Door_Btn").transform.localScale.x);
		AssertCleared(15, Run(Door));
	}

	[Fact]
	public void Stage15WrongStepsLeaveHoleShutAndDeselectedItemsUnused()
	{
		// One wrong step misses, and the pads are usable again after 2.5 s.
		string[] log = Run("load st15", Intro, "tap DDR_Input_03; tap DDR_Input_04; tap DDR_Input_03; tap DDR_Input_03; tap DDR_Input_03; wait 2.5");
		Assert.Contains("sound: tenkey_miss", log);
		Assert.False(Active("St15_Hole"));
		Assert.True(Go("DDR_Input_01").collider.enabled);
		// a part selected, zoomed, then deselected is not used on the other part (ManagerSt15.UseItem)
		Run(Ddr, "tap Item1; tap Item2; click ItemManager Push2; click ItemManager Push2", Close, "click ItemManager Push2; click ItemManager Push1; click ItemManager Push1; tap Parts01_Up");
		Assert.Equal("st15_parts_01", Sprite("UseItem1"));
		// nor the driver on the plate (ManagerSt15.UseItem)
		Run("click ItemManager Push2; tap Parts01_Up", Close, "click ItemManager Push1; click ItemManager Push1", Close, "click ItemManager Push1; tap St15_Plate");
		Assert.True(Go("St15_Plate").renderer.enabled);
	}

	[Fact]
	public void Stage16CoinSwipeSparkleAndColours342()
	{
		// A 60 px swipe up on the coin opens it. The sparkle gives the wood light.
		Run("load st16", Intro, "tap Vendor_Bottom; tap Vendor_Under; touch St16_Swipe Began 0 0; touch St16_Swipe Moved 0 60; touch St16_Swipe Ended 0 60");
		Assert.True(Active("CoinOpen_Up"));
		Assert.False(Active("St16_Coin"));
		Run(Close, Close, "tap St16_Kira");
		Assert.Equal("st16_wood_light", Sprite("UseItem1"));
		// Taps 3, 3, then 1 and 2 three times, then 2 move the colour panel off centre.
		Run("tap St16_Change; tap St16_Input_3; tap St16_Input_3");
		for (int i = 0; i < 3; i++) Run("tap St16_Input_1; tap St16_Input_2");
		Run("tap St16_Input_2");
		Assert.NotEqual(0f, X("St16_Change"));
		AssertCleared(16, Run(Door));
	}

	[Fact]
	public void Stage16WrongColoursKeepDoorShut()
	{
		// Taps 1, 1, 1, 2, 3 leave the colour panel centred at x 0.
		Run("load st16", Intro, "tap St16_Change; tap St16_Input_1; tap St16_Input_1; tap St16_Input_1; tap St16_Input_2; tap St16_Input_3");
		Assert.Equal(0f, X("St16_Change"));
		Assert.DoesNotContain("sound: open_door", Run(Close, "tap Door_Close", "wait 3"));
		Assert.False(Go("Door_Open").collider.enabled);
	}

	[Fact]
	public void Stage17Tenkey43957()
	{
		// The keypad has a key 10. The right code shows 9 on digit 3 and locks OK.
		Run("load st17", Intro, "tap St17_Change", Keys(5, 4, 10, 6, 8));
		Assert.Equal("tenkey_num_9", Sprite("Tk_Num_3"));
		Assert.False(Go("Tk_InputOK").collider.enabled);
		AssertCleared(17, Run(Door));
	}

	[Fact]
	public void Stage17WrongCodeThenCapsuleHintsCloseStepByStep()
	{
		AssertShut(Run("load st17", Intro, "tap St17_Change", Keys(5, 4, 10, 6, 9), Close));
		// A 60 px swipe right opens the capsule.
		Run("tap CapBox; tap St17_Capsule; touch St17_Capsule Began 0 0; touch St17_Capsule Moved 60 0; touch St17_Capsule Ended 60 0; tap St17_Hint01");
		Assert.Equal("st06_ball_open", Sprite("St17_Capsule"));
		// closing the hint goes back to the capsule, then to the box, and leaves no screen centred (ManagerSt17.BackBtnAction)
		Run(Close);
		Assert.Equal(0f, X("St17_Capsule"));
		Assert.NotEqual(0f, X("CapBox"));
		Run(Close);
		Assert.Equal(0f, X("CapBox"));
		Run(Close);
		Assert.NotEqual(0f, X("CapBox"));
		// The mark and the selected item reveal the blue mark.
		Run("tap CapBox; tap St17_Capsule; tap St17_Hint01; tap Item1", Close, "tap St17_Mark03; click ItemManager Push2; tap St17_Hint04");
		Assert.True(Go("St17_Blue").renderer.enabled);
	}

	[Fact]
	public void Stage18TenkeyGumTiltKey()
	{
		Run("load st18", Intro, Talk, Close, "tap CapMachine_Blue; tap St18_Change", Keys(7, 10, 3, 1, 1));
		// The right code brings the gum to x 0. A tilt of 0.3 is too little to drop the key.
		Assert.Equal(0f, X("St18_Gum"));
		Run("tilt 0.3 0 0");
		Assert.False(Active("Item1"));
		// Tilting 0.8 in x and -0.5 in z swaps the gum sprites and releases Item1. Tilt is reset
		// before the key is used.
		Run("tilt 0.8 0 -0.5");
		Assert.True(Active("St18_Gum02"));
		Assert.False(Active("St18_Gum2"));
		Run("tap Item1; tilt 0 0 0; click ItemManager Push1");
		Assert.Equal("st00_key", Sprite("UseItem1"));
		AssertCleared(18, Run(Door));
	}

	[Fact]
	public void Stage18WrongCodeKeepsGumHidden()
	{
		string[] log = Run("load st18", Intro, Talk, Close, "tap CapMachine_Blue; tap St18_Change", Keys(7, 10, 3, 1, 2));
		Assert.Contains("sound: tenkey_miss", log);
		// A wrong last key leaves the gum hidden and the door untappable.
		Assert.False(Go("St18_Gum").renderer.enabled);
		Assert.False(Go("Door_Open").collider.enabled);
	}

	[Fact]
	public void Stage19CraneCandyCellophaneAndTenkey00230()
	{
		// Item 2 used on the candy yields the cellophane, zoomed at x 0.
		Run("load st19", Intro, Talk, Close, Crane, "tap Item2; click ItemManager Push1; click ItemManager Push1; tap Candy_Up");
		Assert.Equal("st19_cellophane", Sprite("UseItem2"));
		Assert.Equal(0f, X("st19_cellophane"));
		// The cellophane used on the maze shows it. The right code then opens the door.
		Run(Close, "click ItemManager Push2; tap St19_Maze");
		Assert.True(Go("St19_Cellophane").renderer.enabled);
		AssertCleared(19, Run("tap St19_Change", Keys(1, 1, 3, 4, 1), Door));
	}

	[Fact]
	public void Stage19WrongCodeAndDeselectedTagNotWrapped()
	{
		AssertShut(Run("load st19", Intro, Talk, Close, "tap St19_Change", Keys(1, 1, 3, 4, 2), Close));
		// the tag selected, then the cellophane: the cellophane close-up does not take the tag (ManagerSt19.ItemUseFlgOff)
		Run("tap Item1", Crane, "tap Item2; click ItemManager Push2; click ItemManager Push2; tap Candy_Up; click ItemManager Push1; click ItemManager Push3; tap Cellophane_Up");
		Assert.False(Go("St19_Cellophane").renderer.enabled);
		Assert.Equal(0f, X("st19_cellophane"));
	}
}
