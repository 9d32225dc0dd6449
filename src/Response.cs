using UnityEngine;
using System;
using System.Collections;

public class Response : MonoBehaviour {

	private ArrayList _a_Phrase;
	public Phrase[] a_Phrases
	{
		get
		{
			// Convertimos la lista de frases a un array de frases
			return Array.ConvertAll(_a_Phrase.ToArray(),
				delegate(object item) { return (Phrase) item; });
		}
		set
		{
			// The setter appends to the list rather than replacing it.
			_a_Phrase.AddRange(value);
		}
	}
	public Phrase[] Phrases;
	public Character Owner;

	// Define el nombre de este pack de frases
	public string name;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	// Construye el pack de frases
	public void defineResponse(Character Owner, string name, Phrase[] Phrases)
	{
		// A fresh list per define keeps a reload from doubling the phrases.
		this._a_Phrase = new ArrayList();
		this.Owner = Owner;//Agregamos el dueño del script
		this.name = name;
		this.Phrases = Phrases;
		this.a_Phrases = Phrases;
	}

	// Play Response
	public bool play()
	{
		// limpiar el repeater de la doll
		Owner.emptyRepeater();
		// Actualizamos el volumen
		this.Owner.audio.volume = GameObject.Find("GameLogic").GetComponent<GameLogic>().getVolume(false);
		foreach(Phrase res_phrase in this._a_Phrase)
		{
			Owner.enqueuePhrase(res_phrase);
		}
		return true;
	}

}
