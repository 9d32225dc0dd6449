using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Plays a scene as a user would: through the example's scene code, clicks found from the recorded GUI calls.</summary>
public static class Play
{
	public static string Prefs;

	/// <summary>Builds the scene with a fresh preferences folder (or the one given) and runs its first frame.</summary>
	public static void Load (string scene, string prefs = null, params string[] sensors)
	{
		Scenes.Load (scene, sensors);
		Host.Echo = false;
		Prefs = prefs ?? Path.Combine (Path.GetTempPath (), "spinit-tests", Guid.NewGuid ().ToString ());
		Application.persistentDataPath = Prefs;
		Host.Frame ();
	}

	public static GUICall Drawn (string label)
	{
		return Host.GuiCalls.LastOrDefault (c => c.label == label);
	}

	public static bool Shows (string label)
	{
		GUICall call = Drawn (label);
		return call != null && call.alpha >= 1;
	}

	/// <summary>Waits until the element is fully shown, clicks its centre, then lets the given seconds pass.</summary>
	public static void Tap (string label, float settle = 0)
	{
		for (int i = 0; i < 300 && !Shows (label); i++) Host.Frame ();
		GUICall call = Drawn (label);
		Assert.True (call != null, label + " is not drawn in " + State + ": " + string.Join (", ", Host.GuiCalls.Select (c => c.label)));
		Host.Click (call.rect.x + call.rect.width / 2, call.rect.y + call.rect.height / 2);
		Host.Wait (settle);
	}

	public static void Until (Func<bool> done, float seconds = 20)
	{
		for (int i = 0; i < seconds * 30 && !done (); i++) Host.Frame ();
		Assert.True (done (), "still waiting after " + seconds + " s");
	}

	public static GameLogic Logic { get { return GameObject.Find ("GameLogic").GetComponent<GameLogic> (); } }
	public static State State { get { return Logic.getState (); } }
	public static Doll Doll { get { return Logic.getCurrentDoll (); } }
	public static string Bubble { get { return GameObject.Find ("BubbleText/BubbleText_1").GetComponent<TextMesh> ().text.Replace ("\n", "").Trim (); } }

	public static string Words (string text)
	{
		return string.Join (" ", text.Split (new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries));
	}

	/// <summary>From the menu to idle: Play, then Next once the intro speaks.</summary>
	public static void ToIdle ()
	{
		Tap ("GUI/EN/MENU/btn_play_def");
		Until (() => Doll.isBonePlaying () && !Doll.idle);
		Tap ("GUI/General/btn_next_def");
		Until (() => State == State.IDLE && Shows ("GUI/General/btn_cards_def"));
	}
}

/// <summary>Draws one widget every frame, as a GUI script's OnGUI would.</summary>
public class Drawer : MonoBehaviour
{
	public PrilalioGUI element;
	public FADE fade = FADE.IN;

	void OnGUI ()
	{
		element.draw (fade);
	}
}
