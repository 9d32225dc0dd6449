/*
 * Debug scene for a GyroSpin input source. Each GUI pass rebuilds an on-screen report of sensor
 * support and the current mode, tracks a peak reading and rotates this object about Y by
 * gyro.getRotation times a per-mode factor. Buttons switch gyro between accelerometer, compass and
 * gyroscope modes, flip its active flag and reset the peak; in NONE mode a button triggers
 * emulation. Start gives gyro two sound methods as callbacks, so the on and off clips play on this
 * object's AudioSource when gyro calls them.
 */
using UnityEngine;

enum state {
	HIDE, HIDING, SHOW,
}

public class Gyro_scene : MonoBehaviour {
	private GameObject Mark;
	private float now_angle;
	private float angle;
	private GUIText Text;
	
	public AudioClip audio_clip_on, audio_clip_off;
	
	public GyroSpin gyro;
	private float force;
	private float acu_time;
	/// <summary>
	/// Peak reading shown on screen; it starts at -10 so the first reading replaces it, e.g. a
	/// force of 0.3 becomes the new peak.
	/// </summary>
	private float max_param = -10;
	
	private void resetParam() {
		max_param = -10;
	}
	
	/// <summary>
	/// Needs an AudioSource on this object; the clip is swapped before Play, so an on sound
	/// restarts the source and cuts off an off sound still playing.
	/// </summary>
	private void playSoundOn() {
		audio.clip = audio_clip_on;
		audio.Play();
		Debug.Log("ON");
	}
	
	private void playSoundOff() {
		audio.clip = audio_clip_off;
		audio.Play();
		Debug.Log("OFF");
	}
	
	// Use this for initialization
	void Start () {
		Mark = GameObject.Find ("Mark");
		
		
		Text = GameObject.Find ("Text").GetComponent<GUIText>();
		
		gyro.setFunction(playSoundOn, playSoundOff);
		Debug.Log(Text);
	}
	
	void OnGUI() {
		if (Input.GetKeyDown(KeyCode.Escape)) 
			Application.Quit();
		

		// The report is rebuilt from empty on every GUI call.
		Text.text = string.Empty;
			
		Text.text += "\nAccel Supported: " + gyro.support_accelerometer;	
		Text.text += "\nCompass Supported: " + gyro.support_compass;	
		Text.text += "\nGyro Supported: " + gyro.support_gyroscope;	
			
		Text.text += "\nGyro Enabled: " + Input.gyro.enabled;	
	
		Text.text += "\nMODE: " + gyro.getMode().ToString();
		
		if (GUI.Button(new Rect(0,50,50,50), "Reset"))
			resetParam();
		
		// A sensor block runs only when its mode is current and gyro reports that sensor
		// supported.
		if (gyro.support_accelerometer && gyro.getMode().Equals(gyro_mode.ACCELEROMETER)) {
			Text.text += "\n\n<<ACCELEROMETER>>"; 
								
			force = gyro.getRotation();
			// The peak uses the signed force here, while the other modes compare absolute values.
			max_param = (force > max_param) ? force : max_param;	
	
			Text.text += "\nForce: " + force.ToString();	
			Text.text += "\nFuerza maxima: " + max_param;
			
	
			transform.Rotate(new Vector3(0, 25*gyro.getRotation()*Time.deltaTime, 0));
		}
		
		if (gyro.support_compass && gyro.getMode().Equals(gyro_mode.COMPASS)) {				
			max_param = (Mathf.Abs(gyro.getRotation()) > max_param) ? Mathf.Abs(gyro.getRotation()) : max_param;
			
			Text.text += "\n\n<<COMPASS>>"; 
			
			
						
			Text.text += "Incr: " + gyro.getRotation().ToString();
			Text.text += "\nAngle: " + gyro.angle.ToString();
			Text.text += "\nIncr maximo " + max_param;

	
			transform.Rotate(new Vector3(0, 25.5f*gyro.getRotation()*Time.deltaTime, 0));
		}
		
		if (gyro.support_gyroscope && gyro.getMode().Equals(gyro_mode.GYROSCOPE)) {			
			max_param = (Mathf.Abs(gyro.getRotation()) > max_param) ? Mathf.Abs(gyro.getRotation()) : max_param;
			
			Text.text += "\n\n<<GYROSCOPE>>"; 
			
			Text.text += "\nRotation Rate: " + gyro.getRotation();
			Text.text += "\nGiro maximo " + max_param;
				
	
			transform.Rotate(new Vector3(0, 27.5f*gyro.getRotation()*Time.deltaTime, 0));
		}
		
		if (gyro.getMode().Equals(gyro_mode.NONE)) {
			
			if(GUI.Button(new Rect(0,450,50,50), "EMULATE")) {
				gyro.Emulate();
			}
			
			max_param = (Mathf.Abs(gyro.getRotation()) > max_param) ? Mathf.Abs(gyro.getRotation()) : max_param;
			
			Text.text += "\n\n<<SOFTWARE>>"; 
			
			Text.text += "\nRotation Rate: " + gyro.getRotation();
			Text.text += "\nGiro maximo " + max_param;
				
	
			transform.Rotate(new Vector3(0, 25.5f*gyro.getRotation()*Time.deltaTime, 0));
		}
		
		
	
		
		if (GUI.Button(new Rect(0,150,50,50), "ACCEL")) {
			gyro.setMode(gyro_mode.ACCELEROMETER);
		}
		if (GUI.Button(new Rect(0,250,50,50), "COMPASS")) {
			gyro.setMode(gyro_mode.COMPASS);
		}
		if (GUI.Button(new Rect(0,350,50,50), "GYRO")) {
			gyro.setMode(gyro_mode.GYROSCOPE);
		}
		
		
	
		
		// The label shows the current flag, e.g. A:True, and pressing the button flips it on gyro.
		if (GUI.Button(new Rect(100,250,50,50), "A:" + gyro.active)) {
			gyro.active = !gyro.active;
		}
		
	}
}
