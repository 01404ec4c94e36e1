/*
 * Pins the object to its parent's origin every frame, so a new parent moves it straight onto that
 * parent.
 */
using UnityEngine;

public class PaticleClick : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
		transform.localPosition = new Vector3(0, 0, 0);
	}
}
