using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// Plays queued phrases one at a time: a phrase starts only once audio and bone animation are idle,
/// then the character returns to the looping Idle.
/// </summary>
public class Character : MonoBehaviour {

	protected bool _active;
	public bool active
	{
		get
		{
			return _active;
		}
		set
		{
			_active = value;
		}
	}

	protected bool _idle;
	public bool idle
	{
		get
		{
			return _idle;
		}
		set
		{
			_idle = value;
		}
	}
	
	protected bool _pause;
	public bool pause
	{
		get
		{
			return _pause;
		}
	}

	public string Name;
	public string TAG = "Character";

	//Aqui meto las fases que va diciendo el personaje
	public Queue<Phrase> a_Phrase = new Queue<Phrase>() ;//Cola de frases a decir
	public ArrayList a_Repeater;//Lista de frases que se tienen que repetir
	
	protected ArrayList _AnimationNodes = new ArrayList();
	public Renderer[] RendererNodes
	{
		// Convertimos la lista de renderers a un array de renderers
		get
		{
			return Array.ConvertAll(_RendererNodes.ToArray(),
				delegate(object item) { return (Renderer) item; });
		}
	}
	protected ArrayList _RendererNodes = new ArrayList();
	protected ArrayList _Materials = new ArrayList();
	
	// Nodo de la burbuja de texto
	public BubbleText bubbleText;
	public Phrase Current_Phrase;

	// Diccionario de animaciones para guardar las animaciones por su inicio y final
	protected Dictionary<string, int[]> Animations;

	virtual protected void Awake()
	{
		this.a_Repeater = new ArrayList();
	
		this.active = true;
		this.idle = false;
	
		this._pause = false;
	
		// Adds a source when none exists; the linear rolloff with a large min distance keeps
		// volume steady over distance.
		if(this.audio == null) {
			this.gameObject.AddComponent("AudioSource");
				this.audio.rolloffMode = AudioRolloffMode.Linear;
				this.audio.minDistance = 500.0f;
				this.audio.pitch = 1.12f;
		}

		// Nodes without clips are disabled and never driven by the phrase logic.
		foreach(Animation node in gameObject.GetComponentsInChildren<Animation>())
		{
			if(node.GetClipCount() > 0)
			{
				this._AnimationNodes.Add(node);
			}
			else
				node.enabled = false;
		}

		foreach(Renderer node in gameObject.GetComponentsInChildren<Renderer>())
		{
			this._RendererNodes.Add(node);
			node.castShadows = false;
			// Renderers start hidden; show() must be called to display the character.
			node.enabled = false;
		}
		if (this.Name.CompareTo(string.Empty) == 0)
		{
			this.Name = name;
		}
	
		// creamos el diccionario
		Animations = new Dictionary<string, int[]>();
	
		// inicializamos la burbuja de texto
		if(GameObject.Find("BubbleText") != null)
		{
			this.bubbleText = GameObject.Find("BubbleText").GetComponent<BubbleText>();
		}
		else
		{
			// Sin burbuja en la escena: la creamos con los dos textos y la animacion que BubbleText usa
			GameObject bubble = new GameObject("BubbleText");
			foreach(string line in new string[]{"BubbleText_1", "BubbleText_2"})
			{
				GameObject text = new GameObject(line);
				text.transform.parent = bubble.transform;
				text.AddComponent<MeshRenderer>();
				text.AddComponent<TextMesh>();
			}
			bubble.AddComponent<Animation>();
			this.bubbleText = bubble.AddComponent<BubbleText>();
		}

		// Añadimos a la lista de materiales los materiales de los renderers
		foreach(Renderer node in this._RendererNodes)
		{
			// Keeps each shared material once, so free() and reload() touch each texture a single
			// time.
			if(!_Materials.Contains(node.sharedMaterial)) _Materials.Add(node.sharedMaterial);
		}
	}
	
	virtual protected void Update()
	{
		// While a phrase counts down its delay, only Idle is kept alive and nothing new is
		// dequeued.
		if(Current_Phrase != null && Current_Phrase.isWaiting())
		{
			if(!isBonePlaying()) playBoneAnimation("Idle", WrapMode.Loop, false);
			return;
		}

		// Idle counts as finished, so a looping Idle never blocks the next phrase.
		if(!audio.isPlaying && (!isBonePlaying() || _idle))
		{
			if(active && a_Phrase.Count > 0)
			{
				try
				{
					_idle = false;
					if(a_Phrase.Count > 0)
					{
						Current_Phrase = a_Phrase.Dequeue();
						Current_Phrase.play ();
					}
				}
				catch(InvalidOperationException Err)
				{
					Debug.Log(Err.Message);
				}
				return;
			}
		}

		if(a_Phrase.Count == 0 || active)
		{
			// activa la animacion de idle cuando deja de estar activo el personaje
			if(!isBonePlaying() && !idle)
			{
				Current_Phrase = null;
				idle = true;
				playBoneAnimation("Idle", WrapMode.Loop, false);
				hideText();
				endResponse(); // if is a response animation
			}
		}
	}
	
	// Metodos del diccionario y arrayList de animaciones
	public void addAnimation(string key, int start_frame, int end_frame, int audio_delay = 0)
	{
		// Add throws on a duplicate key, so each animation name can be registered only once.
		Animations.Add(key, new int[]{start_frame, end_frame, audio_delay});
	}

