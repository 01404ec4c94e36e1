/*
 * Fills the special-skill gauge while Data.isSpecialSkill holds and the game is unpaused, then
 * clears the flag once the gauge is full.
 */
using UnityEngine;
using UnityEngine.UI;


public class Special : MonoBehaviour {

	public Image specialImage;
	public Image throwButton;

	// Use this for initialization
	void Start () {
		Data.special = this;
	}
	
	void FixedUpdate()
	{
		if (Time.timeScale != 0)
			FillSpecial ();
	}

	void FillSpecial()
	{
		if (Data.isSpecialSkill)
		{

			specialImage.fillAmount += 0.002f;
		}
		else
		{
		}
		
		// Going from 0 to 1 at 0.002 per step takes 500 physics steps. The Image's clamp to 1
		// makes this equality hit exactly.
		if (specialImage.fillAmount == 1 )
		{
			Data.isSpecialSkill = false;
		}
	}
}
