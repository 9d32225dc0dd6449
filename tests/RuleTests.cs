/*
 * Checks the rules the game's jobs rest on: GUI state transitions through the Screens subclass,
 * flash and button widgets drawn by Drawer, the volume curve and preference file, bubble wrapping,
 * a character's phrase queue, doll clip fallbacks, the truth queue, and GyroSpin's sensor logic.
 * Tests starting with Fresh reset the host and build only what they need, with Make adding a
 * component and running one frame; the others load the main scene through Play.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Two states of one panel each, with GUIbasics' own transition steps reachable.</summary>
public class Screens : GUIbasics
{
	public Panel menu = new Panel ("GUI/General/btn_cards_def", 10, new Vector2 (0.5f, 0.5f), ALIGNMENT.CENTER, FIT.Width, 30, 30);
	public Panel idle = new Panel ("GUI/General/btn_next_def", 10, new Vector2 (0.5f, 0.5f), ALIGNMENT.CENTER, FIT.Width, 0, 0);

	/// <summary>
	/// Registers one panel per state, starts at MENU and loads only that state's textures, so
	/// idle's texture stays empty until Preload.
	/// </summary>
	void Awake ()
	{
		GUI_dictionary.Add (State.MENU, new ArrayList { menu });
		GUI_dictionary.Add (State.IDLE, new ArrayList { idle });
		_state = State.MENU;
		loadTexturesForState (State.MENU);
	}

	/// <summary>
	/// These wrappers hand GUIbasics its own _lastState and _state, so a test can run the
	/// transition steps one at a time.
	/// </summary>
	public bool Hide () { return hideLastState (_lastState); }
	public bool Show () { return showActualState (_state); }
	public void Preload () { preLoadTexturesNextState (); }

	/// <summary>
	/// The state change comes first and the release follows it; after Swap the menu panel's texture
	/// is freed, as the GUI test checks.
	/// </summary>
	public void Swap ()
	{
		changeToNewGUIstate ();
		releaseTexturesLastState ();
	}
}

/// <summary>The rules the jobs rest on.</summary>
public class RuleTests
{
	private static T Make<T> (string name) where T : MonoBehaviour, new ()
	{
		T made = new GameObject (name).AddComponent<T> ();
		Host.Frame ();
		return made;
	}

	private static void Fresh ()
	{
		Host.Reset ();
		Host.Echo = false;
	}

	[Fact]
	public void GuiStatesFadeOutPreloadSwapReleaseAndFadeIn ()
	{
		Fresh ();
		Screens screens = Make<Screens> ("GUI");
		Assert.False (screens.Show ());
		Assert.True (screens.Show ());
		screens.setNewState (State.IDLE);
		Assert.False (screens.Hide ());
		Assert.Null (screens.idle.getDefaultTexture ());
		screens.Preload ();
		Assert.NotNull (screens.idle.getDefaultTexture ());
		Assert.True (screens.Hide ());
		Texture menuTexture = screens.menu.getDefaultTexture ();
		screens.Swap ();
		Assert.Null (screens.menu.getDefaultTexture ());
		Assert.True (menuTexture.unloaded);
		Assert.True (screens.Show ());

		// Going to FAQ and straight back to MENU, with no frame between, still needs a fresh
		// fade-out, so Hide reports false.
		screens.setNewState (State.FAQ);
		screens.setNewState (State.MENU);
		Assert.False (screens.Hide ());
	}

	[Fact]
	public void FlashShowsItsShotsThenStopsUntilReset ()
	{
		Fresh ();
		// A flash with 1 as its last argument draws at full alpha on the first frame and is
		// INVISIBLE and undrawn by 2.1 s; resetShots(1) shows it again, while one built with 0
		// never draws.
		Flash flash = new Flash ("GUI/white_mask", 101, new Vector2 (0.5f, 0.5f), ALIGNMENT.CENTER, FIT.Height, 0, 1, 1);
		flash.setDefaultTexture (flash.getDefaultTexturePath ());
		Drawer drawer = Make<Drawer> ("Flash");
		drawer.element = flash;
		drawer.fade = FADE.FLASH;
		Host.Frame ();
		Assert.Equal (1, Host.GuiCalls.Single ().alpha);
		Host.Wait (2.1f);
		Assert.Empty (Host.GuiCalls);
		Assert.Equal (DRAW_STATE.INVISIBLE, flash.getFadeState ());
		flash.resetShots (1);
		Host.Frame ();
		Assert.Equal (1, Host.GuiCalls.Single ().alpha);

		drawer.element = new Flash ("GUI/white_mask", 101, new Vector2 (0.5f, 0.5f), ALIGNMENT.CENTER, FIT.Height, 0, 1, 0);
		Host.Frame ();
		Assert.Empty (Host.GuiCalls);
	}

	[Fact]
	public void AButtonMadeWithoutACallbackTakesAClick ()
	{
		Fresh ();
		Button button = new Button ();
		button.setNewButtonTextures ("GUI/General/btn_next_def", "GUI/General/btn_next_active");
		Drawer drawer = Make<Drawer> ("Button");
		drawer.element = button;
		drawer.fade = FADE.NONE_IN;
		Host.Frame ();
		Rect rect = Host.GuiCalls.Single ().rect;
		// Output is cleared before the click, so only lines the click writes are checked for
		// errors.
		Host.Output.Clear ();
		Host.Click (rect.x + 1, rect.y + 1);
		Assert.DoesNotContain (Host.Output, line => line.StartsWith ("Error"));
	}

	[Fact]
	public void PreferencesFollowAnExponentialVolumeCurveAndABrokenFileGivesTheDefaults ()
	{
		Play.Load ("main");
		Assert.True (File.Exists (Path.Combine (Play.Prefs, "preferences.xml")));
		// The raw value stays 0.5, and the applied volume is (e^1.5 − 1) / (e^3 − 1) = 3.482 /
		// 19.086 ≈ 0.182.
		Play.Logic.setVolume (0.5f);
		Assert.Equal (0.5f, Play.Logic.getVolume (true));
		Assert.Equal ((Mathf.Exp (1.5f) - 1) / (Mathf.Exp (3) - 1), Play.Logic.getVolume (), 4);
		Play.Logic.setMusicVolume (0);
		Assert.Equal (0, Play.Logic.getMusicVolume ());

		// A truncated file is discarded whole: its FR is not kept, EN and full volumes come back,
		// and the file is rewritten with EN.
		File.WriteAllText (Path.Combine (Play.Prefs, "preferences.xml"), "<PREFERENCES><LANGUAGE>FR</LANGUAGE><VOLUME>0.2");
		Play.Load ("main", Play.Prefs);
		Assert.Equal ("EN", Play.Logic.getLanguage ());
		Assert.Equal (1, Play.Logic.getVolume (true));
		Assert.Equal (1, Play.Logic.getMusicVolume (true));
		Assert.Contains ("<LANGUAGE>EN</LANGUAGE>", File.ReadAllText (Path.Combine (Play.Prefs, "preferences.xml")));
	}

	[Fact]
	public void BubbleTextWrapsByWordAtTwentyLetters ()
	{
		Play.Load ("main");
		BubbleText bubble = GameObject.Find ("BubbleText").GetComponent<BubbleText> ();
		// aaaa and its space take 5 letters, and the 18 b's would push the line past twenty, so
		// they wrap; the b line with its trailing space is the longest, at 19. The two lines show
		// in BubbleText_2.
		bubble.actualizeText ("aaaa bbbbbbbbbbbbbbbbbb");
		Assert.Equal (2, bubble.lines);
		Assert.Equal (19, bubble.max_letters);
		Assert.Equal ("aaaa \nbbbbbbbbbbbbbbbbbb ", GameObject.Find ("BubbleText/BubbleText_2").GetComponent<TextMesh> ().text);
		// A 26-letter word is not split: it starts after a line break, in BubbleText_1.
		bubble.actualizeText ("abcdefghijklmnopqrstuvwxyz");
		Assert.Equal ("\nabcdefghijklmnopqrstuvwxyz ", GameObject.Find ("BubbleText/BubbleText_1").GetComponent<TextMesh> ().text);
	}

	[Fact]
	public void ACharacterInASceneWithoutABubbleMakesOneThatShowsItsText ()
	{
		Fresh ();
		Character character = new GameObject ("Character").AddComponent<Character> ();
		character.Name = "Character";
		Host.Frame ();
		character.playText ("Hello there");
		Host.Frame ();
		Assert.Equal ("Hello there ", GameObject.Find ("BubbleText/BubbleText_2").GetComponent<TextMesh> ().text);
		Assert.DoesNotContain (Host.Output, line => line.StartsWith ("Error"));
	}

	[Fact]
	public void ACharacterSaysItsQueuedPhrasesOneAtATimeThenIdles ()
	{
		Play.Load ("main");
		Play.Until (() => Play.Doll != null);
		Doll neutral = Play.Doll;
		// Spinning waits behind Intro: one phrase is queued while Intro shows, then Spinning shows
		// with an empty queue, and the doll goes idle on its Idle clip.
		neutral.play ("Intro");
		neutral.play ("Spinning");
		Play.Until (() => Play.Bubble == Play.Words (Play.Logic.getDollText ("Neutral", "Intro")));
		Assert.Single (neutral.a_Phrase);
		Assert.True (neutral.isPlaying ());
		Play.Until (() => Play.Bubble == Play.Words (Play.Logic.getDollText ("Neutral", "Spinning")));
		Assert.Empty (neutral.a_Phrase);
		Play.Until (() => neutral.idle);
		Assert.True (((Animation)neutral.getAnimationNodes () [0]).IsPlaying ("Idle"));
		Assert.False (neutral.isPlaying ());
	}

	[Fact]
	public void ADollFallsBackToItsGroupClipAndRunsTheFirstEndAction ()
	{
		Play.Load ("main");
		Play.Until (() => Play.Doll != null && Play.Doll.getResponse ("Intro") != null);
		Doll famous = GameObject.Find ("Characters/Famous").GetComponent<Doll> ();
		Animation animation = (Animation)famous.getAnimationNodes () [0];
		// Lacking a clip of the exact name, the doll plays its group's: Truth_or_Dare_Horror plays
		// Dare, Truth_2 plays Truth and ends Dare, and Wish_Love_4 plays Wish_Love.
		famous.playBoneAnimation ("Truth_or_Dare_Horror");
		Assert.True (animation.IsPlaying ("Dare"));
		famous.playBoneAnimation ("Truth_2");
		Assert.True (animation.IsPlaying ("Truth") && !animation.IsPlaying ("Dare"));
		Play.Doll.playBoneAnimation ("Wish_Love_4");
		Assert.True (((Animation)Play.Doll.getAnimationNodes () [0]).IsPlaying ("Wish_Love"));

		// With both flags set, endResponse acts on return_Idle alone: the state is still MENU at
		// 2.9 s and TRUTH_DARE_BUTTON by 3.1 s, with return_Prize left set.
		Play.Doll.return_Idle = true;
		Play.Doll.return_Prize = true;
		Play.Doll.endResponse ();
		Host.Wait (2.9f);
		Assert.Equal (State.MENU, Play.State);
		Host.Wait (0.2f);
		Assert.Equal (State.TRUTH_DARE_BUTTON, Play.State);
		Assert.False (Play.Doll.return_Idle);
		Assert.True (Play.Doll.return_Prize);
	}

	[Fact]
	public void TruthQueueDealsEachResponseOnceARoundThenRefills ()
	{
		Play.Load ("main");
		Play.Until (() => Play.Doll != null && Play.Doll.getResponse ("Intro") != null);
		// Drawing as many truths as all dolls hold gives each once, all named Truth_1, and one
		// draw more repeats one of them.
		int truths = Play.Logic.Dolls.Sum (d => d.getResponses ("Truth_").Count);
		Response[] round = Enumerable.Range (0, truths).Select (i => Play.Logic.getTruthResponse ()).ToArray ();
		Assert.Equal (truths, round.Distinct ().Count ());
		Assert.All (round, r => Assert.Equal ("Truth_1", r.name));
		Assert.Contains (Play.Logic.getTruthResponse (), round);
	}

	[Theory]
	[InlineData (gyro_mode.GYROSCOPE, true, true, true)]
	[InlineData (gyro_mode.COMPASS, false, true, true)]
	[InlineData (gyro_mode.ACCELEROMETER, false, false, true)]
	[InlineData (gyro_mode.NONE, false, false, false)]
	public void SpinTakesTheBestSensorAndAnEmulatedSpinFallsBackToIt (gyro_mode best, bool gyroscope, bool compass, bool accelerometer)
	{
		// Sensors are set before Make, so GyroSpin picks the best one: gyroscope, then compass,
		// then accelerometer, else none. Emulate switches to NONE, and 4.5 s later the best mode
		// is back.
		Fresh ();
		SystemInfo.supportsGyroscope = gyroscope;
		Input.compass.present = compass;
		SystemInfo.supportsAccelerometer = accelerometer;
		GyroSpin spin = Make<GyroSpin> ("GyroSpin");
		Assert.Equal (best, spin.getMode ());
		spin.Emulate ();
		Assert.Equal (gyro_mode.NONE, spin.getMode ());
		Host.Wait (4.5f);
		Assert.Equal (best, spin.getMode ());
	}

	[Fact]
	public void SpinStartsAfterAQuarterSecondAboveTheThresholdAndEndsASecondAfterSlowing ()
	{
		Fresh ();
		SystemInfo.supportsGyroscope = true;
		GyroSpin spin = Make<GyroSpin> ("GyroSpin");
		int starts = 0, ends = 0;
		spin.setFunction (() => starts++, () => ends++);
		spin.active = true;
		// A rate of 3 held a second starts nothing, while −4 starts a spin by 0.3 s but not at 0.2
		// s, so sign does not matter. The start fires once, however long the rate stays high, and
		// the end callback comes a second after slowing.
		Input.gyro.rotationRate = new Vector3 (0, 0, 3);
		Host.Wait (1);
		Input.gyro.rotationRate = new Vector3 (0, 0, -4);
		Host.Wait (0.2f);
		Assert.Equal (0, starts);
		Host.Wait (0.1f);
		Assert.Equal (1, starts);
		Host.Wait (1);
		Assert.Equal (1, starts);
		Input.gyro.rotationRate = new Vector3 (0, 0, 0.2f);
		Host.Frame ();
		Assert.False (spin.active);
		Assert.Equal (0, ends);
		Host.Wait (1);
		Assert.Equal (1, ends);
	}

	[Fact]
	public void CompassFoldsTheHeadingChangeAndTheAccelerometerFollowsALogCurve ()
	{
		Fresh ();
		Input.compass.present = true;
		SystemInfo.supportsAccelerometer = true;
		GyroSpin spin = Make<GyroSpin> ("GyroSpin");
		// Heading 350 reads as −1 and then 10 as 0.1, so crossing north counts as a small change;
		// Activate(true) at heading 11 gives 1.19.
		Input.compass.magneticHeading = 350;
		Host.Frame ();
		Assert.Equal (-1, spin.angle, 3);
		Input.compass.magneticHeading = 10;
		Host.Frame ();
		Assert.Equal (0.1f, spin.angle, 3);
		spin.active = true;
		Input.compass.magneticHeading = 11;
		spin.Activate (true);
		Assert.Equal (1.19f, spin.angle, 3);

		// In accelerometer mode (0.6, 0.8, 0) gives 10 · ln 1.6 ≈ 4.700, and (0.1, 0.1, 0) gives
		// 0.
		spin.setMode (gyro_mode.ACCELEROMETER);
		Input.acceleration = new Vector3 (0.6f, 0.8f, 0);
		Host.Frame ();
		Assert.Equal (10 * Mathf.Log (1.6f), spin.getRotation (), 4);
		Input.acceleration = new Vector3 (0.1f, 0.1f, 0);
		Host.Frame ();
		Assert.Equal (0, spin.getRotation ());
	}
}
