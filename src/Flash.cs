using UnityEngine;
using System.Collections;
/// <summary>
/// 	Class for creating UI Flash image.
/// </summary>
public class Flash : PrilalioGUI
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Flash"/> class.
	/// </summary>
	public Flash ()
	{
		// Classs constructor.
		
		_type = null;
		_imgDefault = null;
		_imgDefaultPath = null;
		_screenDensity = 1.0f;
		_densityPos = new Vector2 (1, 1);
		_align = ALIGNMENT.CENTER;
		_fit = FIT.Height;
		_drawState = DRAW_STATE.INVISIBLE;
		_numberOfShots = 0;
		
		// Put this object in the Flash array so the static
		// DrawPanel class can make all the buttons work.
		Flash_list.Add (this);
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Flash"/> class.
	/// </summary>
	/// <param name='img_def_path'>
	/// Image def path.
	/// </param>
	/// <param name='screenDensity'>
	/// Screen density.
	/// </param>
	/// <param name='pos'>
	/// Position.
	/// </param>
	/// <param name='align'>
	/// Alignment.
	/// </param>
	/// <param name='fit'>
	/// Fit.
	/// </param>
	/// <param name='fadeIN'>
	/// Fade I.
	/// </param>
	/// <param name='fadeOUT'>
	/// Fade O.
	/// </param>
	public Flash (string img_def_path, float screenDensity, Vector2 pos, 
					ALIGNMENT align, FIT fit, float fadeIN, float fadeOUT, int numberShots)
	{
		// Class constructor with parameters.
		
		_type = "flash";
		_imgDefault = null;
		_imgDefaultPath = img_def_path;
		// A density of 25 means the image spans 25% of the screen along the fit axis.
		_screenDensity = screenDensity / 100.0f;
		_densityPos = pos;
		_align = align;
		_fit = fit;
		_fadeINspeed = fadeIN;
		_fadeOUTspeed = fadeOUT;
		_drawState = DRAW_STATE.INVISIBLE;
		// Zero shots means the flash never draws; a negative count keeps decrementing and never
		// reaches zero, so it flashes indefinitely.
		_numberOfShots = numberShots;
		
		// Put this object in the Flash array so the static
		// DrawPanel class can make all the buttons work.
		Flash_list.Add (this);
	}

	/// <summary>
	/// Flash list variable
	/// </summary>
	public static ArrayList Flash_list = new ArrayList ();
	
	private bool flag_active;
	
	/// <summary>
	/// One shot is consumed on the VISIBLE to INVISIBLE edge, so a full fade in and out counts
	/// once. The state read here is from the previous draw call.
	/// </summary>
	private int countShots ()
	{
		if (_drawState == DRAW_STATE.VISIBLE) {
			flag_active = true;
		}
		if (flag_active) {
			if (_drawState == DRAW_STATE.INVISIBLE) {
				_numberOfShots--;
				flag_active = false;
			}
		}
		
		return _numberOfShots;
	}
	
	/// <summary>
	/// Call this to replay the flash, since the count is never restored automatically.
	/// </summary>
	public void resetShots (int newNumberOfShots)
	{
		_numberOfShots = newNumberOfShots;
	}
	
	/// <summary>
	/// Draws the flash.
	/// </summary>
	/// <param name='fadeType'>
	/// Fade type.
	/// </param>
	public override void draw (FADE fadeType)
	{
		// Draw Flash.
		if (countShots () == 0) {
			// Returning before base.draw freezes alpha and draw state at their last values.
			return;
		}
		// Draw GUI element.
		base.draw (fadeType);
		
		GUI.color = _color;
		// _imgDefault should be loaded first; unlike Panel, this call has no null check.
		GUI.DrawTexture (new Rect (_X_Screen_pos, _Y_Screen_pos, _pixelsScreenGUIelementWidth, _pixelsScreenGUIelementHeight), _imgDefault, ScaleMode.ScaleToFit, true, 0f);
		GUI.color = normalColor;
	}

	/// <summary>
	/// Number of shots.
	/// </summary>
	private int _numberOfShots;
}
