using UnityEngine;
using System.Collections;

/// <summary>
/// Image button with default and pressed textures; only the paths are kept so textures can be freed
/// and loaded again.
/// </summary>
public class Button : PrilalioGUI{

	public delegate void buttonDelegate();
	private Texture2D _imgActive;
	private string _imgActivePath;
	GUIStyle _guiStyle = new GUIStyle ();
	
	public static ArrayList Bttn_list = new ArrayList();
	bool btn_pressed;
	private buttonDelegate myFunction;

		
	//Constructor maximo
	public Button(string img_def_path, string img_active_path, float screenDensity, Vector2 pos, ALIGNMENT align, FIT fit, float fadeIN, float fadeOUT, buttonDelegate function):base()
	{
		_type = "button";
		_imgDefault = null;
		_imgActive = null;
		//Recordamos las rutas de las texturas por si hacemos un descarga de memoria
		_imgDefaultPath = img_def_path;
		_imgActivePath = img_active_path;
		
		//Ajustamos la escala
		_screenDensity = screenDensity / 100;
		
		//Ajustamos la posición en densidades
		_densityPos = pos;
		
		//Definimos la alineación en la pantalla
		_align = align;
		
		//Definimos como ajustar a la resolución
		_fit = fit;
		
		//definimos el fade de entrada
		_fadeINspeed = fadeIN;
		//Definimos el fade de salida
		_fadeOUTspeed = fadeOUT;

		// Both textures are null here, so the style stays empty until textures are loaded or set.
		if(_imgDefault != null)	_guiStyle.normal.background = _imgDefault;
		if(_imgActive != null) _guiStyle.active.background = _imgActive;
		//Decimos que aun no se ha dibujado el boton
		_drawState = DRAW_STATE.INVISIBLE;
		// Every button is added to the static list on creation and no code here takes it out.
		Bttn_list.Add(this);
		myFunction = function;
	}
	
	//Constructor mínimo (hace relleno de texturas vacías)
	public Button():base()
	{
		_type = null;
		_imgDefault = null;
		_imgActive = null;

		_imgDefaultPath = null;
		_imgActivePath = null;
		
		_screenDensity = 1;
		
		_densityPos = new Vector2(1,1);
		
		_align = ALIGNMENT.CENTER;
		
		_fit = FIT.Height;
		
		_drawState = DRAW_STATE.INVISIBLE;
		Bttn_list.Add(this);
	}

	public void setNewButtonTextures(string texture_def_path, string texture_active_path)
	{
		_imgDefault = (Texture2D) Resources.Load(texture_def_path);
		_imgActive = (Texture2D) Resources.Load(texture_active_path);

		_guiStyle.normal.background = _imgDefault;
		_guiStyle.active.background = _imgActive;

		_imgDefaultPath = texture_def_path;
		_imgActivePath = texture_active_path;
	}

	public override void loadTexturesFromResources()
	{
		base.loadTexturesFromResources();
		
		//Cargamos el resto de texturas del boton
		if(_imgActivePath != null) _imgActive = (Texture2D) Resources.Load(_imgActivePath);
		
		if(_imgDefault != null)	_guiStyle.normal.background = _imgDefault;
		if(_imgActive != null) _guiStyle.active.background = _imgActive;
	}

	public override void releaseTextures ()
	{
		base.releaseTextures ();
		
		//Liberamos el resto de texturas del botón
		if(_imgActive != null)
		{
			Resources.UnloadAsset(_imgActive);
			_imgActive = null;
		}
	}

	public override void draw (FADE fadeType)
	{
		base.draw (fadeType);
		//Preparamos el color de los botones
		GUI.color = _color;
		
		//comprobamos si se a dadoa l boton.
		if (GUI.Button(new Rect (_X_Screen_pos,_Y_Screen_pos,_pixelsScreenGUIelementWidth, _pixelsScreenGUIelementHeight), string.Empty, _guiStyle)){
			//Controlamos que sea un boton pulsado
			if(!btn_pressed && _drawState == DRAW_STATE.VISIBLE)
			{
				if(myFunction != null) myFunction(); //Llamamos a una funcion
				btn_pressed = true;
			}
			GUI.color = normalColor; //restauramos color a blanco
		}
		else
		{
			// Any frame without a click rearms the button.
			btn_pressed = false;
			GUI.color = normalColor; //restauramos color a blanco
		}
	}
}
