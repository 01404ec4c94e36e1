using UnityEngine;

/// <summary>
/// On the JumpControl object: turns the screen touch into JumpControl's touch callbacks. A touch
/// sends OnTouchDown when it starts, OnTouchStay each frame it lasts and OnTouchUp when it ends.
/// </summary>
public class TouchInput : MonoBehaviour {

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
			gameObject.SendMessage ("OnTouchDown");
		}
		if (Input.GetMouseButton (0)) {
			gameObject.SendMessage ("OnTouchStay");
		}
		if (Input.GetMouseButtonUp (0)) {
			gameObject.SendMessage ("OnTouchUp");
		}
	}
}
