/*
 * Test harness for the Doll components under the Characters object. Start indexes them by name and
 * copies them into an array. A coroutine then waits until each doll reports ready, hides and stops
 * them all and shows the first. OnGUI offers left and right buttons to cycle the shown doll and
 * one play button per response of the current doll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Test : MonoBehaviour {
	
	public Doll [] Dolls;
	public Doll doll;
	public Texture2D On, Off;
	
	int index; 
	public string TAG = "Tester";
	
	IDictionary<string,Doll> Dict_Dolls = new Dictionary<string, Doll>();

	// Use this for initialization
	void Start () {		
	
		int i = 0;
		foreach (Doll a in GameObject.Find ("Characters").GetComponentsInChildren<Doll>()) {
			 // Add throws on a second doll with the same name.
			 Dict_Dolls.Add(a.name, a);
		}
		
		
		Dolls = new Doll[Dict_Dolls.Count];
		foreach (Doll a in Dict_Dolls.Values) {
			Dolls[i++] = a;
		}
		
		StartCoroutine(HideAllDolls());
	}
	
	
	void OnGUI() {
	
		if(doll != null) {
			if(doll.isPlaying())
				GUI.Box(new Rect(200, 70, 32, 32), On);
			else 
				GUI.Box(new Rect(200, 70, 32, 32), Off);
		}
		if (Input.GetKeyDown(KeyCode.Escape)) 
			Application.Quit();
	
		int i = 0;
	
		if(GUI.Button(new Rect(0, 250, 50, 50), "<")){ 
			leftDoll();
		}
		
		if(Dolls[index].getResponses() != null) {
			foreach (Response a in Dolls[index].getResponses()) {
			
				// One button per response, stacked 50 pixels apart from y=250 down.
				if(GUI.Button(new Rect(50, 250+50*i++, 150, 50), "Play " + a.name)) {
					Dolls[index].play(a.name);
				}
			}
			
			foreach (Response a in Dolls[index].getResponses("Dare")) {
			
				Debug.Log("Response 0: " + a.name);
			}
		}
	
		Debug.Log(GameObject.Find ("GameLogic").GetComponent<GameLogic>().getDareResponse().name);
		
		if(GUI.Button(new Rect(200, 250, 50, 50), ">")) { 
			rightDoll();
		}
	}	
	

	
	IEnumerator HideAllDolls () { 
		
		bool ready = false;
		
		// waiting for all dolls to be ready
		while (!ready) { 
			ready = true;
			
			foreach (Doll doll in Dolls) {
				if(doll.ready == false) {
					ready = false;
					break;
				}
			}
			
			// Rechecks once per frame until no doll has ready set to false.
			yield return new WaitForEndOfFrame();
		}
		
		// all dolls ready
		foreach (Doll doll in Dict_Dolls.Values) {
			doll.hide();
			doll.stop();
		}
		
		index = 0;
		this.doll = Dolls[0];
		this.doll.show();
	
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}	
	
	public void leftDoll() {
		Dolls[index].hide();
		Dolls[index].stop();
		
		// Wraps to the last doll: with 3 dolls, index 0 becomes -1 and then 2.
		index--;
		if(index < 0) 
			index += Dict_Dolls.Count;
		
		Dolls[index].show();
		Dolls[index].active = true;
		
		doll = Dolls[index];
	}
	
	public void rightDoll() {
		Dolls[index].hide();
		Dolls[index].stop();
		
		
		index++;
		// Wraps to the first doll: with 3 dolls, index 2 becomes 3 and then 0.
		index %= Dict_Dolls.Count;
		
		Dolls[index].show();
		Dolls[index].active = true;
		
		doll = Dolls[index];
	}
	
}
