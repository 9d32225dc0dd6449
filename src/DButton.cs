using UnityEngine;
using System.Collections;

/// <summary>
/// Text-only button fitted to screen width, with fixed fade speeds.
/// </summary>
public class DButton : PrilalioGUI{

	public delegate void buttonDelegate();
	string _btnText;
	
	public static ArrayList DBttn_list = new ArrayList();
	bool btn_pressed;
	private buttonDelegate myFunction;
	
	
	//Constructor maximo
	public DButton(string btnText, float screenDensityWidth, Vector2 pos, ALIGNMENT align, buttonDelegate function):base()
	{
		_type = "dbutton";
		_btnText = btnText;
		_imgDefault = null;
		
		//Ajustamos la escala
		_screenDensity = (screenDensityWidth / 100)*0.3f;
		_screenDensityWidth = screenDensityWidth / 100;
		
		
		//Ajustamos la posición en densidades
		_densityPos = pos;
		
		//Definimos la alineación en la pantalla
		_align = align;
		
		//Definimos como ajustar a la resolución
		_fit = FIT.Width;
		
		//definimos el fade de entrada
		_fadeINspeed = 3f;
		//Definimos el fade de salida
		_fadeOUTspeed = 5f;

		//Decimos que aun no se ha dibujado el boton
		_drawState = DRAW_STATE.INVISIBLE;
		DBttn_list.Add(this);
		myFunction = function;
	}
	
	//Constructor mínimo (hace relleno de texturas vacías)
	public DButton():base()
	{
		_type = null;
		_btnText = string.Empty;
		_imgDefault = null;
		
		_screenDensity = 1;
		_screenDensityWidth = 1;
		
		_densityPos = new Vector2(1,1);
		
		_align = ALIGNMENT.CENTER;
		
		_fit = FIT.Height;
		
		_drawState = DRAW_STATE.INVISIBLE;
		DBttn_list.Add(this);
	}


	public override void draw (FADE fadeType)
	{
		base.draw (fadeType);
		//Preparamos el color de los botones
		GUI.color = _color;
		
		//comprobamos si se ha dado a l boton.
		if (GUI.Button(new Rect (_X_Screen_pos,_Y_Screen_pos,_pixelsScreenGUIelementWidth, _pixelsScreenGUIelementHeight), _btnText)){
			//Controlamos que sea un boton pulsado
			if(!btn_pressed && _drawState == DRAW_STATE.VISIBLE)
			{
				if(myFunction != null) myFunction(); //Llamamos a una funcion
				btn_pressed = true;
			}
			GUI.color = normalColor; //restauramos color a negro
		}
		else
		{
			btn_pressed = false;
			GUI.color = normalColor; //restauramos color a negro
		}
	}
}
