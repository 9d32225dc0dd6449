using UnityEngine;

public abstract class PrilalioGUI
{
	protected string _type;

	/// <summary>
	/// Panel image default path.
	/// </summary>
	protected string _imgDefaultPath;
	
	/// <summary>
	/// Panel image default.
	/// </summary>
	protected Texture2D _imgDefault;

	/// <summary>
	/// Screen density.
	/// </summary>
	protected float _screenDensity;
	
	/// <summary>
	/// For button GUIelement special needs.
	/// </summary>
	protected float _screenDensityWidth;
	
	/// <summary>
	/// Screen position.
	/// </summary>
	protected Vector2 _densityPos;
	
	/// <summary>
	/// Alignment.
	/// </summary>
	protected ALIGNMENT _align;
	
	/// <summary>
	/// Fit.
	/// </summary>
	protected FIT _fit;

	/// <summary>
	/// Fade in speed.
	/// </summary>
	protected float _fadeINspeed;
	
	/// <summary>
	/// Fade out speed.
	/// </summary>
	protected float _fadeOUTspeed;
	
	/// <summary>
	/// Toggles the fade between IN ond OUT.
	/// </summary>
	private bool _toggleFade;
	
	/// <summary>
	/// State of the drawn GUI wnndow
	/// </summary>
	protected DRAW_STATE _drawState = DRAW_STATE.INVISIBLE;

	/// <summary>
	/// Color of the window.
	/// </summary>
	protected Color _color = new Color (1, 1, 1, 0);
	
	/// <summary>
	/// Calculated window position x pos.
	/// </summary>
	protected int _X_Screen_pos = 1;
	
	/// <summary>
	/// Calculated window position y pos.
	/// </summary>
	protected int _Y_Screen_pos = 1;
	
	/// <summary>
	/// Calculated window width.
	/// </summary>
	protected int _pixelsScreenGUIelementWidth = 1;
	
	/// <summary>
	/// Calculated window height.
	/// </summary>
	protected int _pixelsScreenGUIelementHeight = 1;
	
	/// <summary>
	/// The last screen width.
	/// </summary>
	private int _lastScreenWidth = 1;
	/// <summary>
	/// The last screen height.
	/// </summary>
	private int _lastScreenHeight = 1;
	
	/// <summary>
	/// Normal color is inmutable.
	/// </summary>
	protected Color normalColor = new Color (1, 1, 1, 1);
	
	/// <summary>
	/// Invisible color is inmutable.
	/// </summary>
	protected Color translucentColor = new Color (1, 1, 1, 0);
	
	/// <summary>
	/// Fades in.
	/// </summary>
	/// <param name='fadeSpeed'>
	/// Fade speed.
	/// </param>
	private void fadeIN (float fadeSpeed)
	{
		// Alpha may overshoot 1 by one frame's step, which still reads as VISIBLE.
		if (_color.a >= 1.0f) {
			return;
		}

		// Speed 1 takes two seconds from 0 to 1, since 0.5 × speed alpha is added per second.
		_color.a += 0.5f * Time.deltaTime * fadeSpeed;
	}
	
	
	/// <summary>
	/// Fades out.
	/// </summary>
	/// <param name='fadeSpeed'>
	/// Fade speed.
	/// </param>
	private void fadeOUT (float fadeSpeed)
	{
		if (_color.a <= 0.0f) {
			return;
		}

		// Alpha can go slightly below 0 here; checkIfGUIelementIsVisible still treats that as
		// INVISIBLE.
		_color.a -= 0.5f * Time.deltaTime * fadeSpeed;
	}
	
	
	/// <summary>
	/// Fades back and forth IN & OUT
	/// </summary>
	/// <param name='fadeSpeed'>
	/// Fade speed.
	/// </param>
	private void fadeINOUT (float fadeINspeed, float fadeOUTspeed)
	{
		// _toggleFade flips at each end, so the element pulses in and out; a zero speed jumps
		// straight to that end.
		if (!_toggleFade) {
			if (fadeINspeed == 0) {
				_color.a = 1;
			} else {
				_color.a += 0.5f * Time.deltaTime * fadeINspeed;
			}
			
			if (_color.a >= 1.0f) {
				_toggleFade = true;
			}
		} else {
			if (fadeOUTspeed == 0) {
				_color.a = 0;
			} else {
				_color.a -= 0.5f * Time.deltaTime * fadeOUTspeed;
			}
			
			if (_color.a <= 0.0f) {
				_toggleFade = false;
			}
		}
	}

	/// <summary>
	/// Sets the alpha for GUI element.
	/// </summary>
	/// <param name='alphaValue'>
	/// Alpha value.
	/// </param>
	private void setAlphaForGUIelement (float alphaValue)
	{
		if (_color.a == alphaValue) {
			return;
		}
		
		_color.a = alphaValue;
	}
	
