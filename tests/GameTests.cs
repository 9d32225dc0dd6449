/*
 * Plays the main scene as a user would, tapping widgets by texture path, and checks each job: menu
 * fade and FAQ, settings and saved preferences, language flags, the screen turn and intro,
 * spinning by button or gyroscope, truth and dare, the exit popup, cards and wish, texture release
 * and the background. Play.Tap waits for a widget to be fully shown and Play.Until runs frames
 * until a condition holds, so most steps follow the game's own timing. Text puts a doll's line in
 * the one-spaced form Play.Bubble reads.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, played from the main scene as a user would.</summary>
public class GameTests
{
	private static string Text (string doll, string key)
	{
		return Play.Words (Play.Logic.getDollText (doll, key));
	}

	[Fact]
	public void MenuButtonsFadeInAndFaqOpensTheManualInTheLanguage ()
	{
		Play.Load ("main");
		// Right after the load, the Play button is part-faded, with alpha strictly inside (0, 1);
		// a second later it and the settings button are fully shown.
		Assert.InRange (Play.Drawn ("GUI/EN/MENU/btn_play_def").alpha, 0.01f, 0.99f);
		Host.Wait (1);
		Assert.True (Play.Shows ("GUI/EN/MENU/btn_play_def") && Play.Shows ("GUI/General/btn_settings_def"));
		Play.Tap ("GUI/General/btn_FAQ_def");
		Assert.Contains ("OpenURL: http://spinit-manuals.example/instructions_spinit/EN/Manual.pdf", Host.Output);
	}

	[Fact]
	public void SettingsSlidersSetTheVolumesLiveAndSaveComesBackOnTheNextStart ()
	{
		Play.Load ("main");
		Play.Tap ("GUI/General/btn_settings_def");
		Play.Until (() => Play.Shows ("GUI/EN/SETTINGS/btn_save_def"));
		GUICall[] sliders = Host.GuiCalls.Where (c => c.kind == "slider").ToArray ();
		// Clicking a quarter and half way along the two sliders sets the raw volume to 0.25 and
		// the raw music volume to 0.5. The true flag reads these raw values, while
		// getMusicVolume() without it is what both audio sources get.
		Host.Click (sliders [0].rect.x + sliders [0].rect.width / 4, sliders [0].rect.y + 1);
		Host.Click (sliders [1].rect.x + sliders [1].rect.width / 2, sliders [1].rect.y + 1);
		Host.Frame ();
		Assert.Equal (0.25f, Play.Logic.getVolume (true), 2);
		Assert.Equal (0.5f, Play.Logic.getMusicVolume (true), 2);
		Assert.Equal (Play.Logic.getMusicVolume (), Play.Logic.audio.volume);
		Assert.Equal (Play.Logic.getMusicVolume (), Camera.mainCamera.audio.volume);

		// Save, with a second to settle, returns to MENU and writes the raw 0.25 into
		// preferences.xml in the test's temporary folder.
		Play.Tap ("GUI/EN/SETTINGS/btn_save_def", 1);
		Assert.Equal (State.MENU, Play.State);
		Assert.Contains ("<VOLUME>0.25", File.ReadAllText (Path.Combine (Play.Prefs, "preferences.xml")));

		// Loading again with the same folder brings both raw values and the language back.
		Play.Load ("main", Play.Prefs);
		Host.Frame ();
		Assert.Equal (0.25f, Play.Logic.getVolume (true), 2);
		Assert.Equal (0.5f, Play.Logic.getMusicVolume (true), 2);
		Assert.Equal ("EN", Play.Logic.getLanguage ());
	}

	[Fact]
	public void SettingsOpenedFromIdleGoBackToIdle ()
	{
		Play.Load ("main");
		Play.ToIdle ();
		Play.Tap ("GUI/General/btn_settings_def");
		// Save returns to the state settings were opened from, here IDLE rather than MENU.
		Play.Tap ("GUI/EN/SETTINGS/btn_save_def", 1);
		Assert.Equal (State.IDLE, Play.State);
	}

	[Fact]
	public void FlagsSwitchPhrasesAndTexturesButNotWhileTheFlashShows ()
	{
		Play.Load ("main");
		Play.Tap ("GUI/General/btn_settings_def", 2);
		Play.Tap ("GUI/General/FR_FLAG");
		Host.Frames (2);
		Assert.Equal ("FR", Play.Logic.getLanguage ());
		Assert.True (Play.Shows ("GUI/FR/SETTINGS/btn_save_def"));
		Assert.Equal (Play.Logic.getDollText ("Neutral", "Intro"), Play.Doll.getResponse ("Intro").a_Phrases [0].text);
		Assert.StartsWith ("Bonjour", Play.Doll.getResponse ("Intro").a_Phrases [0].text);

		// The German flag tapped straight after the French one is ignored while that switch's
		// flash shows; two seconds later the same tap works.
		Play.Tap ("GUI/General/DE_FLAG");
		Assert.Equal ("FR", Play.Logic.getLanguage ());
		Host.Wait (2);
		Play.Tap ("GUI/General/DE_FLAG");
		Assert.Equal ("DE", Play.Logic.getLanguage ());
	}

	[Fact]
	public void PlayTurnsTheScreenThenNeutralSaysItsIntroAndGoesIdle ()
	{
		Play.Load ("main");
		// One frame after Play the screen is turning under a black cover; once it ends the
		// orientation is PortraitUpsideDown. Neutral then says its Intro in INTRO, goes IDLE and
		// says its Spinning line.
		Play.Tap ("GUI/EN/MENU/btn_play_def");
		Host.Frame ();
		Assert.True (Play.Logic.rotating_screen);
		Assert.NotNull (Play.Drawn ("black"));
		Play.Until (() => !Play.Logic.rotating_screen);
		Assert.Equal (ScreenOrientation.PortraitUpsideDown, Screen.orientation);
		Play.Until (() => Play.Bubble == Text ("Neutral", "Intro"));
		Assert.Equal (State.INTRO, Play.State);
		Play.Until (() => Play.State == State.IDLE);
		Play.Until (() => Play.Bubble == Text ("Neutral", "Spinning"));
	}

	[Fact]
	public void SpinButtonSpinsWithTheSpiralAndTheScreamThenOffersTheChoice ()
	{
		Play.Load ("main");
		Play.ToIdle ();
		Play.Tap ("GUI/EN/IDLE/btn_spinme_def");
		Play.Until (() => Play.State == State.SPINNING);
		GameObject spiral = GameObject.Find ("Spiral");
		Assert.NotNull (spiral);
		float angle = spiral.transform.eulerAngles.z;
		Host.Frame ();
		Assert.NotEqual (angle, spiral.transform.eulerAngles.z);
		Assert.StartsWith ("aaaahhhh_", Play.Doll.getAudioSource ().clip.name);
		Play.Until (() => Play.State == State.CHOICE);
		Assert.Null (GameObject.Find ("Spiral"));
		Play.Until (() => Play.Bubble == Text ("Neutral", "Truth_or_Dare"));
	}

	[Fact]
	public void WithAGyroscopeARateAboveTheThresholdForAQuarterSecondSpins ()
	{
		Play.Load ("main", null, "gyroscope");
		Play.ToIdle ();
		// With a gyroscope there is no spin button. A z rate of 5 held 0.2 s leaves the game IDLE,
		// and by 0.3 s, past a quarter second, it is SPINNING. Once the rate drops to zero, CHOICE
		// must follow within 2 s, which is 60 frames.
		Assert.Null (Play.Drawn ("GUI/EN/IDLE/btn_spinme_def"));
		Input.gyro.rotationRate = new Vector3 (0, 0, 5);
		Host.Wait (0.2f);
		Assert.Equal (State.IDLE, Play.State);
		Host.Wait (0.1f);
		Assert.Equal (State.SPINNING, Play.State);
		Input.gyro.rotationRate = new Vector3 ();
		Play.Until (() => Play.State == State.CHOICE, 2);
	}

	[Fact]
	public void TruthShowsADollThatPlaysItsPhraseThenNextLeadsBackToNeutral ()
	{
		Play.Load ("main");
		Play.ToIdle ();
		Host.Key (KeyCode.G);
		Play.Tap ("GUI/EN/CHOICE/btn_truth_def");
		Doll doll = Play.Doll;
		Assert.NotEqual ("Neutral", doll.Name);
		Assert.True (doll.RendererNodes [0].enabled);
		Play.Until (() => Play.Bubble == Text (doll.Name, "Truth_1"), 1);
		Assert.True (((Animation)doll.getAnimationNodes () [0]).IsPlaying ("Truth"));
		// TRUTH_DARE_BUTTON comes about three seconds after the doll goes idle, accepted between
		// 2.9 and 3.2 s; Next then returns to IDLE with Neutral.
		Play.Until (() => doll.idle);
		float ended = Time.time;
		Play.Until (() => Play.State == State.TRUTH_DARE_BUTTON);
		Assert.InRange (Time.time - ended, 2.9f, 3.2f);
		Play.Tap ("GUI/General/btn_next_def");
		Play.Until (() => Play.State == State.IDLE);
		Assert.Equal ("Neutral", Play.Doll.Name);
	}

	[Fact]
	public void MusicDaresStartTheirSongOnTheCameraAndLowerTheGameMusic ()
	{
		Play.Load ("main");
		Play.Until (() => Play.Doll != null);
		// playDare is called until Coswolf is dealt, capped at 40 calls so a missing dare fails on
		// the assertion. Its song goes on the camera's source, and the game music is set to 0.3.
		for (int i = 0; i < 40 && Play.Doll.Name != "Coswolf"; i++) Play.Logic.playDare ();
		Assert.Equal ("Coswolf", Play.Doll.Name);
		Assert.Equal ("wolf", Camera.mainCamera.audio.clip.name);
		Assert.Equal (0.3f, Play.Logic.audio.volume);
		Host.Wait (1.7f);
		Assert.True (Camera.mainCamera.audio.isPlaying);
	}

	[Fact]
	public void ExitPopupAsksBeforeGoingToTheMenuAndEscapeOnTheMenuQuits ()
	{
		Play.Load ("main");
		Play.ToIdle ();
		// No returns to IDLE; Escape opens the same popup, Yes goes to MENU without quitting, and
		// only Escape on the menu requests a quit.
		Play.Tap ("GUI/General/btn_goHome_def");
		Play.Tap ("GUI/EN/POP_UP/btn_NO_def");
		Play.Until (() => Play.State == State.IDLE);
		Host.Key (KeyCode.Escape);
		Assert.Equal (State.POP_UP_EXIT, Play.State);
		Play.Tap ("GUI/EN/POP_UP/btn_YES_def");
		Assert.Equal (State.MENU, Play.State);
		Assert.False (Host.QuitRequested);
		Host.Key (KeyCode.Escape);
		Assert.True (Host.QuitRequested);
	}

	[Fact]
	public void CardsLeadToASymbolWhoseWishNeutralSaysThenBackToTheMenu ()
	{
		Play.Load ("main");
		Play.ToIdle ();
		Play.Tap ("GUI/General/btn_cards_def");
		Play.Tap ("GUI/EN/POP_UP/btn_YES_def");
		Play.Tap ("GUI/General/btn_symbol1_def");
		GameObject particles = GameObject.Find ("Particles");
		Assert.True (particles.renderer.enabled);
		Assert.Equal ("luck_particles", particles.renderer.material.name);
		Assert.True (particles.GetComponentInChildren<ParticleSystem> ().isPlaying);

		Play.Tap ("GUI/General/env_1");
		Assert.Equal (State.END, Play.State);
		Assert.True (GameObject.Find ("BubbleText/BubbleText_1/g0").renderer.enabled);
		Host.Frame ();
		Assert.StartsWith ("Lucky wish", Play.Bubble);
		Play.Until (() => Play.State == State.END_BUTTON);
		Assert.False (particles.GetComponentInChildren<ParticleSystem> ().isPlaying);
		Play.Tap ("GUI/General/btn_next_def");
		Assert.Equal (State.MENU, Play.State);
	}

	[Fact]
	public void AHiddenDollFreesItsTextureAndReloadsItWhenShown ()
	{
		Play.Load ("main");
		Play.Until (() => Play.Doll != null);
		// Neutral's one material holds its main texture only while shown: settings empties the
		// slot and marks the old texture unloaded, and save puts Textures/Neutral back loaded.
		Material material = Play.Doll.getMaterials ().Single ();
		Texture texture = material.GetTexture ("_MainTex");
		Play.Tap ("GUI/General/btn_settings_def");
		Assert.Null (material.GetTexture ("_MainTex"));
		Assert.True (texture.unloaded);
		Play.Tap ("GUI/EN/SETTINGS/btn_save_def");
		Assert.Equal ("Textures/Neutral", material.GetTexture ("_MainTex").name);
		Assert.False (material.GetTexture ("_MainTex").unloaded);
	}

	[Fact]
	public void CloudsScrollWithTimeAndTheBackgroundFillsTheCameraView ()
	{
		Play.Load ("main");
		Material clouds = GameObject.Find ("Clouds").renderer.material;
		float x = clouds.GetTextureOffset ("_MainTex").x;
		Host.Wait (1);
		Assert.Equal (x + 0.05f, clouds.GetTextureOffset ("_MainTex").x, 3);
		Transform plane = GameObject.Find ("Background").transform;
		// The background sits 50 units out; its z scale is 50 · tan 30° / 25 ≈ 1.155 and its x
		// scale that times 1024 / 768 ≈ 1.540.
		Assert.Equal (50, plane.position.z, 3);
		Assert.Equal (50 * Mathf.Tan (30 * Mathf.Deg2Rad) / 25, plane.localScale.z, 3);
		Assert.Equal (plane.localScale.z * 1024 / 768, plane.localScale.x, 3);
	}
}
