/*
 * Scrolls the renderer's main texture offset by elapsed time times each speed.
 */
using UnityEngine;

public class CloudsMove : MonoBehaviour {
	public float MoveInY;
	public float MoveInX = 0.05f;


	void Update () {
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(Time.time * MoveInX, Time.time * MoveInY));
	}
}
