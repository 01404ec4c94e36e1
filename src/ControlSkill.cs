/*
 * Receives the skill button presses and forwards each one to the character selected by
 * Panelshop.selectChar (0, 1 or 2). Any other value does nothing.
 */
using UnityEngine;

public class ControlSkill : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Slash()
	{
		// Each method uses the same three-way switch, so the matching Data.player field must be
		// set.
		switch (Panelshop.selectChar) {
		case 0:
			Data.player.Slash ();
			break;
		case 1:
			Data.player2.Slash ();
			break;
		case 2:
			Data.player3.Slash ();
			break;
		}
	}
	public void Throw ()
	{
		switch (Panelshop.selectChar) {
		case 0:
			Data.player.Throw ();
			break;
		case 1:
			Data.player2.Throw ();
			break;
		case 2:
			Data.player3.Throw ();
			break;
		}
	}
	public void Special ()
	{
		switch (Panelshop.selectChar) {
		case 0:
			Data.player.SpecialSkill ();
			break;
		case 1:
			Data.player2.SpecialSkill ();
			break;
		case 2:
			Data.player3.SpecialSkill ();
			break;
		}
	}
	public void Transfigure ()
	{
		switch (Panelshop.selectChar) {
		case 0:
			Data.player.HoaChao ();
			break;
		case 1:
			Data.player2.HoaChao ();
			break;
		case 2:
			Data.player3.HoaChao ();
			break;
		}
	}
}
