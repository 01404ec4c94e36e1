using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The hero's health bar; heartBar points to the scene's instance once it wakes.
/// </summary>
public class HearBar : MonoBehaviour {

	public static HearBar heartBar;
	public Image vitalityBar;

	void Awake () {
		heartBar = this;
	}
}
