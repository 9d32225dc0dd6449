/*
 * Holds one spoken line for a Character and plays it after delay seconds. playRoutine sets
 * waiting, which Character.Update checks to keep the owner idling, then shows the subtitle, plays
 * the audio and starts the bone animation named by key through the owner. stop clears waiting, so
 * the wait loop exits and nothing is played.
 */
using UnityEngine;
using System.Collections;
using System;

public class Phrase : MonoBehaviour {

	public readonly string _TAG = "Phrase";
	public string key;
	public Character Owner;
	public AudioClip Audio;
	public float delay;
	public int audio_delay;
	public string text;

	
	void Start () {
	
	}
	
	void Update () {
	
	}

	private bool waiting;

	public void definePhrase(Character Owner, string key, 
		AudioClip Audio, string text, float delay = 0.0f, int audio_delay = 0)
	{
		this.Owner = Owner;
		this.key = key;
		this.Audio = Audio;
		this.audio_delay = audio_delay;
		this.delay = delay;
		this.text = text;
	}

	// cancela la reproduccion
	public void stop()
	{
		StopCoroutine("playRoutine");
		waiting = false;
	}

	// es esta esperando?
	public bool isWaiting()
	{
		return waiting;
	}
	// Manda a reproducir la frase
	public void play()
	{
		StartCoroutine(playRoutine());
	}

	// don't call directly use play instead
	private IEnumerator playRoutine()
	{
		waiting = true;
		float time = 0.0f;
		while(time < delay && waiting)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}

		// Set false by stop() during the wait.
		if(!waiting) yield break;

		waiting = false;
		// Actualizar a la frase anterior
		if(text != null)
		{
			Owner.playText(text);
		}
		else
		{
			Owner.playText(GameObject.Find("GameLogic").GetComponent<GameLogic>().getDollText(Owner.Name, key));
		}
		if(this.Audio == null)
		{
			// Loaded once from Dolls/<Name>/Sounds/<language>/<key> and kept, so later plays skip
			// the lookup.
			this.Audio = Resources.Load("Dolls/" + Owner.Name + "/Sounds/" + GameObject.Find("GameLogic").GetComponent<GameLogic>().getLanguage() + "/" + key) as AudioClip;
		}
		// audio_delay is in frames; Character.playAudio turns 15 into 15*44100/30 = 22050 samples.
		Owner.playAudio(this.Audio, audio_delay);
		Owner.playBoneAnimation(key, WrapMode.Once, false);
	}
	
	// Compara dos frases de dialogo
	public bool Equals(Phrase phrase)
	{
		if(key.Equals(phrase.key) && Owner.Equals(phrase.Owner))
			return true;
		return false;
	}
	
}
