/*
 * Shows and drains the throw-skill cooldown image. Every frame, even while paused, both images get
 * the chao sprite under Data.isUpChao or else the selected character's sprite. While the game is
 * unpaused and Data.isThrowClick holds, the fill drops and the flag clears at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThrowSkill : MonoBehaviour {

	// Use this for initialization

	public Image throwImage;
	public Image thowImHine ;

	public Sprite characSp1;
	public Sprite characSp2;
	public Sprite characSp3;
	public Sprite chaoSP;
	void Start () {
		Data.throwSkill = this;
		throwImage.fillAmount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		ChangeImSkill ();
		if (Time.timeScale != 0)
			FillThrow ();
	}

	public void ChangeImSkill()
	{

		if (!Data.isUpChao) {
			switch (Panelshop.selectChar) {
			case 0:			
				
				throwImage.sprite = characSp1;
				thowImHine.sprite = characSp1;
				
				
				break;
			
			case 1:
				
				
				throwImage.sprite = characSp2;
				thowImHine.sprite = characSp2;
				
				break;
			
			case 2:
				
				throwImage.sprite = characSp3;
				thowImHine.sprite = characSp3;
				
				break;
			
			}
		}
		else
		{
			throwImage.sprite = chaoSP;
			thowImHine.sprite = chaoSP;
		}
	}

	void FillThrow()
	{
	
		if (Data.isThrowClick)
		{
			if(Data.isUpChao)
				throwImage.fillAmount -= 0.01f;
			else
			{
				// Drain per frame: chao uses 0.01. Characters 0 and 1 use 0.005, or 0.008 with
				// PanelItem.isItem2. Character 2 uses 0.002, or 0.004 with PanelItem.isItem2. For
				// example, 0.005 empties a full image in 200 frames.
				switch (Panelshop.selectChar)
				{
					case 0:			
					if(PanelItem.isItem2)
						throwImage.fillAmount -= 0.008f;
					else
						throwImage.fillAmount -= 0.005f;
						break;
						
					case 1:
						
					if(PanelItem.isItem2)
						throwImage.fillAmount -= 0.008f;
					else
						throwImage.fillAmount -= 0.005f;
						
						break;
						
					case 2:
					if(PanelItem.isItem2)
						throwImage.fillAmount -= 0.004f;
					else
						throwImage.fillAmount -= 0.002f;
						
						break;

				}
			}
		}

		// The Image clamps fillAmount at 0, so this equality is reached exactly.
		if (throwImage.fillAmount == 0)
		{
			Data.isThrowClick = false;
		}
	}
}
