/*
 * Loads the debug scenes panel, test, manu and gyro through Play.Load, clicks their buttons, and
 * checks the doll, animation, audio, visibility and sensor read-outs each button changes. Click
 * presses one pixel inside the top-left corner of a recorded label. Unlike Play.Tap, it neither
 * waits for full alpha nor lets time pass, so the label must already be drawn. The tests call
 * Host.Frame or Host.Wait themselves where a change needs time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a debug scene, played from the example's scene code.</summary>
public class DebugSceneTests
{
	private static void Click (string label)
	{
		GUICall call = Play.Drawn (label);
		// On failure the message lists every recorded label, so a renamed button shows at once.
		Assert.True (call != null, label + " is not drawn: " + string.Join (", ", Host.GuiCalls.Select (c => c.label)));
		Host.Click (call.rect.x + 1, call.rect.y + 1);
	}

	[Fact]
	public void PanelButtonsPauseStopHideAndPlayTheDoll ()
	{
		Play.Load ("panel");
		Play.Until (() => Play.Doll.getResponse ("Intro") != null);
		Doll doll = Play.Doll;
		doll.playAAAAAHHH ();
		Host.Wait (1);
		Animation animation = (Animation)doll.getAnimationNodes () [0];
		Click ("Pause");
		// Pause toggles: the first click sets every clip state's speed to 0 and stops the doll's
		// audio, and the second restores speed 1 and the audio.
		Assert.All (animation.Cast<AnimationState> (), s => Assert.Equal (0, s.speed));
		Assert.False (doll.getAudioSource ().isPlaying);
		Click ("Pause");
		Assert.All (animation.Cast<AnimationState> (), s => Assert.Equal (1, s.speed));
		Assert.True (doll.getAudioSource ().isPlaying);

		Click ("Stop");
		Assert.False (doll.active || animation.isPlaying);
		Click ("Active");
		Assert.True (doll.active);
		Click ("Render");
		Assert.False (doll.RendererNodes [0].enabled);
		Click ("Render");
		Assert.True (doll.RendererNodes [0].enabled);

		Click ("Truth");
		// Truth switches to another doll and Intro brings Neutral back; the bubble is compared
		// word by word, since Play.Bubble drops line breaks.
		Assert.NotEqual ("Neutral", Play.Doll.Name);
		Click ("Intro");
		Play.Until (() => Play.Doll.Name == "Neutral" && Play.Bubble == Play.Words (Play.Logic.getDollText ("Neutral", "Intro")));
		Click ("Salir");
		Assert.True (Host.QuitRequested);
	}

	[Fact]
	public void TestSceneShowsTheFirstDollPlaysItsResponsesAndStepsThroughTheDolls ()
	{
		Play.Load ("test");
		Host.Frames (3);
		Test test = GameObject.Find ("Test").GetComponent<Test> ();
		Assert.Equal (new[] { "Neutral" }, test.Dolls.Where (d => d.RendererNodes [0].enabled).Select (d => d.Name));
		Assert.Equal ("Off", Host.GuiCalls.Single (c => c.kind == "box").label);
		Click ("Play Spinning");
		Host.Frame ();
		Assert.Equal ("On", Host.GuiCalls.Single (c => c.kind == "box").label);

		// The arrows wrap: from Neutral, the first doll, < goes to WalkRope, the last, and hides
		// Neutral; > twice then goes WalkRope → Neutral → Afraid.
		Click ("<");
		Assert.Equal ("WalkRope", test.doll.Name);
		Assert.False (test.Dolls [0].RendererNodes [0].enabled);
		Click (">");
		Click (">");
		Assert.Equal ("Afraid", test.doll.Name);
		Host.Frame ();
		Assert.NotNull (Play.Drawn ("Play Truth_1"));
	}

	[Fact]
	public void ManuLoopsTheChosenClipAndStepsThroughTheModels ()
	{
		Play.Load ("manu");
		Host.Frame ();
		Test_Manu manu = GameObject.Find ("Test_Manu").GetComponent<Test_Manu> ();
		Assert.Equal (new[] { "Neutral" }, manu.Dolls.Where (d => d.renderer.enabled).Select (d => d.name));
		Assert.Equal (new[] { "Play Take 001", "Play Idle" }, Host.GuiCalls.Where (c => c.label.StartsWith ("Play")).Select (c => c.label));
		Click ("Play Idle");
		Host.Wait (5);
		Assert.True (manu.doll.animation.IsPlaying ("Idle"));
		// > stops and hides Neutral and shows Afraid; < twice goes Afraid → Neutral → WalkRope,
		// wrapping past the start.
		Click (">");
		Assert.False (manu.Dolls [0].animation.isPlaying || manu.Dolls [0].renderer.enabled);
		Assert.Equal ("Afraid", manu.doll.name);
		Click ("<");
		Click ("<");
		Assert.Equal ("WalkRope", manu.doll.name);
	}

	[Fact]
	public void GyroSceneShowsEachSensorsReadingsAndEmulatesASpinWithItsSounds ()
	{
		Play.Load ("gyro", null, "compass", "accelerometer");
		Host.Frame ();
		GUIText text = GameObject.Find ("Text").GetComponent<GUIText> ();
		Assert.Contains ("Accel Supported: True", text.text);
		Assert.Contains ("Gyro Supported: False", text.text);
		Assert.Contains ("MODE: COMPASS", text.text);
		Input.compass.magneticHeading = 30;
		Host.Frames (2);
		Assert.Contains ("<<COMPASS>>", text.text);
		Assert.DoesNotContain ("Angle: 0\n", text.text);

		// With acceleration (0.6, 0.8, 0) in accelerometer mode, the shown force is 10 · ln 1.6 ≈
		// 4.70 and the Gyro object has turned about y.
		Click ("GYRO");
		Click ("ACCEL");
		Input.acceleration = new Vector3 (0.6f, 0.8f, 0);
		Host.Frame ();
		Assert.Contains ("MODE: ACCELEROMETER", text.text);
		Assert.Contains ("Force: " + (10 * Mathf.Log (1.6f)), text.text);
		Assert.NotEqual (0, GameObject.Find ("Gyro").transform.eulerAngles.y);

		// Reloaded with no sensors, EMULATE plays the on clip within 0.3 s and switches to off
		// within 6 s, which is at most 180 frames of Play.Until.
		Play.Load ("gyro");
		Host.Frame ();
		AudioSource audio = GameObject.Find ("Gyro").audio;
		Click ("A:False");
		Click ("EMULATE");
		Host.Wait (0.3f);
		Assert.Equal ("on", audio.clip.name);
		Assert.True (audio.isPlaying);
		Play.Until (() => audio.clip.name == "off", 6);
		Assert.Contains ("A:False", Host.GuiCalls.Select (c => c.label));
		Click ("Reset");
		Host.Frame ();
		Assert.Contains ("Giro maximo 0", GameObject.Find ("Text").GetComponent<GUIText> ().text);
	}
}
