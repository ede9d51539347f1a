/*
 * Tests that play the crane and shooting minigames from the st01 room. Open loads st01, waits out
 * the intro, advances the dialogue twice, closes it and then taps the minigame object. After that,
 * each test sends touch, trigger and wait commands and checks local positions, sprite names, the
 * four coin digits, PlayerPrefs and which colliders are enabled. Game state carries over between
 * the Run calls inside one test, so the order of the steps matters. The Play constructor resets
 * Host, so each test starts again from a new install.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MinigameTests : Play
{
	/// <summary>
	/// Both SerifuChange clicks are needed to get through st01's intro text before Close can
	/// dismiss it; the minigame is tapped only after that.
	/// </summary>
	static void Open(string game) { Run("load st01", Intro, "click Manager SerifuChange; click Manager SerifuChange", Close, "tap " + game); }
	/// <summary>
	/// Checks collider.enabled rather than activeInHierarchy, because the minigame buttons stay
	/// visible while they are locked.
	/// </summary>
	static bool On(string name) { return Go(name).collider.enabled; }

	[Fact]
	public void CraneCatchesPrizeAndDeliversCollection()
	{
		Open("CraneGame");
		// Holding left for half a second carries the crane base past -25 in local x. No play has
		// been started yet, and the coins read 1900.
		Run("touch btn_left Stationary", "wait 0.5");
		Assert.True(X("Crane_Base") < -25);
		Assert.Equal(1900, Coins());
		// Pressing A starts the drop. The body sprite changes, and both the left button and the
		// close button lose their colliders, so the play cannot be steered or left part way
		// through.
		Run("touch btn_a Began");
		Assert.Equal("up02_crane_02", Sprite("Crane_Body"));
		Assert.False(On("btn_left") || On("CraneGame/btn_gmclose"));
		// Crane_Detect touching Prize_3 grabs it. Six seconds later the crane is back near x 0,
		// the prize has no parent, and its X position is frozen so it can only fall.
		Run("trigger Crane_Detect Prize_3", "wait 6");
		Assert.InRange(X("Crane_Base"), -2f, 2f);
		Assert.Null(Go("Prize_3").transform.parent);
		Assert.Equal(RigidbodyConstraints.FreezePositionX, Go("Prize_3").rigidbody.constraints & RigidbodyConstraints.FreezePositionX);
		// Prize_3 reaching PrizeGetBar plays the prize sound, writes "get" to collection_0, shows
		// gimmic text 20 and unlocks A and close. The coins stay at 1900, so a collection prize
		// pays nothing.
		string[] log = Run("trigger Prize_3 PrizeGetBar");
		Assert.Contains("sound: crane_prize", log);
		Assert.Equal("get", PlayerPrefs.GetString("collection_0"));
		Assert.Equal("gimmic text 20", Label("Text"));
		Assert.True(On("btn_a") && On("CraneGame/btn_gmclose"));
		Assert.Equal(1900, Coins());
	}

	[Fact]
	public void CraneBoundsCoinsOncePerPlayEmptyDropAndCoinPrizes()
	{
		Open("CraneGame");
		// Three seconds of holding right would carry the base further, but it stops near 125; that
		// is the right-hand bound.
		Run("touch btn_right Stationary", "wait 3");
		Assert.InRange(X("Crane_Base"), 124f, 126f);
		// An empty drop returns the crane to x 0 with its idle sprite and A enabled, and the coins
		// stay at 1900.
		Run("touch btn_a Began", "wait 8");
		Assert.Equal(1900, Coins());
		Assert.Equal("up02_crane_01", Sprite("Crane_Body"));
		Assert.InRange(X("Crane_Base"), -2f, 2f);
		Assert.True(On("btn_a"));
		// This play takes 100 and Prize_1 pays 250: 1900 − 100 + 250 = 2050.
		Run("touch btn_a Began", "trigger Crane_Detect Prize_1", "wait 6", "trigger Prize_1 PrizeGetBar");
		Assert.Equal(1800 + 250, Coins());
		Assert.Equal("gimmic text 18", Label("Text"));
		// Reopening and catching Prize_2 gives 2050 − 100 + 500 = 2450. Coin prizes leave
		// collection_0 empty.
		Run(Close, "tap CraneGame", "touch btn_a Began", "trigger Crane_Detect Prize_2", "wait 6", "trigger Prize_2 PrizeGetBar");
		Assert.Equal(1950 + 500, Coins());
		Assert.Equal("", PlayerPrefs.GetString("collection_0"));
	}

	[Fact]
	public void ShootingKnocksOutAllEnemiesAndClears()
	{
		Open("ShootingGame");
		// Tapping the title screen starts a round at no cost and hides Screen_Bg.
		Run("tap Screen_Bg");
		Assert.Equal(1900, Coins());
		Assert.False(Active("Screen_Bg"));
		// One second of holding left, then releasing, puts the player near x -100.
		Run("touch Btn_Left Stationary", "wait 1", "touch Btn_Left Ended");
		Assert.InRange(X("Player"), -110f, -90f);
		// A hit swaps the enemy to its hit sprite and deactivates the bullet at once. The enemy
		// disappears 0.2 s later.
		Run("touch Btn_A Began");
		Assert.True(Active("Bullet_1"));
		Run("trigger Bullet_1 EnemyRed_3");
		Assert.Equal("up08_crara_06", Sprite("EnemyRed_3"));
		Assert.False(Active("Bullet_1"));
		Run("wait 0.2");
		Assert.False(Active("EnemyRed_3"));
		// Every enemy of the four colours, ten each, is hit under the one bullet name. The cleared
		// logo appears within 0.7 s and gives way to the title screen after 4 s more.
		foreach (string c in new[] { "Red", "Pink", "Blue", "Green" })
			for (int i = 1; i <= 10; i++) Run("trigger Bullet_1 Enemy" + c + "_" + i);
		Run("wait 0.7");
		Assert.True(Active("Logo_Cleared"));
		Run("wait 4");
		Assert.False(Active("Logo_Cleared"));
		Assert.True(Active("Screen_Bg"));
	}

	[Fact]
	public void ShootingHitsGameOverBulletsBeamsAndClose()
	{
		// A fixed seed makes the random beam volley repeatable, so the beam count checked below is
		// stable.
		Random.seed = 3;
		Open("ShootingGame");
		Run("tap Screen_Bg");
		// After five presses, bullets 1 to 4 must all be in flight.
		for (int i = 1; i <= 5; i++) Run("touch Btn_A Began");
		Assert.True(Enumerable.Range(1, 4).All(i => Active("Bullet_" + i)));
		// A bullet hitting SpaceWall is put back under Player.
		Run("trigger Bullet_2 SpaceWall");
		Assert.Equal("Player", Go("Bullet_2").transform.parent.name);
		Run("wait 1");
		string[] beams = Host.All.Where(g => g.name.StartsWith("Beam_") && g.activeInHierarchy).Select(g => g.name).ToArray();
		Assert.InRange(beams.Length, 1, 3);
		Run("wait 1");
		// The set of beams active after one second has the same count one second later.
		Assert.Equal(beams.Length, Host.All.Count(g => g.name.StartsWith("Beam_") && g.activeInHierarchy));
		// The first hit hides the player and turns off the first HP mark. After 2 s the player
		// returns with A usable. Two more hits, 2.2 s apart, end the game.
		Run("trigger Beam_Red_1 Player", "wait 0.2");
		Assert.False(Active("Player"));
		Assert.False(Go("Player_HP_1").renderer.enabled);
		Run("wait 2");
		Assert.True(Active("Player") && On("Btn_A"));
		Run("trigger Beam_Red_1 Player", "wait 2.2", "trigger Beam_Red_1 Player", "wait 0.2");
		Assert.True(Active("Logo_Gameover"));
		Run("wait 4");
		Assert.True(Active("Screen_Bg") && !Active("Logo_Gameover"));
		// A new round, then a hit on EnemyUFO, sets st09_flg in the manager's ShD.
		Run("tap Screen_Bg", "trigger Bullet_1 EnemyUFO");
		Assert.True(Go("MinigameManager").GetComponent<MinigameManager>().ShD.st09_flg);
		// Closing mid-round puts the title screen back and hides the player.
		Run("tap ShootingGame/btn_gmclose");
		Assert.True(Active("Screen_Bg"));
		Assert.False(Active("Player"));
	}
}
