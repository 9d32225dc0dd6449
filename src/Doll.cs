using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A character built from named responses, whose end actions can hand control back to the game
/// logic.
/// </summary>
public class Doll : Character {

	public bool return_Idle = false;
	public bool return_Intro = false;
	public bool return_Prize = false;

	// Diccionario de condiciones y sus correspondientes clips
	private IDictionary<string, Response> Dict_Response = new Dictionary<string, Response>();
	
	//These are the responses for this doll
	private Response[] Responses;
	
	public bool ready;

	public GameLogic gameLogic;

	public bool memory_managed = false;
	public DollManagement manager;
	
	public void createResponse(string key_response, string[] keys_phrases, float[] keys_delays)
	{
		// hacemos place para buscar si ya existe la carpeta
		GameObject folder = GameObject.Find("Characters/" + Name + "/Phrases");
		// si es nula la creamos
		if(folder == null){
			folder = new GameObject("Phrases");
			folder.transform.parent = this.transform;
		}
		
		// Verificamos si existe la carpeta de respuestas
		GameObject rFolder = GameObject.Find("Characters/" + Name + "/Responses");
		// Si es nula la creamos
		if(rFolder == null){
			rFolder = new GameObject("Responses");
			rFolder.transform.parent = this.transform;
		}

		// Primero eliminamos las frases del personaje
		foreach(Phrase phr in gameObject.GetComponentsInChildren<Phrase>())
		{
			foreach(string key in keys_phrases)
			{
				if(key.Equals (phr.key))
				{
					Debug.Log("Deleting " + phr.key);
					UnityEngine.Object.Destroy(phr.gameObject);
				}
			}
		}
		
		////////////////////////////////////////////////////
		// Construimos las frases asociadas a lar espuesta /
		////////////////////////////////////////////////////
		Phrase[] Phrases = new Phrase[keys_phrases.Length];
		for (int i = 0; i < Phrases.Length; i++) 
		{
			// Creamos el gameObject simple
			Phrases[i] = new GameObject(keys_phrases[i]).AddComponent("Phrase") as Phrase;
			// Definimos la frase y agregamos su retraso
			if(keys_delays != null)
			{
				Phrases[i].definePhrase(this, keys_phrases[i],
				                        null, this.gameLogic.getDollText(name, keys_phrases[i]), 
				                        keys_delays[i], 0);
			}
			else
			{
				Phrases[i].definePhrase(this, keys_phrases[i],
				                        null, this.gameLogic.getDollText(name, keys_phrases[i]), 
				                        0.0f, 0);
			}
		}

		// Agregamos cada una de las frases al folder respectivo
		foreach(Phrase phrase in Phrases) phrase.transform.parent = folder.transform;
	
	
		/////////////////////////////////////////////////
		//            Damos forma a los pasos          //
		/////////////////////////////////////////////////
		// verificamos que no existe el objeto
		if(GameObject.Find("Characters/"+Name+"/Responses/"+key_response) == null)
		{
			// Creamos el gameObject simple
			Response response = new GameObject(key_response).AddComponent("Response") as Response;
			response.defineResponse(this, key_response, Phrases);
			
			// Agregamos la respuesta al diccionario
			Dict_Response.Add(key_response, response);
		}
		else
		{
			// comprobamos el contenido del gameObject, si tiene pasos carga  los
			Response response = GameObject.Find("Characters/"+Name+"/Responses/"+key_response).GetComponent<Response>();
			// Recargamos la respuesta
			response.defineResponse(this, key_response, Phrases);
		}

		int index = 0;
		// The array is rebuilt from the dictionary on each call and all responses are parented to
		// the folder.
		Responses = new Response[this.Dict_Response.Count];
		foreach(Response response in this.Dict_Response.Values)
		{
			Responses[index++] = response;
			response.transform.parent = rFolder.transform;
		}
	}

	public void createResponse(string key_response, string[] keys_phrases)
	{
		this.createResponse(key_response, keys_phrases, null);
	}

	public override void show()
	{
		if(this.memory_managed) this.reload();
		base.show();
	}
	
	public override void hide()
	{
		if(this.memory_managed) this.free();
		base.hide();
	}

	public ICollection<Response> getResponses()
	{
		return this.Responses;
	}

	public Response getResponse(string key)
	{
		if(this.Dict_Response.ContainsKey(key))
		{
			return this.Dict_Response[key];
		}
		return null;
	}
	
	public void playAAAAAHHH()
	{
		this.audio.volume = GameObject.Find("GameLogic").GetComponent<GameLogic>().getVolume(false);
		// Range with integer bounds excludes the upper bound, so only suffix 1 or 2 is loaded.
		this.playAudio(Resources.Load("Sounds/aaaahhhh_"+UnityEngine.Random.Range(1, 3)) 
		               as AudioClip, 15);
	}

	// Para poder anular el uso de ingles y de frases Dolls
	public void play(string key)
	{
		if(this.Dict_Response.ContainsKey(key))
		{
			this.Dict_Response[key].play();
		}
	}

