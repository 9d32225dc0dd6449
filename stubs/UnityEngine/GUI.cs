// A plain stand-in for the Unity engine: immediate-mode GUI calls are recorded for the host, and a
// click the host gave this frame is answered by the buttons and sliders whose rect holds it.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState ();
		public GUIStyleState active = new GUIStyleState ();
		public float fixedWidth;
		public float fixedHeight;
	}

	public static class GUI
	{
		public static Color color = new Color (1, 1, 1, 1);
		public static int depth;

		private static void Record (string kind, Rect rect, string label)
		{
			Host.GuiCalls.Add (new GUICall { kind = kind, rect = rect, label = label, alpha = color.a });
		}

		private static bool Clicked (Rect rect)
		{
			return Host.click.HasValue && rect.Contains (Host.click.Value);
		}

		public static bool Button (Rect position, string text)
		{
			Record ("button", position, text);
			return Clicked (position);
		}

		public static bool Button (Rect position, string text, GUIStyle style)
		{
			Texture2D background = style.normal.background;
			Record ("button", position, background != null ? background.name : text);
			return Clicked (position);
		}

		public static void Box (Rect position, Texture image)
		{
			Record ("box", position, image != null ? image.name : string.Empty);
		}

		public static void DrawTexture (Rect position, Texture image)
		{
			Record ("texture", position, image != null ? image.name : string.Empty);
		}

		public static void DrawTexture (Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			DrawTexture (position, image);
		}

		/// <summary>A click inside the rect sets the value from its x; otherwise the given value comes back.</summary>
		public static float HorizontalSlider (Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
		{
			if (Clicked (position))
				value = leftValue + (Host.click.Value.x - position.x) / position.width * (rightValue - leftValue);
			Record ("slider", position, value.ToString ("0.00", System.Globalization.CultureInfo.InvariantCulture));
			return value;
		}
	}
}
