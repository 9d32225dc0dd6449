// Plays Unity's part in loading a scene: builds each scene's objects with the values an inspector
// would give them. The frames run later, from Program or from the tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Program checks the command-line scene against this list before Load, so each name needs a
	/// case in Load's switch.
	/// </summary>
	public static readonly string[] Names = { "main", "panel", "test", "manu", "gyro" };

	/// <summary>Builds SCENE on a device that has the named sensors (gyroscope, compass, accelerometer).</summary>
	public static void Load (string scene, IEnumerable<string> sensors)
	{
		// Reset comes first so a second Load keeps no objects, time, input or cached resources
		// from the scene before.
		Host.Reset ();
		// The SPINIT_PREFS environment variable wins; otherwise a SpinIt folder under local
		// application data is used, and Application creates it when first read.
		Application.persistentDataPath = Environment.GetEnvironmentVariable ("SPINIT_PREFS")
			?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "SpinIt");
		SystemInfo.supportsGyroscope = sensors.Contains ("gyroscope");
		SystemInfo.supportsAccelerometer = sensors.Contains ("accelerometer");
		// Set after Reset, which replaces Input.compass with a new one; sensor names other than
		// the three are ignored.
		Input.compass.present = sensors.Contains ("compass");
		switch (scene) {
		case "main":
			MainScene ();
			break;
		case "panel":
			MainScene ();
			new GameObject ("Panel_Test").AddComponent<Panel_Test> ();
			// Relies on Characters having built a child named Neutral, which only happens when the
			// materials XML lists a doll of that name.
			GameObject.Find ("GameLogic").GetComponent<GameLogic> ().Current_Doll = GameObject.Find ("Characters/Neutral").GetComponent<Doll> ();
			break;
		case "test":
			MainScene ();
			Test test = new GameObject ("Test").AddComponent<Test> ();
			// The test scene's two textures are made in code at 32x32, not loaded from Resources.
			test.On = new Texture2D (32, 32) { name = "On" };
			test.Off = new Texture2D (32, 32) { name = "Off" };
			break;
		case "manu":
			// The manu scene has characters but no Doll components; each model gets an Idle clip
			// instead.
			Characters (false);
			new GameObject ("Test_Manu").AddComponent<Test_Manu> ();
			break;
		case "gyro":
			Gyro ();
			break;
		default:
			throw new ArgumentException ("unknown scene " + scene + "; one of " + string.Join (", ", Names));
		}
	}

	private static void MainScene ()
	{
		GameObject logic = new GameObject ("GameLogic");
		logic.AddComponent<GameLogic> ();
		logic.AddComponent<AudioSource> ();

		GameObject gui = new GameObject ("GUI");
		SpinItGameGUI spinIt = gui.AddComponent<SpinItGameGUI> ();
		gui.AddComponent<AudioSource> ();
		spinIt.rich_particles = new Material ("rich_particles");
		spinIt.luck_particles = new Material ("luck_particles");
		spinIt.love_particles = new Material ("love_particles");

		GameObject mainCamera = new GameObject ("Main Camera");
		Camera camera = mainCamera.AddComponent<Camera> ();
		mainCamera.AddComponent<AudioSource> ();

		// Resources.Load gives null when neither a .xml nor a .txt file exists, which leaves these
		// fields null.
		new GameObject ("Preferences").AddComponent<Preferences> ().xmlDefinition = Resources.Load ("Texts") as TextAsset;
		new GameObject ("DollManagement").AddComponent<DollManagement> ().xmlMaterials = Resources.Load ("Materials") as TextAsset;

		Shape ("Spiral", null, "spiral");

		GameObject particles = Shape ("Particles", null, "particles");
		particles.AddComponent<Particles> ();
		// The particles start hidden; their child System is added and then found by the path
		// Particles/System, so the parent must be set before the Find.
		particles.renderer.enabled = false;
		new GameObject ("System").transform.parent = particles.transform;
		GameObject.Find ("Particles/System").AddComponent<ParticleSystem> ();

		GameObject bubble = new GameObject ("BubbleText");
		bubble.AddComponent<BubbleText> ();
		Animation pop = bubble.AddComponent<Animation> ();
		// Each pop clip is 10 frames at the default 30 fps, about 0.33 s; popOut then calls
		// finished on the bubble's behaviours.
		pop.AddClip (new AnimationClip { name = "popIn", frames = 10 }, "popIn");
		pop.AddClip (new AnimationClip { name = "popOut", frames = 10, endFunction = "finished" }, "popOut");
		foreach (string line in new[] { "BubbleText_1", "BubbleText_2" }) {
			GameObject text = Shape (line, bubble, null);
			text.AddComponent<TextMesh> ();
			text.renderer.enabled = false;
		}
		// The card goes under BubbleText_1, so it must come after the loop that makes that object.
		Shape ("g0", GameObject.Find ("BubbleText/BubbleText_1"), "card").renderer.enabled = false;

		Characters (true);

		GameObject clouds = Shape ("Clouds", null, "clouds");
		clouds.AddComponent<CloudsMove> ().MoveInY = 0.01f;

		planePut plane = Shape ("Background", null, "background").AddComponent<planePut> ();
		plane.camera_obj = camera;
		plane.X_rotation = 90;
	}

	/// <summary>One child of "Characters" per doll of the materials XML: a 200-frame model clip and a renderer whose material holds the doll's texture; a Doll when asked for.</summary>
	private static void Characters (bool withDoll)
	{
		GameObject characters = new GameObject ("Characters");
		XmlDocument materials = new XmlDocument ();
		// Only the first DOLL element is read: each of its children is one doll, named by its
		// element name; the doll's first child gives the material name by its element name and the
		// texture path under Textures by its text.
		materials.LoadXml ((Resources.Load ("Materials") as TextAsset).text);
		foreach (XmlNode node in materials.GetElementsByTagName ("DOLL") [0].ChildNodes) {
			GameObject model = Shape (node.Name, characters, node.FirstChild.Name);
			model.renderer.sharedMaterial.SetTexture ("_MainTex", Resources.Load ("Textures/" + node.FirstChild.InnerText) as Texture2D);
			Animation animation = model.AddComponent<Animation> ();
			// 200 frames at 30 fps gives a clip of about 6.67 s.
			animation.clip = new AnimationClip { name = "Take 001", frames = 200 };
			animation.AddClip (animation.clip, animation.clip.name);
			if (!withDoll) {
				// Idle is cut from frames 100 to 200, so 100 frames, about 3.33 s, under its own
				// name.
				animation.AddClip (animation.clip, "Idle", 100, 200);
				continue;
			}
			Doll doll = model.AddComponent<Doll> ();
			doll.Name = node.Name;
			doll.memory_managed = true;
		}
	}

	private static void Gyro ()
	{
		GyroSpin spin = new GameObject ("GyroSpin").AddComponent<GyroSpin> ();
		GameObject gyro = Shape ("Gyro", null, "phone");
		Gyro_scene scene = gyro.AddComponent<Gyro_scene> ();
		gyro.AddComponent<AudioSource> ();
		scene.gyro = spin;
		// 44100 samples at 44100 Hz makes each clip one second long.
		scene.audio_clip_on = AudioClip.Create ("on", 44100, 1, 44100, false);
		scene.audio_clip_off = AudioClip.Create ("off", 44100, 1, 44100, false);
		new GameObject ("Mark");
		new GameObject ("Text").AddComponent<GUIText> ();
	}

	/// <summary>An object with a mesh renderer and its own material, under a parent when one is given.</summary>
	private static GameObject Shape (string name, GameObject parent, string material)
	{
		GameObject shape = new GameObject (name);
		if (parent != null) shape.transform.parent = parent.transform;
		// Each shape gets its own Material, so a texture set on one model never shows on another;
		// a null name leaves the renderer without a material.
		shape.AddComponent<MeshRenderer> ().sharedMaterial = material == null ? null : new Material (material);
		return shape;
	}
}
