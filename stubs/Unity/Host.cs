// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs for the game's scripts.
// Scenes are built by registered builders; messages (Awake, Start, Update), coroutines, Invoke, delayed Destroy,
// velocities and the one-frame input of a tap or touch. The example program and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static readonly List<string> Log = new List<string>();
		public static Action<string> Printer;
		public static int FrameCount;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		/// <summary>Every object of the loaded scene, active or not.</summary>
		public static IReadOnlyList<GameObject> All { get { return Objects; } }
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(float at, MonoBehaviour mb, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		static readonly List<(float at, Object obj)> destroys = new List<(float, Object)>();
		static readonly Dictionary<Vector2, GameObject> pointed = new Dictionary<Vector2, GameObject>();
		static bool loading;
		static string pendingScene;
		static readonly Dictionary<string, GameObject> resources = new Dictionary<string, GameObject>();

		public static void Output(string line)
		{
			Log.Add(line);
			if (Printer != null) Printer(line);
		}
		internal static void Error(string line) { Output("error: " + line); }

		/// <summary>Empties the scene, the log and PlayerPrefs: a new install of the game.</summary>
		public static void Reset()
		{
			Clear();
			Log.Clear();
			PlayerPrefs.DeleteAll();
			Time.time = 0f;
			Application.loadedLevelName = null;
			Input.acceleration = Vector3.zero;
		}

		static void Clear()
		{
			foreach (GameObject go in Objects.ToList()) Kill(go);
			Objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); pointed.Clear();
			Input.Clear(true);
			pendingScene = null;
		}

		/// <summary>Loads a scene now: the old one goes, the builder lays out the new one, then Awake runs.</summary>
		public static bool Load(string scene)
		{
			Action build;
			if (!Scenes.TryGetValue(scene, out build)) { Error("Level '" + scene + "' couldn't be loaded"); return false; }
			Clear();
			Application.loadedLevelName = scene;
			Output("scene: " + scene);
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject go in Objects.ToList()) if (go.activeInHierarchy) foreach (Component c in go.components.ToList()) Awaken(c);
			return true;
		}

		internal static void RequestLoad(string scene) { pendingScene = scene; }

		/// <summary>A prefab for Resources.Load: kept out of the scene.</summary>
		public static GameObject RegisterResource(string path, GameObject prefab)
		{
			Objects.Remove(prefab);
			foreach (Transform t in prefab.Descendants()) Objects.Remove(t.gameObject);
			resources[path] = prefab;
			return prefab;
		}
		internal static GameObject Resource(string path) { GameObject go; resources.TryGetValue(path, out go); return go; }

		static IEnumerable<Transform> Descendants(this GameObject go)
		{
			foreach (Transform c in go.transform.children) { yield return c; foreach (Transform d in c.gameObject.Descendants()) yield return d; }
		}

		internal static void Register(GameObject go) { Objects.Add(go); }

		internal static void Activated(GameObject go)
		{
			if (loading || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToList()) Awaken(c);
			foreach (Transform t in go.transform.children.ToList()) Activated(t.gameObject);
		}

		internal static void Awaken(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || loading) return;
			mb.awoken = true;
			Message(mb, "Awake", null, false);
		}

		/// <summary>
		/// Unity sends OnDisable when an object is deactivated and OnEnable when it is activated
		/// again. This stub sends neither: deactivation only stops the coroutines of objects that
		/// are no longer active in the hierarchy.
		/// </summary>
		internal static void Deactivated(GameObject go)
		{
			coroutines.RemoveAll(co => !co.owner.gameObject.activeInHierarchy);
		}

		// ---- the frame ----

		public static void Frame()
		{
			FrameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !Live(mb)) continue;
				mb.started = true;
				Message(mb, "Start", null, false);
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Live(mb)) Message(mb, "Update", null, false);
			foreach (var inv in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(inv);
				if (inv.mb) Message(inv.mb, inv.method, null, false);
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !co.Ready()) continue;
				co.Step();
			}
			coroutines.RemoveAll(co => co.done);
			foreach (GameObject go in Objects.ToList())
			{
				Rigidbody rb = go.rigidbody;
				// Here a body moves only by its velocity, once per frame, scaled by deltaTime.
				// Unity's physics engine also applies gravity, drag and collisions, in fixed time
				// steps.
				if (rb != null && go.activeInHierarchy && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * Time.deltaTime;
			}
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
			{
				destroys.Remove(d);
				Kill(d.obj);
			}
			Input.Clear(false);
			pointed.Clear();
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; Load(s); }
		}

		public static void Wait(float seconds)
		{
			int frames = Mathf.Max(1, (int)Math.Round(seconds / Time.deltaTime));
			for (int i = 0; i < frames; i++) Frame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
		}
		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		// ---- input from the host ----

		/// <summary>A mouse tap on the object for one frame: a raycast there hits it, and it gets OnMouseDown.</summary>
		public static bool Tap(GameObject go)
		{
			// Input.mousePosition gets the object's world x and y here, where Unity gives a pixel
			// position on the screen. ObjectAt maps that point back to the object through the
			// pointed table.
			Input.mousePosition = ScreenPoint(go);
			Input.mouseDown = true;
			bool hit = go.activeInHierarchy && go.collider != null && go.collider.enabled;
			if (hit) Send(go, "OnMouseDown", null, false, true);
			Frame();
			return hit;
		}

		/// <summary>A touch on the object; Stationary and Moved stay held until the next touch command.</summary>
		public static void Touch(GameObject go, TouchPhase phase, Vector2? at)
		{
			Vector2 p = at ?? (Vector2)ScreenPoint(go);
			pointed[p] = go;
			Input.touch = new Touch { phase = phase, position = p, target = go };
			Frame();
		}

		/// <summary>The trigger of <paramref name="owner"/> is entered by <paramref name="other"/>'s collider.</summary>
		public static void Trigger(GameObject owner, GameObject other)
		{
			Collider c = other.collider;
			if (c == null) { Error(other.name + " has no collider"); return; }
			// Only the owner's scripts get OnTriggerEnter here. Unity sends it to the scripts on
			// both objects of the contact, each with the other's collider.
			Send(owner, "OnTriggerEnter", c, true);
			Frame();
		}

		static Vector3 ScreenPoint(GameObject go)
		{
			Vector2 p = new Vector2(go.transform.position.x, go.transform.position.y);
			while (pointed.ContainsKey(p) && pointed[p] != go) p.x += 0.001f;
			pointed[p] = go;
			return p;
		}

		internal static GameObject ObjectAt(Vector3 p)
		{
			GameObject go;
			pointed.TryGetValue(new Vector2(p.x, p.y), out go);
			if (go == null && Input.touch != null && (Vector2)p == Input.touch.Value.position) go = Input.touch.Value.target;
			return go;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, bool withArg)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == name).ToList();
				MethodInfo m1 = ms.FirstOrDefault(m => m.GetParameters().Length == 1);
				MethodInfo m0 = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
				if (withArg && m1 != null) return m1;
				if (m0 != null) return m0;
			}
			return null;
		}

		internal static object Call(MonoBehaviour mb, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? new object[0] : new[] { Convert(arg, ps[0].ParameterType) };
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Error(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + mb.GetType().Name + "." + m.Name); return null; }
		}

		static object Convert(object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType(arg)) return arg;
			if (type == typeof(string)) return arg.ToString();
			if (type == typeof(bool) && arg is string s) return s == "true" || s == "True" || s == "1";
			return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static bool Message(MonoBehaviour mb, string name, object arg, bool withArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, withArg);
			if (m == null) return false;
			object r = Call(mb, m, arg);
			if (r is IEnumerator e) StartCoroutine(mb, e, name);
			return true;
		}

		internal static void Send(GameObject go, string name, object arg, bool withArg, bool quiet = false)
		{
			bool received = false;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) received |= Message(mb, name, arg, withArg);
			if (!received && !quiet) Error("SendMessage " + name + " has no receiver on " + go.name);
		}

		// ---- coroutines, Invoke, Destroy ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) { Error("Coroutine couldn't be started because " + owner.name + " is inactive"); return null; }
			Coroutine co = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(co);
			co.Step();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == owner && c.name == name)) co.done = true;
		}

		internal static void Invoke(MonoBehaviour mb, string method, float time) { invokes.Add((Time.time + time, mb, method)); }
		internal static void ScheduleDestroy(Object obj, float t) { destroys.Add((Time.time + t, obj)); }

		static void Kill(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go == null) { obj.destroyed = true; ((Component)obj).gameObject.components.Remove((Component)obj); return; }
			foreach (Transform t in go.transform.children.ToList()) Kill(t.gameObject);
			go.destroyed = true;
			// Destroyed scripts get no OnDisable or OnDestroy message in this stub. Unity sends
			// OnDestroy to scripts whose object had been active.
			foreach (Component c in go.components) c.destroyed = true;
			if (go.transform.parent != null) go.transform.SetParentLocal(null);
			Objects.Remove(go);
			coroutines.RemoveAll(co => co.owner.gameObject == go);
			invokes.RemoveAll(i => i.mb.gameObject == go);
		}

		/// <summary>Any object of the scene by name or path, active or not.</summary>
		public static GameObject FindAny(string name)
		{
			return Objects.FirstOrDefault(go => go.name == name) ?? Objects.FirstOrDefault(go => Path(go).EndsWith("/" + name));
		}
		public static string Path(GameObject go) { return (go.transform.parent == null ? "" : Path(go.transform.parent.gameObject)) + "/" + go.name; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		object wait;
		int frame;
		float until;

		internal bool Ready()
		{
			if (wait is Coroutine c) return c.done;
			if (wait is WaitForSeconds) return Time.time >= until - 1e-4f;
			return Host.FrameCount > frame;
		}

		internal void Step()
		{
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Host.Output("error: " + e.GetType().Name + ": " + e.Message + " in " + owner.GetType().Name + " coroutine " + name); more = false; }
			if (!more) { done = true; return; }
			wait = routine.Current;
			frame = Host.FrameCount;
			if (wait is WaitForSeconds w) until = Time.time + w.seconds;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
