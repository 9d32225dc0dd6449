// A plain stand-in for the Unity engine: the frame loop, and the calls by which the example and the
// tests play the host (build a scene, run frames, give input, read what was drawn).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine> ();
		internal static readonly List<Object> destroyQueue = new List<Object> ();
		private static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour> ();
		private static bool running;

		/// <summary>Lines printed by Debug.Log, Debug.LogError and Application.OpenURL.</summary>
		public static readonly List<string> Output = new List<string> ();
		/// <summary>Whether printed lines also go to standard output.</summary>
		public static bool Echo = true;
		public static int FrameCount { get; private set; }
		public static bool QuitRequested { get; internal set; }
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static readonly List<GUICall> GuiCalls = new List<GUICall> ();
		internal static Vector2? click;

		/// <summary>Forgets every object and puts time, screen, input and sensors back to their defaults.</summary>
		public static void Reset ()
		{
			objects.Clear ();
			coroutines.Clear ();
			destroyQueue.Clear ();
			pendingAwake.Clear ();
			Output.Clear ();
			GuiCalls.Clear ();
			Resources.loaded.Clear ();
			running = false;
			FrameCount = 0;
			QuitRequested = false;
			click = null;
			Time.time = 0;
			Time.deltaTime = 1f / 30f;
			Screen.width = 480;
			Screen.height = 800;
			Screen.orientation = ScreenOrientation.Portrait;
			Input.Reset ();
			SystemInfo.supportsGyroscope = false;
			SystemInfo.supportsAccelerometer = false;
			GUI.color = new Color (1, 1, 1, 1);
		}

		internal static void Print (string line)
		{
			Output.Add (line);
			if (Echo) Console.WriteLine (line);
		}

		/// <summary>A scene being built waits for its first frame; later components wake at once.</summary>
		internal static void Added (Component component)
		{
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour == null) return;
			if (running) Call (behaviour, "Awake");
			else pendingAwake.Add (behaviour);
		}

		private static void Call (MonoBehaviour behaviour, string method)
		{
			MethodInfo info = Find (behaviour.GetType (), method);
			if (info == null) return;
			try {
				object result = info.Invoke (behaviour, null);
				if (result is IEnumerator routine) behaviour.StartCoroutine (routine);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException);
			}
		}

		private static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>Looked up once a type and method, then kept.</summary>
		private static MethodInfo Find (Type type, string method)
		{
			if (lifecycle.TryGetValue ((type, method), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return lifecycle [(type, method)] = found;
		}

		/// <summary>Runs a coroutine to its next yield and records what it waits on; an exception ends it.</summary>
		internal static void Step (Coroutine coroutine)
		{
			bool more;
			try {
				more = coroutine.routine.MoveNext ();
			} catch (Exception e) {
				Debug.LogError (e);
				more = false;
			}
			if (!more) {
				coroutines.Remove (coroutine);
				return;
			}
			coroutine.waitingOn = coroutine.routine.Current;
			coroutine.since = FrameCount;
			if (coroutine.waitingOn is WaitForSeconds wait) coroutine.resumeAt = Time.time + wait.seconds;
		}

		private static void Resume (Func<Coroutine, bool> due)
		{
			foreach (Coroutine coroutine in coroutines.Where (due).ToList ())
				if (coroutines.Contains (coroutine)) Step (coroutine);
		}

		private static List<T> Live<T> () where T : Component
		{
			return objects.Where (o => !o.destroyed && o.activeInHierarchy)
				.SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		/// <summary>One frame: time, Starts, Updates, timed coroutines, animation, OnGUI, end-of-frame coroutines, destruction, then the frame's one-shot input is cleared.</summary>
		public static void Frame ()
		{
			running = true;
			while (pendingAwake.Count > 0) {
				MonoBehaviour next = pendingAwake [0];
				pendingAwake.RemoveAt (0);
				Call (next, "Awake");
			}
			FrameCount++;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Live<MonoBehaviour> ();
			behaviours.RemoveAll (b => !b.enabled);
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				Call (behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours)
				if (behaviour.enabled && !behaviour.destroyed) Call (behaviour, "Update");
			Resume (c => c.waitingOn is WaitForSeconds ? Time.time >= c.resumeAt - 0.0001f : !(c.waitingOn is WaitForEndOfFrame) && c.since < FrameCount);
			foreach (Animation animation in Live<Animation> ()) animation.Advance (Time.deltaTime);
			GuiCalls.Clear ();
			foreach (MonoBehaviour behaviour in Live<MonoBehaviour> ().Where (b => b.enabled && b.started))
				Call (behaviour, "OnGUI");
			Resume (c => c.waitingOn is WaitForEndOfFrame);
			foreach (Object obj in destroyQueue.ToList ()) Remove (obj);
			destroyQueue.Clear ();
			click = null;
			Input.EndFrame ();
		}

		private static void Remove (Object obj)
		{
			GameObject gameObject = obj as GameObject;
			if (gameObject == null) {
				Component component = (Component)obj;
				component.destroyed = true;
				component.gameObject.components.Remove (component);
				coroutines.RemoveAll (c => c.owner == component);
				return;
			}
			foreach (Transform child in gameObject.transform) Remove (child.gameObject);
			gameObject.transform.parent = null;
			foreach (Component component in gameObject.components.ToList ()) Remove (component);
			gameObject.destroyed = true;
			objects.Remove (gameObject);
		}

		public static void Frames (int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++) Frame ();
		}

		public static void Wait (float seconds)
		{
			Frames ((int)Math.Round (seconds / Time.deltaTime));
		}

		/// <summary>A click at a screen point, taken by the GUI calls of the next frame.</summary>
		public static void Click (float x, float y)
		{
			click = new Vector2 (x, y);
			Frame ();
		}

		/// <summary>A key pressed and held for one frame.</summary>
		public static void Key (KeyCode key)
		{
			Input.Press (key);
			Frame ();
		}

		public static IEnumerable<GameObject> Objects {
			get { return objects.ToList (); }
		}

		public static string PathOf (GameObject gameObject)
		{
			Transform parent = gameObject.transform.parent;
			return parent == null ? gameObject.name : PathOf (parent.gameObject) + "/" + gameObject.name;
		}
	}

	/// <summary>One GUI call of a frame: its kind, rect, texture name or text, and GUI.color's alpha.</summary>
	public sealed class GUICall
	{
		public string kind;
		public Rect rect;
		public string label;
		public float alpha;

		public override string ToString ()
		{
			return string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0} [{1},{2},{3},{4}] {5} a={6:0.00}",
				kind, rect.x, rect.y, rect.width, rect.height, label, alpha);
		}
	}
}
