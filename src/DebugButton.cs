using UnityEngine;
using System.Collections;
/// <summary>
/// 	Class for creating UI Debug buttons with delegate functions.
/// </summary>
public class DebugButton : PrilalioGUI
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DebugButton"/> class.
	/// </summary>
	public DebugButton ()
	{
		// Classs constructor.
		
		_btnText = string.Empty;
		_imgDefault = null;
		_screenDensity = 1.0f;
		_screenDensityWidth = 1.0f;
		_densityPos = new Vector2 (1, 1);
		_align = ALIGNMENT.CENTER;
		_fit = FIT.Height;
		_drawState = DRAW_STATE.INVISIBLE;
		
		// Put this object in the DebugButton array so the static
		// DrawDebugButton class can make all the buttons work.
		DBttn_list.Add (this);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="DebugButton"/> class.
	/// </summary>
	/// <param name='btnText'>
	/// Button text.
	/// </param>
	/// <param name='screenDensityWidth'>
	/// Screen density width.
	/// </param>
	/// <param name='screenDensityHeight'>
	/// Screen density height.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='align'>
	/// Align.
	/// </param>
	/// <param name='function'>
	/// Functions.
	/// </param>
	public DebugButton (string btnText, float screenDensityWidth, float screenDensityHeight, Vector2 pos,
				        ALIGNMENT align, buttonDelegate function)
	{
		// Class constructor with parameters.
		
		_btnText = btnText;
		_imgDefault = null;
		// Inputs are percentages of the screen, so 10 becomes 0.1, giving a 72 pixel tall button
		// on a 720 pixel screen.
		_screenDensity = screenDensityHeight / 100.0f;
		// With no texture, the base class sizes the width from this value against Screen.width,
		// independently of the height.
		_screenDensityWidth = screenDensityWidth / 100.0f;
		_densityPos = pos;
		_align = align;
		_fit = FIT.Height;
		_fadeINspeed = 1.0f;
		_fadeOUTspeed = 1.0f;
		_drawState = DRAW_STATE.INVISIBLE;
		
		// Put this object in the DebugButton array so the static
		// DrawDebugButton class can make all the buttons work.
		DBttn_list.Add (this);
		
		myFunction = function;
	}

	/// <summary>
	/// Buttons list variable
	/// </summary>
	public static ArrayList DBttn_list = new ArrayList ();

	
	/// <summary>
	/// Buttons delegate variable.
	/// </summary>
	public delegate void buttonDelegate ();
	
	/// <summary>
	/// Draws the buttons.
	/// </summary>
	/// <param name='fadeType'>
	/// Fade type.
	/// </param>
	public override void draw (FADE fadeType)
	{
		// Draw Debug button.
		
		// Draw GUI element.
		base.draw (fadeType);
		
		GUI.color = _color;
		// GUI.Button returns true only on the frame the click is released, and the whole screen
		// rect is recomputed from cached position fields.
		if (GUI.Button (new Rect (_X_Screen_pos, _Y_Screen_pos, _pixelsScreenGUIelementWidth, _pixelsScreenGUIelementHeight), _btnText)) {
			
			// The btn_pressed latch keeps the callback from firing on consecutive true frames; it
			// resets on the first frame the button reports false.
			if (!btn_pressed) {
				// Clicks during a fade are ignored, so a button only acts once fully opaque.
				if (_drawState == DRAW_STATE.VISIBLE) {
					if (myFunction != null)
						myFunction ();
					btn_pressed = true;
				}
			}
			
			GUI.color = normalColor;
		
		} else {
			// Both branches restore normalColor so later IMGUI calls are not drawn with this
			// element's alpha.
			btn_pressed = false;
			GUI.color = normalColor;
		}
	}

	/// <summary>
	/// Image active path.
	/// </summary>
	private Texture2D _imgActive;
	
	/// <summary>
	/// Button text.
	/// </summary>
	private string _btnText;
	
	/// <summary>
	/// Determines whether button is presed.
	/// </summary>
	private bool btn_pressed;
	
	/// <summary>
	/// My function.
	/// </summary>
	private buttonDelegate myFunction;
}
