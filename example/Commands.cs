// The host's commands: load, wait, tap, touch, click, trigger, tilt, show, prefs.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Program calls Setup before feeding any line to Run, so the scene table is filled before the
/// first load command arrives.
/// </summary>
public static class Commands
{
	/// <summary>Registers every scene builder of <see cref="Scenes"/> under its name.</summary>
	public static void Setup()
	{
		// Only public static methods declared on Scenes itself with no parameters are registered,
		// keyed by their names, such as st01. The helpers Stage, Shared, Up, Item and Keypad are
		// not public, so they are never picked up. DoNotWrapExceptions lets a builder's own
		// exception surface rather than a TargetInvocationException. Scenes.FillAll runs after
		// each builder.
		foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly))
			if (m.GetParameters().Length == 0) Host.Scenes[m.Name] = () => { m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null); Scenes.FillAll(); };
	}

	/// <summary>
	/// InvariantCulture makes "0.5" parse with a dot under any machine locale. Text that does not
	/// parse throws, and Run reports it.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>Runs one command line; what goes wrong is said, and the program goes on.</summary>
	public static void Run(string line)
	{
		// Spaces and tabs both separate words, and repeated separators give no empty words, so
		// "tap   Door" yields two.
		string[] a = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # are skipped without output.
		if (a.Length == 0 || a[0].StartsWith("#")) return;
		// Every failure lands here, including a missing argument (IndexOutOfRangeException), an
		// unknown name or a bad number. It is printed with the whole line, and reading goes on.
		try { Do(a); }
		catch (Exception e) { Say("bad command '" + line + "': " + e.Message); }
	}

	static void Say(string s) { Host.Output("> " + s); }

	/// <summary>
	/// Throws instead of returning null, so a wrong name is reported by Run as "no object named X".
	/// </summary>
	static GameObject Obj(string name)
	{
		GameObject go = Host.FindAny(name);
		if (go == null) throw new ArgumentException("no object named " + name);
		return go;
	}

	static void Do(string[] a)
	{
		switch (a[0])
		{
		case "load": Host.Load(a[1]); break;
		case "wait": Host.Wait(F(a[1])); break;
		case "tap":
			// A false result is only reported, not thrown, so a script keeps running.
			if (!Host.Tap(Obj(a[1]))) Say(a[1] + " is not tappable now (inactive or no enabled collider)");
			break;
		case "touch":
			// The phase name is matched without regard to case, so "began" works. A position is
			// passed only when both x and y are given; a single coordinate is ignored and null is
			// sent.
			Host.Touch(Obj(a[1]), (TouchPhase)Enum.Parse(typeof(TouchPhase), a[2], true),
				a.Length > 4 ? new Vector2(F(a[3]), F(a[4])) : (Vector2?)null);
			break;
		case "click":
			GameObject target = Obj(a[1]);
			// The argument goes as an int when it parses, otherwise as the raw string. For
			// example, "click Btn GimmicAction 3" sends the int 3. Words after the fourth are
			// ignored.
			if (a.Length > 3) target.SendMessage(a[2], int.TryParse(a[3], out int n) ? (object)n : a[3]);
			else target.SendMessage(a[2]);
			Host.Frame();
			break;
		case "trigger": Host.Trigger(Obj(a[1]), Obj(a[2])); break;
		case "tilt": Input.acceleration = new Vector3(F(a[1]), F(a[2]), F(a[3])); Host.Frame(); break;
		case "show": Say(Show(Obj(a[1]))); break;
		// Keys are sorted so the listing comes out in a fixed order.
		case "prefs": Say(string.Join(", ", PlayerPrefs.All.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value))); break;
		default: throw new ArgumentException("unknown command");
		}
	}

	/// <summary>
	/// Parts are appended only when they apply: collider state only if there is a collider,
	/// "hidden" only for a disabled renderer, tk2d and NGUI sprite names, and label text. The line
	/// always ends with the local position.
	/// </summary>
	public static string Show(GameObject go)
	{
		string s = Host.Path(go) + (go.activeInHierarchy ? " active" : " inactive");
		if (go.collider != null) s += go.collider.enabled ? " collider on" : " collider off";
		if (go.renderer != null && !go.renderer.enabled) s += " hidden";
		tk2dSprite sp = go.GetComponent<tk2dSprite>();
		if (sp != null) s += " sprite " + sp.spriteName;
		UISprite us = go.GetComponent<UISprite>();
		if (us != null) s += " sprite " + us.spriteName + (us.enabled ? "" : " (disabled)");
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) s += " text \"" + label.text + "\"";
		return s + " at " + go.transform.localPosition;
	}
}
