// A plain stand-in for the Unity engine: time, screen, input and sensors as the host sets them,
// application, logging, and the asset, rendering and audio components (kept as values, not drawn or heard).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Only three keys exist in this stub, unlike Unity's full KeyCode, so the key command accepts
	/// no other name.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27, G = 103 }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2 }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight }
	public enum RuntimePlatform { IPhonePlayer, Android }
	public enum AudioRolloffMode { Logarithmic, Linear }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; set; } = 1f / 30f;
	}

	public static class Screen
	{
		public static int width { get; set; } = 480;
		public static int height { get; set; } = 800;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }
	}

	public static class iPhoneSettings
	{
		public static bool screenCanDarken { get; set; } = true;
	}

	public static class SystemInfo
	{
		public static bool supportsGyroscope { get; set; }
		public static bool supportsAccelerometer { get; set; }
	}

	public class Gyroscope
	{
		public bool enabled { get; set; }
		/// <summary>
		/// Settable so the host can feed readings; Unity's rotationRate is read-only.
		/// </summary>
		public Vector3 rotationRate { get; set; }
	}

	public class Compass
	{
		private bool on;
		private float heading;

		/// <summary>Set by the host: whether the device has a compass. Enabling an absent one leaves it off.</summary>
		public bool present;
		public bool enabled { get { return on; } set { on = value && present; } }
		/// <summary>Set by the host; reads 0 while the compass is off.</summary>
		public float magneticHeading { get { return on ? heading : 0; } set { heading = value; } }
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();

		public static Gyroscope gyro { get; private set; } = new Gyroscope ();
		public static Compass compass { get; private set; } = new Compass ();
		/// <summary>
		/// Settable here for the host; in Unity Input.acceleration is read-only.
		/// </summary>
		public static Vector3 acceleration { get; set; }

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }
		/// <summary>
		/// Unlike Unity, where GetKey stays true while a key is held, this reads the same set as
		/// GetKeyDown, which is cleared every frame, so a press lasts one frame.
		/// </summary>
		public static bool GetKey (KeyCode key) { return down.Contains (key); }

		internal static void Press (KeyCode key) { down.Add (key); }
		internal static void EndFrame () { down.Clear (); }

		internal static void Reset ()
		{
			down.Clear ();
			gyro = new Gyroscope ();
			compass = new Compass ();
			acceleration = new Vector3 ();
		}
	}

	public static class Application
	{
		private static string dataPath = Path.Combine (Path.GetTempPath (), "UnityEngine");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

		/// <summary>A folder the host sets; created when missing.</summary>
		public static string persistentDataPath {
			get {
				Directory.CreateDirectory (dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		public static void Quit ()
		{
			// Only sets the host's flag, after which Frames runs no more frames; Unity quits the
			// player.
			Host.QuitRequested = true;
		}

		public static void OpenURL (string url)
		{
			Host.Print ("OpenURL: " + url);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Host.Print (message == null ? "Null" : message.ToString ());
		}

		public static void LogError (object message)
		{
			Host.Print ("Error: " + message);
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		/// <summary>Set by Resources.UnloadAsset.</summary>
		public bool unloaded { get; internal set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object> ();

		/// <summary>path.png, path.wav, path.xml or path.txt in the Resources folder beside the build; null when missing.</summary>
		public static Object Load (string path)
		{
			if (loaded.TryGetValue (path, out Object asset)) return asset;
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName (path);
			if (File.Exists (file + ".png")) {
				byte[] png = File.ReadAllBytes (file + ".png");
				asset = new Texture2D (BigEndian (png, 16), BigEndian (png, 20)) { name = path };
			} else if (File.Exists (file + ".wav")) {
				asset = ReadWav (File.ReadAllBytes (file + ".wav"), name);
			} else if (File.Exists (file + ".xml")) {
				asset = new TextAsset { name = name, text = File.ReadAllText (file + ".xml") };
			} else if (File.Exists (file + ".txt")) {
				asset = new TextAsset { name = name, text = File.ReadAllText (file + ".txt") };
			} else {
				return null;
			}
			loaded [path] = asset;
			return asset;
		}

		public static void UnloadAsset (Object asset)
		{
			Texture texture = asset as Texture;
			if (texture != null) texture.unloaded = true;
			foreach (KeyValuePair<string, Object> entry in new List<KeyValuePair<string, Object>> (loaded))
				if (entry.Value == asset) loaded.Remove (entry.Key);
		}

		private static int BigEndian (byte[] data, int at)
		{
			return data [at] << 24 | data [at + 1] << 16 | data [at + 2] << 8 | data [at + 3];
		}

		/// <summary>The length comes from the data chunk's sample count and the format's sample rate.</summary>
		private static AudioClip ReadWav (byte[] wav, string name)
		{
			int channels = 1, frequency = 1, blockAlign = 1, dataSize = 0;
			for (int at = 12; at + 8 <= wav.Length; at += 8 + BitConverter.ToInt32 (wav, at + 4)) {
				string chunk = System.Text.Encoding.ASCII.GetString (wav, at, 4);
				if (chunk == "fmt ") {
					channels = BitConverter.ToInt16 (wav, at + 10);
					frequency = BitConverter.ToInt32 (wav, at + 12);
					blockAlign = BitConverter.ToInt16 (wav, at + 20);
				}
				if (chunk == "data") dataSize = BitConverter.ToInt32 (wav, at + 4);
			}
			return AudioClip.Create (name, dataSize / Math.Max (blockAlign, 1), channels, Math.Max (frequency, 1), false);
		}
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();
		private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		public Material (string name)
		{
			this.name = name;
		}

		public Texture GetTexture (string propertyName)
		{
			return textures.TryGetValue (propertyName, out Texture texture) ? texture : null;
		}

		public void SetTexture (string propertyName, Texture texture)
		{
			textures [propertyName] = texture;
		}

		public Vector2 GetTextureOffset (string propertyName)
		{
			return offsets.TryGetValue (propertyName, out Vector2 offset) ? offset : new Vector2 ();
		}

		public void SetTextureOffset (string propertyName, Vector2 offset)
		{
			offsets [propertyName] = offset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public Material sharedMaterial;

		public Material material {
			// Returns the shared material itself, unlike Unity, which gives the renderer its own
			// copy on first read.
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float orthographicSize = 5;

		/// <summary>The first camera in the scene.</summary>
		public static Camera mainCamera {
			get {
				foreach (GameObject obj in Host.objects) {
					Camera camera = obj.GetComponent<Camera> ();
					if (camera != null) return camera;
				}
				return null;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	/// <summary>Plays a clip for its delay and length in game time; nothing is heard.</summary>
	public class AudioSource : Behaviour
	{
		private AudioClip _clip;
		private float startAt;
		private float pausedAt;
		private bool started;
		private bool paused;

		public float volume = 1;
		public float pitch = 1;
		public float minDistance = 1;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		public AudioClip clip {
			get { return _clip; }
			set { _clip = value; started = paused = false; }
		}

		private float length { get { return _clip == null ? 0 : _clip.length; } }

		public bool isPlaying {
			get { return started && Time.time < startAt + length; }
		}

		public float time {
			get {
				if (paused) return pausedAt;
				return isPlaying ? Math.Max (0, Time.time - startAt) : 0;
			}
		}

		public void Play ()
		{
			Play (0);
		}

		/// <summary>The delay is in samples at 44100 Hz; after a pause the clip resumes from its time.</summary>
		public void Play (ulong delay)
		{
			if (_clip == null) return;
			startAt = paused ? Time.time - pausedAt : Time.time + delay / 44100f;
			started = true;
			paused = false;
		}

		public void Pause ()
		{
			if (!isPlaying) return;
			pausedAt = time;
			paused = true;
			started = false;
		}

		public void Stop ()
		{
			started = paused = false;
		}
	}
}
