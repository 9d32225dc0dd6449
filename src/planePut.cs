using UnityEngine;
/// <summary>
/// planePut puts the plane and scales it so it always fits the FOV of the camera
/// It needs <c>camera_obj</c> to get the FOV
/// </summary>
public class planePut : MonoBehaviour
{
	public Camera camera_obj;
	public int X_rotation;
	public int Y_rotation;
	public int Z_rotation;

	public float Distance = 50.0f;
	public int tex_width = 1024;
	public int tex_height = 768;

	public float adjust_factor = 1.0f; // just if you want to fit something a little more!
	
	/// <summary>
	/// Puts the in front of the fake element(plane) in front of the camera.
	/// Finilized scaling etc.
	/// </summary>
	private void putInFront ()
	{
		
		Quaternion new_angle = camera_obj.transform.rotation;
		Vector3 new_position = new Vector3 (0, 0, 1);
		
		//three lines of tittle maths
		new_position = new_angle * new_position;
		new_position.Scale (new Vector3 (Distance, Distance, Distance));
		new_position += camera_obj.transform.position;
		
		// assign everything to the object
		this.transform.position = new_position;
		this.transform.rotation = camera_obj.transform.rotation;
		this.transform.Rotate (-Vector3.right * X_rotation);
		this.transform.Rotate (-Vector3.up * Y_rotation);
		this.transform.Rotate (-Vector3.forward * Z_rotation);
		
		scale ();
	}
	
	/// <summary>
	/// Scale the plane maths are very easy, you just need to use the tangent of an angle(FOV) to get the value
	/// At we will save a object called this.scale to use along the code in the class (because it will not change)
	/// And with this variable we need to change the x and then it will do the scale proportionately.
	/// </summary>
	private void scale ()
	{
		// The half-FOV tangent times Distance gives the half-height visible at that depth;
		// Mathf.Deg2Rad converts degrees to radians. At 60° and 50 units that is 28.87, then /5,
		// divided by orthographicSize, times adjust_factor.
		float scale = (Distance * Mathf.Tan (camera_obj.fieldOfView * Mathf.Deg2Rad / 2) / 5 / camera_obj.orthographicSize) * adjust_factor;
		// The width follows the texture aspect: 1024/768 makes x 1.333 times z.
		float scale_x = scale * ((float)tex_width / tex_height);
		// Y is 0 because a plane lies in its local XZ.
		this.transform.localScale = new Vector3 (scale_x, 0, scale);
	}
	
	void Update ()
	{
		// The plane is repositioned every frame, so it follows camera motion and FOV changes.
		putInFront ();
	}
}
