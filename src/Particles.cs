/*
 * Starts all particle effects stopped; play and stop each look up the object named "Particles" and
 * act on every ParticleSystem on it or its children.
 */
using UnityEngine;

public class Particles : MonoBehaviour {
	// Use this for initialization
	void Start () {
		stop();
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void play () {
		ParticleSystem[] ps_array = GameObject.Find("Particles").GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem child in ps_array) {
			child.Play();
		}
	}

	public void stop () {
		ParticleSystem[] ps_array = GameObject.Find("Particles").GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem child in ps_array) {
			child.Stop();
		}
	}
}