	public void createMonoResponses()
	{
		try
		{
			// Each key becomes a one-phrase response; one failing key is logged without stopping
			// the rest.
			foreach(string key in this.gameLogic.getDollPhrases(this.Name))
			{
				try
				{
					this.createResponse(key, new string[]{key});
				}
				catch(Exception Err)
				{
					Debug.LogError ("Error Doll.createMonoResponse() de la frase " + key +" de la muñeca " + this.Name + ": " + Err.Message);
				}
			}
		}
		catch(Exception Err)
		{
			Debug.LogError ("Error en 'gameLogic.getDollPhrases()' para la muñeca " + this.Name + ": " + Err.Message);
		}
	}

	public ICollection<string> getResponseNames()
	{
		return this.Dict_Response.Keys;
	}

	public ICollection<Response> getResponses(string begin_with)
	{
		ICollection<Response> list = new List<Response>();
		foreach(string name in this.Dict_Response.Keys)
		{
			// Truth_or_Dare itself is left out even when its name matches the prefix.
			if(name.StartsWith(begin_with) && !name.Equals("Truth_or_Dare"))
			{
				list.Add(this.Dict_Response[name]);
			}
		}
		return list;
	}

	// Que hacer cuando termina de reproducir una respuesta
	override public void endResponse()
	{
		// The flags are checked in order and only the first set one runs; each routine clears its
		// own flag.
		if(return_Idle)
		{
			StartCoroutine(this.endResponseRoutine());
		}
		else if(return_Intro)
		{
			StartCoroutine(endIntroRoutine());
		}
		else if(return_Prize)
		{
			StartCoroutine(this.endPrizeRoutine());
		}
	}

	private IEnumerator endResponseRoutine()
	{
		yield return new WaitForSeconds(3);
		this.return_Idle = false;

		// Hack para Coswolf y la trompeta que siguen sonando la musica de fondo
		if(this.Name.Equals("Coswolf")||this.Name.Equals("Trumpet"))
		{
			Camera.mainCamera.audio.Stop ();
			this.gameLogic.audio.volume = this.gameLogic.getMusicVolume(false);
		}
		this.gameLogic.DareOrTruthCompleted();
	}

	private IEnumerator endIntroRoutine()
	{
		yield return new WaitForSeconds(0.5f);
		this.return_Intro = false;
		this.gameLogic.jumpIntro();
	}

	private IEnumerator endPrizeRoutine()
	{
		yield return new WaitForSeconds(3);
		this.return_Prize = false;
		this.gameLogic.jumpStartMenu();
	}
	// Metodo para liberar los materiales de la muñeca
	private void free()
	{
		// Todos los materiales de la muñeca los elimina la memoria
		foreach(Material mat in this._Materials)
		{
			this.manager.freeMaterial(mat);
			mat.SetTexture("_MainTex", null);
		}
	}

	// Metodo para recargar las texturas de los materiales
	private void reload()
	{
		foreach(Material mat in this._Materials)
		{
			mat.SetTexture("_MainTex", this.manager.getTexture(this.Name, mat.name));
		}
	}

	protected override void Awake()
	{
		// TAG must be set before the base Awake runs.
		TAG = "Doll";
		base.Awake ();
		gameLogic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		ready = true;
	}

	private void Start()
	{
		this.manager = GameObject.Find("DollManagement").GetComponent<DollManagement>();
	}

	// Update is called once per frame
	protected override void Update () {
		// Llamo al padre para actualizar el active y el _idle.
		base.Update ();
	}

	/// <summary>
	/// A key with no clip of its own falls back to a shared clip chosen by the first matching group
	/// in its name, e.g. Truth_or_Dare_Horror plays Dare.
	/// </summary>
	override public void playBoneAnimation(string key, WrapMode wrap = WrapMode.Once, bool stop_others = true)
	{
		// Reajustando para que respuestas con respuestas unicas puedan ser animadas con esta funcion
		// Ej: Truth_or_Dare_Horror puede ser animada con el nombre Dare y la respuesta sigue siendo
		// la misma ($key, donde key = Truth_or_Dare_Horror)

		try
		{
			string animation = null;
			foreach(Animation node in getAnimationNodes() )
			{
				// Checking Dare before Truth means a key holding both plays Dare.
				if(node.GetClip(key) != null) animation = key;
				else if(key.Contains("Dare")) animation = "Dare";
				else if(key.Contains("Truth")) animation = "Truth";
				else if(key.Contains("Wish_Love")) animation = "Wish_Love";
				else if(key.Contains("Wish_Riches")) animation = "Wish_Riches";
				else if(key.Contains("Wish_Luck")) animation = "Wish_Luck";
				if(animation != null) // buscamos en que grupo de awnsers encaja mejor
				{
					if(stop_others) node.Stop();
					node.wrapMode = wrap;
					node.CrossFade(animation, 0.2f);
				}
			}
		}
		catch(Exception Err)
		{
			Debug.LogError ("Error al reproducir la animacion: " + key + "\nError Msge: " +Err.Message);
		}

	}
}