	/// <summary>
	/// Checks the screen resolution is changed.
	/// </summary>
	/// <returns>
	/// <c>True</c> if the screen resolution has been changed, <c>False</c> if not.
	/// </returns>
	private bool screenSizeHasChanged ()
	{
		// Check if the screen resolution has been changed
		if (_lastScreenWidth != Screen.width || _lastScreenHeight != Screen.height) {
			// The cache begins at 1×1, so the first draw always computes the layout. Layout is
			// recomputed only on resolution change; changing density, position or texture later
			// does not resize until then.
			_lastScreenWidth = Screen.width;
			_lastScreenHeight = Screen.height;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Calculates the size of the GUI element.
	/// </summary>
	private void calculateGUIelementScreenSize ()
	{
		// Use the image default texture, if null calculate new size
		if (_imgDefault != null) {
			if (_fit == FIT.Height) {
				_pixelsScreenGUIelementHeight = (int)Mathf.Round (Screen.height * _screenDensity);
				// Width follows the texture's aspect ratio; a 200×100 texture with height 72 gives
				// width 144.
				_pixelsScreenGUIelementWidth = (int)Mathf.Round (_pixelsScreenGUIelementHeight * ((float)_imgDefault.width / (float)_imgDefault.height));

			} else {
				_pixelsScreenGUIelementWidth = (int)Mathf.Round (Screen.width * _screenDensity);
				_pixelsScreenGUIelementHeight = (int)Mathf.Round (_pixelsScreenGUIelementWidth * ((float)_imgDefault.height / (float)_imgDefault.width));
				
			}
		} else {
			// With no texture, and for sliders whose base texture is never loaded, the size comes
			// from both densities, not from an aspect ratio.
			_pixelsScreenGUIelementHeight = (int)Mathf.Round (Screen.height * _screenDensity);
			_pixelsScreenGUIelementWidth = (int)Mathf.Round (Screen.width * _screenDensityWidth);
		}
	}
	
	/// <summary>
	/// Calculates the position of the GUI element.
	/// </summary>
	private void calculateGUIelementScreenPosition ()
	{
		
		// Transform the position to pixels
		int pos_X = (int)Mathf.Round (_densityPos.x * Screen.width);
		// The position is a screen fraction measured from the top left, as in IMGUI coordinates:
		// (0.5, 0.5) is the centre.
		int pos_Y = (int)Mathf.Round (_densityPos.y * Screen.height);
		
		// Calculate screen element aligment
		if (_align == ALIGNMENT.CENTER) {
			// Position is an anchor point; alignment picks which point of the rect sits on it.
			_X_Screen_pos = pos_X - (int)Mathf.Round (_pixelsScreenGUIelementWidth / 2f);
			_Y_Screen_pos = pos_Y - (int)Mathf.Round (_pixelsScreenGUIelementHeight / 2f);
			
		} else if (_align == ALIGNMENT.BOTTOM_CENTER) {
			_X_Screen_pos = pos_X - (int)Mathf.Round (_pixelsScreenGUIelementWidth / 2f);
			_Y_Screen_pos = pos_Y - (int)Mathf.Round (_pixelsScreenGUIelementHeight);
			
		} else if (_align == ALIGNMENT.BOTTOM_LEFT) {
			_X_Screen_pos = pos_X;
			_Y_Screen_pos = pos_Y - (int)Mathf.Round (_pixelsScreenGUIelementHeight);
			
		} else if (_align == ALIGNMENT.BOTTOM_RIGHT) {
			_X_Screen_pos = pos_X - (int)Mathf.Round (_pixelsScreenGUIelementWidth);
			_Y_Screen_pos = pos_Y - (int)Mathf.Round (_pixelsScreenGUIelementHeight);

		} else if (_align == ALIGNMENT.LEFT) {
			_X_Screen_pos = pos_X;
			_Y_Screen_pos = pos_Y - (int)Mathf.Round (_pixelsScreenGUIelementHeight / 2f);
			
		} else if (_align == ALIGNMENT.RIGHT) {
			_X_Screen_pos = pos_X - (int)Mathf.Round (_pixelsScreenGUIelementWidth);
			_Y_Screen_pos = pos_Y - (int)Mathf.Round (_pixelsScreenGUIelementHeight / 2f);

		} else if (_align == ALIGNMENT.TOP_CENTER) {
			_X_Screen_pos = pos_X - (int)Mathf.Round (_pixelsScreenGUIelementWidth / 2f);
			_Y_Screen_pos = pos_Y;

		} else if (_align == ALIGNMENT.TOP_LEFT) {
			_X_Screen_pos = pos_X;
			_Y_Screen_pos = pos_Y;

		} else if (_align == ALIGNMENT.TOP_RIGHT) {
			_X_Screen_pos = pos_X - (int)Mathf.Round (_pixelsScreenGUIelementWidth);
			_Y_Screen_pos = pos_Y;
		}
	}
	
	/// <summary>
	/// Sets the GUI element position and size.
	/// </summary>
	private void setGUIelementPositionAndSize ()
	{
		// Check if screen resolution has been changed
		if (screenSizeHasChanged ()) {
			// Recalculate element screen position and size
			calculateGUIelementScreenSize ();
			// Size must be computed before position, because alignment offsets use the new width
			// and height.
			calculateGUIelementScreenPosition ();
		}
	}
	
	/// <summary>
	/// Draws the GUI fade effect.
	/// </summary>
	/// <param name='fadeType'>
	/// Fade type.
	/// </param>
	private void drawGUIfadeEffect (FADE fadeType)
	{
		// Draw panel fade effect
		if (fadeType == FADE.IN) {
			fadeIN (_fadeINspeed);
		} else if (fadeType == FADE.OUT) {
			fadeOUT (_fadeOUTspeed);
		} else if (fadeType == FADE.NONE_IN) {
			setAlphaForGUIelement (1);
		} else if (fadeType == FADE.NONE_OUT) {
			setAlphaForGUIelement (0);
		} else if (fadeType == FADE.FLASH) {
			fadeINOUT (_fadeINspeed, _fadeOUTspeed);
		}
	}
	
	/// <summary>
	/// Checks if GUI element is visible.
	/// </summary>
	private void checkIfGUIelementIsVisible ()
	{
		// Check if the element is drawn
		DRAW_STATE tmpDrawState;
		
		// Only full opacity counts as VISIBLE; anything between 0 and 1 is FADING.
		if (_color.a >= 1.0f) {
			tmpDrawState = DRAW_STATE.VISIBLE;
		} else if (_color.a <= 0f) {
			tmpDrawState = DRAW_STATE.INVISIBLE;
		} else {
			tmpDrawState = DRAW_STATE.FADING;
		}
		
		_drawState = tmpDrawState;
	}
	
	
	
	public string getType ()
	{
		return _type;
	}
	
	/// <summary>
	/// Gets the default texture.
	/// </summary>
	/// <returns>
	/// The default texture.
	/// </returns>
	public virtual Texture2D getDefaultTexture ()
	{
		return _imgDefault;
	}
	
	/// <summary>
	/// Loads the textures from resources.
	/// </summary>
	public virtual void loadTexturesFromResources ()
	{
		// Only a non-null path is loaded; if Resources.Load finds nothing, the texture stays null
		// and the element is retried on the next preload.
		if (_imgDefaultPath != null && (getType () != "dbutton")) {
			_imgDefault = (Texture2D)Resources.Load (_imgDefaultPath);
		}
	}
	
	/// <summary>
	/// Releases the textures.
	/// </summary>
	public virtual void releaseTextures ()
	{
		if (_imgDefault != null) {
			// Resources.UnloadAsset frees the texture memory; the element reloads through
			// loadTexturesFromResources.
			Resources.UnloadAsset (_imgDefault);
			_imgDefault = null;
		}
	}
	
	public string getDefaultTexturePath ()
	{
		return _imgDefaultPath;
	}

	/// <summary>
	/// Change the texture of the object.
	/// </summary>
	/// <param name='textpath'>
	/// The path of the new texture.
	/// </param>
	public void setDefaultTexture (string text_path)
	{
		// Loads immediately, even if the element belongs to an inactive state, but layout does not
		// refresh until the resolution changes.
		_imgDefault = (Texture2D)Resources.Load (text_path);
		_imgDefaultPath = text_path;
	}
	
	/// <summary>
	/// Gets the state of the fade.
	/// </summary>
	/// <returns>
	/// Boolean file describing the state.
	/// </returns>
	public DRAW_STATE getFadeState ()
	{
		return _drawState;
	}

	/// <summary>
	/// Gets the alpha speed.
	/// </summary>
	/// <returns>
	/// The alpha speed.
	/// </returns>
	/// <param name='fadeType'>
	/// Fade type.
	/// </param>
	public float getAlphaSpeed (FADE fadeType)
	{
		if (fadeType == FADE.IN) {
			return _fadeINspeed;
		} else if (fadeType == FADE.OUT) {
			return _fadeOUTspeed;
		}
		// FLASH and the NONE modes report zero.
		return 0;
	}

	/// <summary>
	/// Gets the state of the visibility.
	/// </summary>
	/// <returns>
	/// The visibility state.
	/// </returns>
	public DRAW_STATE getVisibilityState ()
	{
		return _drawState;
	}
	
	/// <summary>
	/// Draw simple panel.
	/// </summary>
	/// <param name='fadeType'>
	/// Fade type.
	/// </param>
	public virtual void draw (FADE fadeType)
	{
		// Check if screen resolution has been changed
		setGUIelementPositionAndSize ();
		// Order matters: the layout first, then the alpha step, then the state derived from the
		// new alpha.
		drawGUIfadeEffect (fadeType);
		checkIfGUIelementIsVisible ();
	}
}
