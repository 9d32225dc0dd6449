// The start: plays Unity's part. It loads the scene named on the command line, runs the frame loop at
// 30 frames a second on a 480x800 portrait screen and takes typed commands from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	private const string Usage = "commands: frames N | wait SECONDS | click X Y | key NAME | gyro Z | compass DEGREES | accel X Y | screen | quit";

	public static int Main (string[] args)
	{
		// Rejects a missing or unknown scene name with exit code 2 before anything is built; every
		// later argument is a sensor name handed to Scenes.Load.
		if (args.Length == 0 || !Scenes.Names.Contains (args [0])) {
			Console.WriteLine ("usage: Example SCENE [gyroscope] [compass] [accelerometer]; SCENE is one of " + string.Join (", ", Scenes.Names));
			return 2;
		}
		Scenes.Load (args [0], args.Skip (1));
		// One frame runs before the first command is read, so the built behaviours get their
		// pending Awake, then Start and Update, and the screen command has something to show.
		Host.Frame ();
		Console.WriteLine ("scene " + args [0] + " loaded; " + Usage);
		string line;
		// Reading stops at end of input, on quit, or once a frame has called Application.Quit.
		while (!Host.QuitRequested && (line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words [0] == "quit") break;
			try {
				Run (words);
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
				Console.WriteLine ("? " + line + " (" + Usage + ")");
			}
		}
		if (Host.QuitRequested) Console.WriteLine ("Application.Quit");
		return 0;
	}

	private static float Number (string word)
	{
		// Invariant culture, so "0.5" parses the same on any machine locale.
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	private static void Run (string[] words)
	{
		switch (words [0]) {
		case "frames":
			Host.Frames (int.Parse (words [1]));
			break;
		case "wait":
			Host.Wait (Number (words [1]));
			break;
		case "click":
			Host.Click (Number (words [1]), Number (words [2]));
			break;
		case "key":
			Host.Key (Enum.Parse<KeyCode> (words [1]));
			break;
		case "gyro":
			// Sensor commands only store a value; nothing reacts until a later frames, wait, click
			// or key command runs frames.
			Input.gyro.rotationRate = new Vector3 (0, 0, Number (words [1]));
			break;
		case "compass":
			Input.compass.magneticHeading = Number (words [1]);
			break;
		case "accel":
			Input.acceleration = new Vector3 (Number (words [1]), Number (words [2]), 0);
			break;
		case "screen":
			Screen ();
			break;
		default:
			throw new ArgumentException (words [0]);
		}
	}

	/// <summary>What this frame drew: the GUI calls, each GUIText, each enabled renderer, and the bubble's text.</summary>
	private static void Screen ()
	{
		// Screen is qualified here because this class's own Screen method hides the type name.
		Console.WriteLine (FormattableString.Invariant ($"-- frame {Host.FrameCount}, {Time.time:0.00} s, {UnityEngine.Screen.orientation}"));
		foreach (GUICall call in Host.GuiCalls) Console.WriteLine ("gui " + call);
		foreach (GameObject obj in Host.Objects.Where (o => o.activeInHierarchy)) {
			GUIText text = obj.GetComponent<GUIText> ();
			if (text != null) Console.WriteLine ("text " + obj.name + ": " + text.text.Replace ("\n", " | "));
			Renderer renderer = obj.renderer;
			// Objects without a renderer, or with a disabled one, print at most their GUIText
			// line.
			if (renderer == null || !renderer.enabled) continue;
			Material material = renderer.sharedMaterial;
			// A renderer with no material prints tex=none and a zero offset.
			Texture texture = material == null ? null : material.GetTexture ("_MainTex");
			Console.WriteLine ("renderer " + Host.PathOf (obj) + " pos=" + obj.transform.position + " scale=" + obj.transform.localScale
				+ " rot=" + obj.transform.eulerAngles + " tex=" + (texture == null ? "none" : texture.name)
				+ " offset=" + (material == null ? new Vector2 () : material.GetTextureOffset ("_MainTex")));
		}
		// Only scenes built by MainScene have this path, so in manu and gyro the bubble line is
		// skipped.
		GameObject bubble = GameObject.Find ("BubbleText/BubbleText_1");
		if (bubble != null) Console.WriteLine ("bubble: " + bubble.GetComponent<TextMesh> ().text.Trim ().Replace ("\n", " | "));
	}
}
