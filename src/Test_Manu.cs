/*
 * Animation viewer for the children of the Characters object. Start stores them by name, hides
 * each one and stops its animation, then shows the first. Hiding and showing toggle every child
 * Renderer and its shadow casting. OnGUI lists one looping play button per animation state of the
 * current character beside left and right cycle buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class Test_Manu : MonoBehaviour {
	
	public GameObject [] Dolls;
	public GameObject doll;
	
	int index; 
	public string TAG = "Tester";
	
	IDictionary<string,GameObject> Dict_Dolls = new Dictionary<string, GameObject>();



	// Use this for initialization
	void Start () {		
	
		int i = 0;
		foreach (Transform a in GameObject.Find ("Characters").GetComponentInChildren<Transform>()) {
			 // A repeated name overwrites the earlier entry, but that earlier object is still
			 // hidden.
			 Dict_Dolls[a.gameObject.name] = a.gameObject;
			 hide(a.gameObject); 
			 a.gameObject.animation.Stop();
			 
			 Debug.Log ("Doll detected : " + a.gameObject.name);
		}
		
		
		Dolls = new GameObject[Dict_Dolls.Count];
		foreach (GameObject a in Dict_Dolls.Values) {
			Dolls[i++] = a;
		}
		
		doll = Dolls[0];
		show (doll);
		
	}
	
	private void hide(GameObject obj) { 
		foreach (Renderer render in obj.GetComponentsInChildren<Renderer>()) {
			render.castShadows = false;
			render.enabled = false;
		}
	}
	
	private void show(GameObject obj) { 
		foreach (Renderer render in obj.GetComponentsInChildren<Renderer>()) {
			render.castShadows = true;
			render.enabled = true;
		}
	}
	
	
	void OnGUI() {
	
		int i = 0;
	
		if(GUI.Button(new Rect(0, 250, 50, 50), "<")){ 
			leftDoll();
		}
		
		
		foreach (AnimationState a in Dolls[index].animation) {
		
			if(GUI.Button(new Rect(50, 500+50*i++, 150, 50), "Play " + a.name)) {
				// The state is set to loop before it plays.
				a.wrapMode = WrapMode.Loop;
				doll.animation.Play(a.name);
			}
		}
		
		
		if(GUI.Button(new Rect(200, 250, 50, 50), ">")) { 
			rightDoll();
		}
	}	
	
	public void leftDoll() {
		doll.animation.Stop();
		
		hide(Dolls[index]);
		
		index--;
		if(index < 0) 
			index += Dict_Dolls.Count;
		
		show(Dolls[index]);
		
		doll = Dolls[index];
	}
	
	public void rightDoll() {
		doll.animation.Stop();
		
		hide(Dolls[index]);
		
		index++;
		// Modulo by the count wraps the last index back to 0.
		index %= Dict_Dolls.Count;
		
		show(Dolls[index]);
		
		doll = Dolls[index];
	}
	
}
