/*
 * Turns device motion into one rotation value each frame and fires a start callback when that
 * value stays large, then an end callback once it settles. Start records which sensors exist and
 * picks the first usable of gyroscope, compass and accelerometer; Update reads that sensor into
 * rotation and, while active, runs the threshold checks. Emulate and the G key fake a spin through
 * a decaying rotation.
 */
using System.Collections;
using UnityEngine;

public class GyroSpin : MonoBehaviour {

	public delegate void spinDelegate();

	public bool support_gyroscope = false;
	public bool support_accelerometer = false;
	public bool support_compass = false;

	public bool active = false;

	private spinDelegate startFunc;
	private spinDelegate endFunc;

	// public variables
	public gyro_mode mode = gyro_mode.ACCELEROMETER;

	public bool autodeactivate = true;

	public float threshold_time = 0.25f;
	public float threshold_start_rotation = 3.5f;
	public float threshold_end_rotation = 0.5f;

	private bool played = false;
	private float acu_time = 0;

	private bool emulate = false;

	public float rotation = 0;
	public float pre_rotation = 0;

	public float angle = 0;

	// COMPASS
	public float pre_magnet = 0;
	public float pos_magnet = 0;

	// KEYS
	private bool key_lock = false;

	public void Activate (bool activate) {
		// A sensor sample is taken only if already active; the flag is stored afterwards, so
		// Activate(true) on an inactive component only sets active.
		if (active && getMode().Equals(gyro_mode.COMPASS)) {
			pos_magnet = Input.compass.magneticHeading;
			pre_rotation = (pos_magnet - pre_magnet < 0) ? (pos_magnet - pre_magnet) + 360 : (pos_magnet - pre_magnet);
			pre_rotation = (pre_rotation < 180 ? pre_rotation : -1f * (360 - pre_rotation));
			// The same smoothed step as Update's compass case.
			rotation = pre_rotation * 0.1f - rotation * 0.9f;
			angle += rotation;
			rotation *= -1;
			pre_magnet = pos_magnet;
		} else if (active && getMode().Equals(gyro_mode.GYROSCOPE)) {
			if (!Input.gyro.enabled)
				Input.gyro.enabled = true;
			rotation = Input.gyro.rotationRate.z;
		}
		active = activate; 
	}

	public void reset (){
		played = false;
	}

	public void setFunction(spinDelegate funcStart, spinDelegate funcEnd = null) {
		startFunc = funcStart;
		endFunc = funcEnd;
	}

	public float getRotation () {
		return rotation;
	}

	public gyro_mode getMode () {
		return mode;
	}

	/// <summary>
	/// Returns false and keeps the current mode when the sensor is unsupported; NONE always
	/// succeeds.
	/// </summary>
	public bool setMode (gyro_mode mode) {
		switch (mode) {
		case gyro_mode.GYROSCOPE:
			if (support_gyroscope) {
				this.mode = mode;
				return true;
			}
			return false;
		case gyro_mode.COMPASS:
			if (support_compass) {
				this.mode = mode;
				return true;
			}
			return false;
		case gyro_mode.ACCELEROMETER:
			if (support_accelerometer) {
				this.mode = mode;
				return true;
			}
			return false;
		default:
			this.mode = gyro_mode.NONE;
			return true;
		}
	}

	void findBestMode () {
		if (setMode(gyro_mode.GYROSCOPE)) {
			return;
		}
		if (setMode(gyro_mode.COMPASS)) {
			return;
		}
		if (setMode(gyro_mode.ACCELEROMETER)) {
			return;
		}
		setMode(gyro_mode.NONE);
	}

	bool checkDownThreshold () {
		return played && Mathf.Abs(getRotation()) < threshold_end_rotation;
	}

	bool checkUpThreshold () {
		return (Mathf.Abs(getRotation()) > threshold_start_rotation);
	}

	/// <summary>
	/// From 0 with defaults rotation becomes 7.6; decaying at 1.8 per second it stays above 3.5 for
	/// about 2.3 s and falls below 0.5 after about 3.9 s, so an active component fires both
	/// callbacks.
	/// </summary>
	public void Emulate () {
		emulate = true;
		setMode(gyro_mode.NONE);
		rotation = rotation + threshold_start_rotation + 4.1f;
	}

	// Use this for initialization
	void Start () {
		if (SystemInfo.supportsGyroscope) { support_gyroscope = true; }
		// The compass is off until enabled; it stays off on a device that has none.
		Input.compass.enabled = true;
		if (Input.compass.enabled) { support_compass = true; }
		if (SystemInfo.supportsAccelerometer) { support_accelerometer = true; }
		findBestMode();
	}


	public IEnumerator endFuncRoutine () {
		yield return new WaitForSeconds(1);
		if (endFunc != null) {
			endFunc();
		}
	}

	// Update is called once per frame
	void Update () {
		switch (mode) {
		   case gyro_mode.GYROSCOPE:
				if (!Input.gyro.enabled)
					Input.gyro.enabled = true;
				rotation = Input.gyro.rotationRate.z;
			break;

		case gyro_mode.COMPASS:
			pos_magnet = Input.compass.magneticHeading;
			// Wraps the heading change into a signed step: from 350 to 10 gives -340+360 = 20,
			// from 10 to 350 gives 340, which the next line turns into -20.
			pre_rotation = (pos_magnet - pre_magnet < 0) ? (pos_magnet - pre_magnet) + 360 : (pos_magnet - pre_magnet);
			pre_rotation = (pre_rotation < 180 ? pre_rotation : -1f * (360 - pre_rotation));

			// The stored rotation becomes 0.9 times its old value minus 0.1 times the step, while
			// angle gets the value before negation. A steady 5-degree-per-frame turn settles at
			// rotation -5, and angle then grows by 5 per frame.
			rotation = pre_rotation * 0.1f - rotation * 0.9f;
			angle += rotation;
			rotation *= -1;
			
			pre_magnet = pos_magnet;
			break;

		case gyro_mode.ACCELEROMETER:
			// Only the x/y acceleration magnitude counts: at 0.4 the log is 0, below that the
			// result is clamped to 0, and at 1 it is 10·ln 1.6 ≈ 4.7, above the default start
			// threshold.
			rotation = 10f * Mathf.Log(0.6f + Mathf.Sqrt(Mathf.Pow(Input.acceleration.x,2) + Mathf.Pow(Input.acceleration.y,2)));
			if (rotation < 0) { rotation = 0; }
			break;

		case gyro_mode.NONE:
			if (emulate) {
				rotation -= Time.deltaTime * 1.8f;
				if (rotation < 0) {
					rotation = 0;
					emulate = false;
					findBestMode();
				}
			}
			break;

		default:
			// Unhandled modes return here, skipping the debug key and both threshold checks.
			return;
		}

		// debug
		if (Input.GetKey(KeyCode.G) && !key_lock) {
			key_lock = true;
			Emulate();
		} else if (!Input.GetKey(KeyCode.G)) {
			key_lock = false;
		}

		if (!active) {
			return;
		}

		// acu_time only accumulates over consecutive frames above the start threshold, and played
		// keeps startFunc from firing again until reset.
		if (checkUpThreshold()) {
			acu_time += Time.deltaTime;
			if (acu_time > threshold_time && !played) {
				played = true;
				if (startFunc != null) {
					startFunc();
				}
				Debug.Log("play gyro");
			}
		} else {
			acu_time = 0;
		}

		if (checkDownThreshold()) {
			StartCoroutine(endFuncRoutine());
			Debug.Log("end gyro");
			reset();
			if (autodeactivate) {
				active = false;
			}
		}
	}
}
