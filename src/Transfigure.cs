/*
 * Runs the transformation gauge: it drains while Data.isTransfigureClick holds, refills under
 * Data.isUpChao, and when full sets the flag and calls TutChao on the selected character.
 */
using UnityEngine;

using UnityEngine.UI;
public class Transfigure : MonoBehaviour {

	// Use this for initialization
	public Image transFigreImage;

	void Start () {
		Data.transFigure = this;
		// Starting full means the first unpaused physics step finds it at 1 and calls TutChao.
		transFigreImage.fillAmount = 1.0f;
	}
	
	void FixedUpdate () {
		if(Time.timeScale!=0)
			FillTransfigure ();
	}


	void FillTransfigure()
	{
		if (Data.isTransfigureClick) {

			// Draining 0.0004 per step empties the gauge in 2500 steps, 50 s at a 0.02 s step.
			// With PanelItem.isItem2 it drains 0.0006 per step and takes about 33 s.
			if(PanelItem.isItem2)
				transFigreImage.fillAmount-=0.0006f;
			else
			transFigreImage.fillAmount-=0.0004f;

			}

		if (transFigreImage.fillAmount == 0)
			{
				Data.isTransfigureClick = false;
			}

		if (Data.isUpChao)
		{
			transFigreImage.fillAmount +=0.0008f;
		}

		// With both flags set, -0.0004 then +0.0008 clamps back to 1, so TutChao runs again on
		// each step.
		if (transFigreImage.fillAmount == 1)
		{
			Data.isTransfigureClick = true;
			switch (Panelshop.selectChar)
		{
		case 0:
			Data.player.TutChao ();
			break;
		case 1:
			Data.player2.TutChao ();
			break;
		case 2:
			Data.player3.TutChao ();
			break;
		}
		}
	}
}
