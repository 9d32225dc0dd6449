using UnityEngine;
using System.Collections;

/// <summary>
/// 	Class for creating UI slider bar with slider thumb.
/// </summary>
public class Slider : PrilalioGUI
{
	/// <summary>
	/// Initializes a new instance of the <see cref="Slider"/> class.
	/// </summary>
	public Slider ()
	{
		// Classs constructor.
		
		_type = null;
		_imgDefault = null;
		_imgBar = null;
		_imgThumb = null;
		_imgDefaultPath = null;
		_imgBarPath = null;
		_imgThumbPath = null;
		_screenDensity = 1.0f;
		_densityPos = new Vector2 (1, 1);
		_align = ALIGNMENT.CENTER;
		_fit = FIT.Height;
		_drawState = DRAW_STATE.INVISIBLE;
		
		// Put this object in the Slider array so the static
		// DrawSlider class can make all the buttons work.
		Sliders_list.Add (this);
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Slider"/> class.
	/// </summary>
	/// <param name='img_bar_path'>
	/// Image bar path.
	/// </param>
	/// <param name='img_thumb_path'>
	/// Image thumb path.
	/// </param>
	/// <param name='barDensity'>
	/// Bar density.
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
	public Slider (string img_bar_path, string img_thumb_path, float barDensity, Vector2 pos, 
					ALIGNMENT align, FIT fit, float fadeIN, float fadeOUT)
	{
		// Class constructor with parameters.
		
		_type = "slider";
		_imgDefault = null;
		_imgBar = null;
		_imgThumb = null;
		
		// Set image paths
		_imgDefaultPath = img_bar_path;
		// The bar path is also the default path, so base loading fetches the bar texture a second
		// time into _imgDefault.
		_imgBarPath = img_bar_path;
		_imgThumbPath = img_thumb_path;
		
		_screenDensity = barDensity / 100.0f;
		_densityPos = pos;
		_align = align;
		_fit = fit;
		_fadeINspeed = fadeIN;
		_fadeOUTspeed = fadeOUT;
		
		// Textures are still null at construction; styles get their backgrounds in
		// loadTexturesFromResources.
		if (_imgBar != null) {
			_barStyle.normal.background = _imgBar;
		}
		
		if (_imgThumb != null) {
			_thumbStyle.normal.background = _imgThumb;
		}
		_drawState = DRAW_STATE.INVISIBLE;
		
		// Initialize value
		_slideValue = 0.0f;
		
		// Put this object in the Slider array so the static
		// DrawSlider class can make all the buttons work.
		Sliders_list.Add (this);
	}

	/// <summary>
	/// Sliders list variable
	/// </summary>
	public static ArrayList Sliders_list = new ArrayList ();

	/// <summary>
	/// Slider bar.
	/// </summary>
	private Texture2D _imgBar;
	
	/// <summary>
	/// Slider thumb.
	/// </summary>
	private Texture2D _imgThumb;
	
	/// <summary>
	/// Slider bar path.
	/// </summary>
	private string _imgBarPath;
	
	/// <summary>
	/// Slider thumb path.
	/// </summary>
	private string _imgThumbPath;

	/// <summary>
	/// Slider value.
	/// </summary>
	private float _slideValue;

	/// <summary>
	/// Bar style.
	/// </summary>
	private GUIStyle _barStyle = new GUIStyle ();
	
	/// <summary>
	/// Thumb style.
	/// </summary>
	private GUIStyle _thumbStyle = new GUIStyle ();
	
	/// <summary>
	/// Gets the slider value.
	/// </summary>
	/// <returns>
	/// The slider value.
	/// </returns>
	public float getSliderValue ()
	{
		return _slideValue;
	}

	/// <summary>
	/// Sets the slider value.
	/// </summary>
	/// <param name='value'>
	/// Value.
	/// </param>
	public void setSliderValue (float value)
	{
		_slideValue = value;
	}
	
	/// <summary>
	/// Loads the textures from. resources.
	/// </summary>
	public override void loadTexturesFromResources ()
	{
		base.loadTexturesFromResources ();
		if (_imgBarPath != null) {
			_imgBar = (Texture2D)Resources.Load (_imgBarPath);
		}
		if (_imgThumbPath != null) {
			_imgThumb = (Texture2D)Resources.Load (_imgThumbPath);
		}
		
		if (_imgBar != null) {
			_barStyle.normal.background = _imgBar;
		}
		
		if (_imgThumb != null) {
			_thumbStyle.normal.background = _imgThumb;
		}
	}

	/// <summary>
	/// Releases the textures.
	/// </summary>
	public override void releaseTextures ()
	{
		base.releaseTextures ();
		
		if (_imgBar != null) {
			Resources.UnloadAsset (_imgBar);
			_imgBar = null;
		}
		if (_imgThumb != null) {
			Resources.UnloadAsset (_imgThumb);	
			_imgThumb = null;
		}
	}
	
	/// <summary>
	/// Gets the default texture
	/// </summary>
	/// <returns>
	/// The default texture.
	/// </returns>
	public override Texture2D getDefaultTexture ()
	{
		// The bar texture decides whether GUIbasics loads or releases this slider.
		return _imgBar;
	}
	
	/// <summary>
	/// Resizes the slider thumb.
	/// </summary>
	private void reSizeThumb ()
	{
		// The thumb is a square sized to the bar height.
		_thumbStyle.fixedHeight = _pixelsScreenGUIelementHeight;
		_thumbStyle.fixedWidth = _pixelsScreenGUIelementHeight;
	}
	
	/// <summary>
	/// Draws the slider
	/// </summary>
	/// <param name='fadeType'>
	/// Fade type.
	/// </param>
	public override void draw (FADE fadeType)
	{
		// Draw GUI element.
		base.draw (fadeType);
		
		// Update slider thumb size
		reSizeThumb ();
		
		GUI.color = _color;
		// The value is clamped by IMGUI to the range 0 to 1 and updated on drag.
		_slideValue = GUI.HorizontalSlider (new Rect (_X_Screen_pos, _Y_Screen_pos, _pixelsScreenGUIelementWidth, _pixelsScreenGUIelementHeight), _slideValue, 0.0f, 1.0f, _barStyle, _thumbStyle);
		GUI.color = normalColor;
	}
}
