/*
 * Each physics step eases the camera's rotation one percent back toward upright, so tilts fade
 * gradually.
 */
using UnityEngine;

public class MainCam : MonoBehaviour {

	void Start () {
		
	}

	void FixedUpdate () {
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler (0, 0, 0),.01f);
	}
}
