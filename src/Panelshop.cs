/*
 * Runs the character carousel and selection. Start loads the coin balance, purchase flags and
 * selected index from PlayerPrefs, and Update redraws the panel from that state every frame.
 * numberObj picks which of the first three objChar entries is shown and disables the arrow at
 * either end. The static selectChar, which JumpControl reads to pick the player body, is set and
 * saved by the Select buttons. Character 2 costs 50000 coins; character 3 counts as owned once
 * IAPController.checkBuyChar3 is 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panelshop : MonoBehaviour {
	
	public GameObject[] objChar;
	public Button btNext;
	public Button btPrev;
	int numberObj;
	
	public Button btSelectChar1;
	public Button btSelectChar2;
	public Button btSelectChar3;

	public Text txtCoinShop;

	public GameObject btBuyChar2;
	public GameObject btBuyChar3;
	
	// BUY CHARACTER
	private int statusBuyChar1;
	/// <summary>
	/// 1 means owned; the default 0 is used when no saved key exists.
	/// </summary>
	private int statusBuyChar2;
	private int statusBuyChar3;

	// SELECT CHARACTER 
	public static int selectChar;
	public Text txtSelect1;
	public Text txtSelect2;
	public Text txtSelect3;

	void Start () {
		CheckAllCoin();
		CheckBuyChar2();
		CheckBuyChar3();
		CheckSelectChar();
	}
	
	public void CheckAllCoin(){
		if(PlayerPrefs.HasKey("AllCoin")){
			Data.allCoin = PlayerPrefs.GetInt("AllCoin");
		}else{
			PlayerPrefs.SetInt("AllCoin", Data.allCoin);
		}
	}

	public void CheckBuyChar2(){
		if(PlayerPrefs.HasKey("statusBuyChar2")){
			statusBuyChar2 = PlayerPrefs.GetInt("statusBuyChar2");
		}else{
			// On first run the default 0 is stored, so later reads find the key.
			PlayerPrefs.SetInt("statusBuyChar2", statusBuyChar2);
		}
	}

	public void CheckBuyChar3(){
		if(PlayerPrefs.HasKey("statusBuyChar3")){
			statusBuyChar3 = PlayerPrefs.GetInt("statusBuyChar3");
		}else{
			PlayerPrefs.SetInt("statusBuyChar3", statusBuyChar3);
		}
	}

	public void CheckSelectChar(){
		if(PlayerPrefs.HasKey("selectChar")){
			selectChar = PlayerPrefs.GetInt("selectChar");
		}else{
			PlayerPrefs.SetInt("selectChar", selectChar);
		}
	}

	void Update () {
		
		txtCoinShop.text = Data.allCoin.ToString();

		// Checked every frame; once it is 1, the flag stays 1 for this panel.
		if(IAPController.checkBuyChar3 == 1){
			statusBuyChar3 = 1;
		}

		// Buy buttons are only ever hidden here, never shown again.
		if(statusBuyChar2 == 1){
			btBuyChar2.SetActive(false);
		}
		if(statusBuyChar3 == 1){
			btBuyChar3.SetActive(false);
		}

		// objChar needs at least three entries, since indices 0 to 2 are used directly.
		switch(numberObj){
			case 0:
				btPrev.interactable = false;
				btNext.interactable = true;
				objChar[0].SetActive(true);
				objChar[1].SetActive(false);
				objChar[2].SetActive(false);
				break;
			case 1:
				btPrev.interactable = true;
				btNext.interactable = true;
				objChar[0].SetActive(false);
				objChar[1].SetActive(true);
				objChar[2].SetActive(false);
				break;
			case 2:
				btPrev.interactable = true;
				btNext.interactable = false;
				objChar[0].SetActive(false);
				objChar[1].SetActive(false);
				objChar[2].SetActive(true);
				break;
		}

		// The selected character's button is disabled and labelled Selected in black; the others
		// read Select in yellow.
		switch(selectChar){
			case 0:
				txtSelect1.text = "Selected";
				txtSelect2.text = "Select";
				txtSelect3.text = "Select";
				txtSelect1.color = Color.black;
				txtSelect2.color = Color.yellow;
				txtSelect3.color = Color.yellow;
				btSelectChar1.interactable = false;
				btSelectChar2.interactable = true;
				btSelectChar3.interactable = true;
				break;
			case 1:
				txtSelect1.text = "Select";
				txtSelect2.text = "Selected";
				txtSelect3.text = "Select";
				txtSelect1.color = Color.yellow;
				txtSelect2.color = Color.black;
				txtSelect3.color = Color.yellow;
				btSelectChar1.interactable = true;
				btSelectChar2.interactable = false;
				btSelectChar3.interactable = true;
				break;
			case 2:
				txtSelect1.text = "Select";
				txtSelect2.text = "Select";
				txtSelect3.text = "Selected";
				txtSelect1.color = Color.yellow;
				txtSelect2.color = Color.yellow;
				txtSelect3.color = Color.black;
				btSelectChar1.interactable = true;
				btSelectChar2.interactable = true;
				btSelectChar3.interactable = false;
				break;
		}
	}
	
	public void ButtonNext(){
		// These bounds keep numberObj within 0 to 2, matching the cases in Update.
		if(numberObj < 2){
			SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
			numberObj++;
		}
	}
	public void ButtonPrev(){
		if(numberObj > 0){
			SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
			numberObj--;
		}
	}

	// BUY CHARACTER 2
	public void BuyChar2(){
		SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		// With 60000 coins the balance becomes 10000; below 50000 nothing happens and no message
		// is shown.
		if(Data.allCoin >= 50000){
			Data.allCoin = Data.allCoin - 50000;
			PlayerPrefs.SetInt("AllCoin", Data.allCoin);
			statusBuyChar2 = 1;
			PlayerPrefs.SetInt("statusBuyChar2", statusBuyChar2);
		}
	}

	// SELECT CHARACTER
	public void SelectChar1(){
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		// Saved at once so the next CheckSelectChar restores it.
		selectChar = 0;
		PlayerPrefs.SetInt("selectChar", selectChar);
	}

	public void SelectChar2(){
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		selectChar = 1;
		PlayerPrefs.SetInt("selectChar", selectChar);
	}

	public void SelectChar3(){
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		selectChar = 2;
		PlayerPrefs.SetInt("selectChar", selectChar);
	}
}
