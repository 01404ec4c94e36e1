/*
 * Drains the slash cooldown image each frame while Data.isSlashClick holds, then clears that flag
 * once the fill reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;
public class SlashSkill : MonoBehaviour {

	public Image slashImage;

	// Use this for initialization
	void Start () {
		Data.slashSkill = this;
		slashImage.fillAmount = 0;

	}
	
	// Update is called once per frame
	void Update () {
		FillSlash ();
	}

	void FillSlash()
	{
		if (Data.isSlashClick)
		{
			// Drain per frame is 0.05 under Data.isUpChao, otherwise 0.04, 0.03 or 0.06 for
			// characters 0, 1 and 2.
			if (Data.isUpChao)
				slashImage.fillAmount -= 0.05f;
			else
			{
				switch (Panelshop.selectChar)
				{
				case 0:
					slashImage.fillAmount -= 0.04f;
					break;
				case 1:
						
					slashImage.fillAmount -= 0.03f;
				
					break;

				case 2:
					
					slashImage.fillAmount -= 0.06f;
					
					break;
				}
			}


		}

		// The Image clamps fillAmount to 0..1, so the decrements land exactly on 0. For example, a
		// full image drained at 0.04 a frame empties in 25 frames.
		if (slashImage.fillAmount == 0)
		{
			Data.isSlashClick = false;
		}
	}
}
