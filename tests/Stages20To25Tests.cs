/*
 * Plays stages 20 to 25 through scripted command strings passed to Run, checking scene state
 * between steps with the inherited helpers. A command string can hold several steps separated by
 * semicolons, and Run also takes several strings at once. Each stage test ends with AssertCleared
 * on Host.Log. The last test feeds a wrong keypad code to four stages, then checks that pressing
 * the input-clear button and entering the right code plays the clear sound.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class Stages20To25Tests : Play
{
	/// <summary>
	/// One click on SerifuChange moves the intro text on by one line, as StartTests shows. The
	/// stages that open with more dialogue send it once after Intro, before Close.
	/// </summary>
	const string Serifu = "click Manager SerifuChange";

	[Fact]
	public void Stage20CardDrinkKeyPanelsKeyHold()
	{
		Run("load st20", Intro, Serifu, Close, "tap Item1", "tap Vendor_Bottom", "click ItemManager Push1", "tap Machinery");
		Assert.True(Active("St20_Drink"));
		Run("tap St20_Drink");
		Assert.Equal("st20_key", Sprite("UseItem2"));
		// After the first three panels, KeyHoldBase's collider is still off. It turns on only
		// after the fourth tap, so the assertions on both sides of that tap pin down that exact
		// count.
		Run(Close, "tap St20_KeyHold", "tap st20_Panal_1; tap st20_Panal_2; tap st20_Panal_3");
		Assert.False(Go("St20_KeyHoldBase").collider.enabled);
		Run("tap st20_Panal_4");
		Assert.True(Go("St20_KeyHoldBase").collider.enabled);
		Run("click ItemManager Push2", "tap St20_KeyHoldBase");
		Assert.False(Active("Door_Close"));
		Assert.False(Active("St20_KeyHold"));
		Run("wait 3; tap Door_Open");
		AssertCleared(20, Host.Log.ToArray());
	}

	[Fact]
	public void Stage21DrinkAndRabbitHintsThenPlus()
	{
		Run("load st21", Intro, "tap Vendor_Bottom; tap Vendor_Under; tap St21_Cola", Close, Close);
		Assert.Equal("st20_drink", Sprite("UseItem1"));
		Run("click ItemManager Push1; tap St21_Pu");
		Assert.True(Go("St21_PuPu").renderer.enabled);
		Run("tap Item3; click ItemManager Push1; tap St21_Ra");
		Assert.True(Go("St21_RaRa").renderer.enabled);
		// The order tapped here is 2, 4, 5, 6, 8, and Door_Open becomes active only on the final
		// 8.
		Run("tap St21_Change; tap Input_2; tap Input_4; tap Input_5; tap Input_6");
		Assert.False(Active("Door_Open"));
		Run("tap Input_8");
		Assert.True(Active("Door_Open"));
		Run(Door);
		AssertCleared(21, Host.Log.ToArray());
	}

	[Fact]
	public void Stage22KeyHoleKeypadSwordOnFigure()
	{
		Run("load st22", Intro, Serifu, Close, "tap Item1; tap CapMachine_Blue");
		Assert.False(Active("Machinery"));
		Run("click ItemManager Push1; tap Key_Hole");
		Assert.True(Active("Machinery"));
		Run("tap St22_Change", Keys(9, 3, 2, 1, 1));
		Assert.True(Go("Item2").renderer.enabled);
		Run("tap Item2; click ItemManager Push2; tap St22_Figure");
		Assert.Equal("st22_figure_02", Sprite("St22_Figure"));
		Run(Close, Door);
		AssertCleared(22, Host.Log.ToArray());
	}

	[Fact]
	public void Stage23ChocolateThenKeypad()
	{
		Run("load st23", Intro, "tap Item1; click ItemManager Push1; click ItemManager Push1; tap Choco_Up");
		Assert.Equal("st23_chocolate", Sprite("UseItem2"));
		Assert.Equal(0f, X("st23_chocolate"));
		Run(Close, "tap St23_Change", Keys(3, 4, 8, 3, 8), Door);
		AssertCleared(23, Host.Log.ToArray());
	}

	[Fact]
	public void Stage24ShootingHintThenShakesSwipesAndTap()
	{
		Run("load st24", Intro, Serifu, Close, "tap ShootingGame; tap Screen_Bg");
		string[] colours = { "Red", "Pink", "Blue", "Green" };
		// There are forty shots, each preceded by a Btn_A touch. Bullets cycle 1 to 4 through i %
		// 4 + 1, the colour changes every ten shots through i / 10, and the enemy number is i % 10
		// + 1. For example, i = 13 gives Bullet_2 hitting EnemyPink_4.
		for (int i = 0; i < 40; i++) Run("touch Btn_A Began", "trigger Bullet_" + (i % 4 + 1) + " Enemy" + colours[i / 10] + "_" + (i % 10 + 1));
		Run("wait 0.2");
		Assert.True(Active("St24_Hint"));
		Assert.False(Go("Btn_A").collider.enabled);
		Run("tap btn_gmclose; tap St24_Change");
		for (int i = 0; i < 3; i++) Run("tilt -0.9 0 0; tilt 0.9 0 0");
		Assert.Equal("up_tenkey_mark_03", Sprite("Input_01"));
		// Five upward swipes on Input_02 (y from 0 to 80) come first, then one touch that ends
		// where it began. Only after that is Input_02 expected to show mark_05.
		for (int i = 0; i < 5; i++) Run("touch Input_02 Began 100 0; touch Input_02 Moved 100 80; touch Input_02 Ended 100 80");
		Run("touch Input_02 Began 100 0; touch Input_02 Ended 100 0");
		Assert.Equal("up_tenkey_mark_05", Sprite("Input_02"));
		Run("tap Input_03");
		Assert.True(Active("Door_Open"));
		Run(Door);
		AssertCleared(24, Host.Log.ToArray());
	}

	[Fact]
	public void Stage25ColaSlotPartKeypadPartsMakeTheKey()
	{
		Run("load st25", Intro, Serifu, Close, "tap Vendor_Bottom; tap Vd_Input_03; wait 0.2; tap St25_Cola");
		Assert.Equal(1880, Coins());
		Assert.Equal(0f, X("St25_Cola"));
		Run(Close, Close, "tap Slot; tap SlotDummy; tap btn_gmclose");
		Assert.Equal("st25_parts_01", Sprite("UseItem1"));
		Run("tap St25_Change", Keys(7, 4, 1, 5, 1), Close, "tap Item2");
		Assert.Equal("st25_parts_02", Sprite("UseItem2"));
		// Push1 is clicked twice and Push2 once before Parts_Up01 is tapped. That sequence ends
		// with st25_key in UseItem1.
		Run("click ItemManager Push1; click ItemManager Push1; click ItemManager Push2; tap Parts_Up01");
		Assert.Equal("st25_key", Sprite("UseItem1"));
		Run(Close, "click ItemManager Push1", "tap Door_Close; wait 3; tap Door_Open");
		AssertCleared(25, Host.Log.ToArray());
		// Run returns the log of its own steps, so this checks only the GoNext step and the 2.5 s
		// wait for the st26 load.
		Assert.Contains("scene: st26", Run("click BtnManager GoNext; wait 2.5"));
	}

	[Fact]
	public void WrongCodesLeaveTheDoorShutUntilPutRight()
	{
		// Tapping Input_1 before the 2-4-5-6-8 order from stage 21 leaves Door_Open inactive. One
		// more Input_1 tap then makes it active.
		Run("load st21", Intro, "tap St21_Change; tap Input_1; tap Input_2; tap Input_4; tap Input_5; tap Input_6; tap Input_8", Door);
		Assert.False(Active("Door_Open"));
		Run("tap Input_1");
		Assert.True(Active("Door_Open"));
		// Each row holds the scene, its setup commands, a wrong code and the right code. The st23
		// row differs only in the last digit, while the other two wrong codes are shorter than the
		// right ones.
		foreach (string[] s in new[] {
			new[] { "st22", Serifu + ";" + Close + "; tap Item1; tap CapMachine_Blue; click ItemManager Push1; tap Key_Hole; tap St22_Change", "9 3 1", "9 3 2 1 1" },
			new[] { "st23", "tap St23_Change", "3 4 8 3 9", "3 4 8 3 8" },
			new[] { "st25", Serifu + ";" + Close + "; tap St25_Change", "7 4 1 6", "7 4 1 5 1" } })
		{
			// Digits are split on spaces and parsed for Keys, so "9 3 1" becomes {9, 3, 1}.
			string[] log = Run("load " + s[0], Intro, s[1], Keys(s[2].Split(' ').Select(int.Parse).ToArray()), Door);
			Assert.Contains("sound: tenkey_miss", log);
			Assert.DoesNotContain("sound: tenkey_clear", log);
			Assert.False(Active("Door_Open") && Go("Door_Open").collider.enabled);
			Assert.False(Active("Clear"));
			Assert.Contains("sound: tenkey_clear", Run("tap Tk_InputClear", Keys(s[3].Split(' ').Select(int.Parse).ToArray())));
		}
	}
}
