// Plays the game through the example's commands and scenes, as a player would, from a new install.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
	/// <summary>
	/// Host state is static, so each test starts from Reset, and test parallelization is turned
	/// off.
	/// </summary>
	protected Play()
	{
		Commands.Setup();
		Host.Printer = null;
		Host.Reset();
	}

	/// <summary>Runs the command lines (';' separates them too); returns what the game printed meanwhile.</summary>
	protected static string[] Run(params string[] lines)
	{
		int from = Host.Log.Count;
		// ';' always splits a command, so a command's text can't contain one.
		foreach (string l in lines.SelectMany(l => l.Split(';'))) Commands.Run(l.Trim());
		return Host.Log.Skip(from).ToArray();
	}

	protected static GameObject Go(string name) { return Host.FindAny(name); }
	/// <summary>
	/// Prefers tk2dSprite and falls back to UISprite.
	/// </summary>
	protected static string Sprite(string name) { return Go(name).GetComponent<tk2dSprite>()?.spriteName ?? Go(name).GetComponent<UISprite>().spriteName; }
	protected static string Label(string name) { return Go(name).GetComponent<UILabel>().text; }
	protected static bool Active(string name) { return Go(name).activeInHierarchy; }
	protected static float X(string name) { return Go(name).transform.localPosition.x; }

	/// <summary>The keypad keys Tk_Input_k in turn, then OK.</summary>
	protected static string Keys(params int[] keys) { return string.Join(";", keys.Select(k => "tap Tk_Input_" + k)) + ";tap Tk_InputOK"; }
	protected static string Taps(string name, int n) { return string.Join(";", Enumerable.Repeat("tap " + name, n)); }

	/// <summary>The coin box's four digits as a number.</summary>
	protected static int Coins()
	{
		// For example, digit sprites coin_remaining_1, 9, 0, 0 give 1900.
		return int.Parse(string.Concat(Enumerable.Range(1, 4).Select(i => Sprite("CoinNum" + i).Replace("coin_remaining_", ""))));
	}

	/// <summary>Waits out the stage's start: its intro text, if it has one, is then shown.</summary>
	protected const string Intro = "wait 1.2";
	protected const string Close = "click BtnManager PreBackBtn; click Manager BackBtnAction";
	protected const string Door = "tap Door_Close; wait 3; tap Door_Open";

	protected static void AssertCleared(int stage, string[] log)
	{
		Assert.Equal("clear", PlayerPrefs.GetString("stage_" + stage));
		Assert.Contains("post: clearstage " + stage, log);
		Assert.True(Active("Clear"));
		Assert.DoesNotContain(log, l => l.StartsWith("error"));
	}
}