	// Recorre todas las animaciones y las añade manualmente al animador
	public void fixAnimations()
	{
		try
		{
		foreach(Animation node in _AnimationNodes)
		{
			node.Stop();
			// Every named clip is cut from the node's default clip by start and end frame.
			foreach(string key in Animations.Keys)
			{
				node.AddClip(node.clip, key,
				             Animations[key][0], Animations[key][1]);
			}
		}
	}
		catch(Exception Err)
		{
			Debug.LogError ("Error al cargar las animaciones: " + Err.Message);
		}
	}
	
	// Get the Dictionary
	public Dictionary<string, int[]> getAnimations()
	{
		return Animations;
	}
	
	// Get animation nodes array
	public ArrayList getAnimationNodes()
	{
		return _AnimationNodes;
	}
	
	// Get audiosource
	public AudioSource getAudioSource()
	{
		return this.audio;
	}
	
	// Bone Management

	virtual public void playBoneAnimation(string key, WrapMode wrap = WrapMode.Once, bool stop_others = true)
	{
		try
		{
			foreach(Animation node in getAnimationNodes() )
			{
				if(node.GetClip(key) != null)
				{
					if(stop_others) node.Stop();
					node.wrapMode = wrap;
					node.CrossFade(key, 0.2f);
				}
			}
		}
		catch(Exception Err)
		{
			Debug.LogError("Error al reproducir la animaciones: " + Err.Message);
		}
	}

	public bool isBonePlaying()
	{
		foreach(Animation node in _AnimationNodes)
		{
			if(node.isPlaying) return true;
		}

		return false;
	}
	// Super Hide
	virtual public void show()
	{
		// Mostramos todos los renderers contenidos en los nodos del objeto especificado
		foreach(Renderer node in _RendererNodes)
		{
			node.enabled = true;
		}
		
		// Definimos como activo el objeto anterior
		this._active = true;
	}
	
	// Hiding all nodes belonging to it
	virtual public void hide()
	{
		// Escondemos todos los renderers contenidos en los nodos del objeto especificado
		foreach(Renderer node in _RendererNodes)
		{
			node.enabled = false;
		}
		
		// Definimos como inactivo el objeto anterior
		this.stop();
	}
	
	// Phrases
	public void enqueuePhrase(Phrase phrase)
	{
		// Agregamos a la cola de frases la frase
		this.a_Phrase.Enqueue(phrase);
		
		// Agregamos a la lista repeater la frase
		this.a_Repeater.Add(phrase);
	}
	
	// Pausa todas las acciones de un personaje
	public void setPause(bool pause)
	{
		// Speed zero freezes animation states in place; resuming sets them all to 1, dropping any
		// other speed.
		this._pause = pause;
		
		if(_pause) // pausamos
		{
			foreach(Animation anim in getAnimationNodes())
			{
				foreach(AnimationState state in anim)
				{
					state.speed = 0.0f;
				}
			}
			if(isAudioPlaying()) {
				this.audio.Pause();
			}
		}
		else // continuamos
		{
			foreach(Animation anim in getAnimationNodes())
			{
				foreach(AnimationState state in anim)
				{
					state.speed = 1.0f;
				}
			}

			if(!isAudioPlaying()) {
				float audioClipLength = this.audio.clip != null ? this.audio.clip.length : 0f;
				// Only a paused clip resumes: a time of zero or at the end means never started or
				// finished.
				if(this.audio.time < audioClipLength && this.audio.time != 0f) this.audio.Play();
			}
		}
	}

	/// <summary>
	/// Clears the active flag and hides the bubble; when already idle the queue, audio and
	/// animations are left untouched.
	/// </summary>
	public void stop()
	{
		active = false;
		bubbleText.StopAllCoroutines();
		StartCoroutine(this.bubbleText.hide(true));
		if(Current_Phrase != null)
		{
			Current_Phrase.stop();
		}
		// Si ya estas haciendo idle no reajustes idle
		if(idle) return;

		a_Phrase.Clear();
		audio.Stop();
		// Paramos las animaciones del personaje
		if(!idle)
		{
			foreach(Animation node in getAnimationNodes())
			{
				node.Stop();
			}
		}
	}

	virtual public void endResponse()
	{

	}

	// Limpiar el repeater
	public void emptyRepeater()
	{
		this.a_Repeater.Clear();
	}
	
	// We get if the doll is playing something
	public bool isPlaying()
	{
		// A phrase waiting on its delay counts as playing though nothing is audible yet.
		if(Current_Phrase != null && Current_Phrase.isWaiting())
		{
			return true;
		}

		if(isAudioPlaying() 
		   || (isBonePlaying() && !idle) 
		   || this.a_Phrase.Count > 0)
		{
			return true;
		}
		return false;
	}

	//============================================================
	//               A U D I O   M A N A G E M E N T
	//============================================================

	// Metodos relacionados con el audio
	public void playAudio(AudioClip clip, int delay_frames = 0)
	{
		this.audio.clip = clip;
		// The delay is in animation frames at 30 fps turned into samples at 44100 Hz: 15 frames
		// gives 22050 samples, half a second.
		this.audio.Play((ulong)(delay_frames * 44100.0/30.0));

	}

	public bool isAudioPlaying()
	{
		return this.audio.isPlaying;
	}

	//============================================================
	//           S U B T I T L E   M A N A G E M E N T 
	//============================================================

	public void playText(string text)
	{
		this.bubbleText.playText(text);
	}

	public void hideText()
	{
		StartCoroutine(this.bubbleText.hide());
	}

	public ICollection<Material> getMaterials()
	{
		// Copies the materials into an array; edits to it do not change the character's list.
		return this._Materials.ToArray(typeof(Material)) as Material[];
	}
}
