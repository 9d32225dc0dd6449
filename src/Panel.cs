using UnityEngine;
using System.Collections;
/// <summary>
/// 	Class for creating UI panel with backgorund image.
/// </summary>
public class Panel : PrilalioGUI
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Panel"/> class.
	/// </summary>
	public Panel ()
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
		
		// Put this object in the Panel array so the static
		// DrawePanel class can make all the buttons work.
		Panel_list.Add (this);
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Panel"/> class.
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
	public Panel (string img_def_path, float screenDensity, Vector2 pos, 
					ALIGNMENT align, FIT fit, float fadeIN, float fadeOUT)
	{
		// Class constructor with parameters.
		
		_type = "panel";
		_imgDefault = null;
		_imgDefaultPath = img_def_path;
		_screenDensity = screenDensity / 100.0f;
		_densityPos = pos;
		_align = align;
		_fit = fit;
		_fadeINspeed = fadeIN;
		_fadeOUTspeed = fadeOUT;
		_drawState = DRAW_STATE.INVISIBLE;
		
		// Put this object in the Panel array so the static
		// DrawePanel class can make all the buttons work.
		Panel_list.Add (this);
	}

	/// <summary>
	/// Panel list variable
	/// </summary>
	public static ArrayList Panel_list = new ArrayList ();
	
	/// <summary>
	/// Draws the panel.
	/// </summary>
	/// <param name='fadeType'>
	/// Fade type.
	/// </param>
	public override void draw (FADE fadeType)
	{
		// Draw Panel.
		
		// Draw GUI element.
		base.draw (fadeType);
		
		GUI.color = _color;
		
		if (_imgDefault)
			GUI.DrawTexture (new Rect (_X_Screen_pos, _Y_Screen_pos, _pixelsScreenGUIelementWidth, _pixelsScreenGUIelementHeight), _imgDefault, ScaleMode.ScaleToFit, true, 0f);
		
		GUI.color = normalColor;
	}
}
