/*
 * Runs the item shop. Each item button shows that item's description and price, stores the choice
 * in idItem, moves the highlight particle under the item's icon and greys the buy controls if the
 * item is owned. ButtonBuy charges the shared balance Data.allCoin, saves it to PlayerPrefs and
 * sets that item's static owned flag. Only the coin balance is written to PlayerPrefs in this
 * code; the owned flags live in static fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelItem : MonoBehaviour {

	public ParticleSystem parClick;
	public GameObject partic;
	public GameObject obJ1;
	public GameObject obJ2;
	public GameObject obJ3;
	public GameObject obJ4;
	public GameObject obJ5;

	/// <summary>
	/// Stays 0 until an item is chosen; ButtonBuy then matches no case and only plays the sound and
	/// animation.
	/// </summary>
	private int idItem;
	public static bool isItem1;
	public static bool isItem2;
	public static bool isItem3;
	public static bool isItem4;
	public static bool isItem5;

	public Text txtDes;
	public Text txtPrice;
	public Text txtWar;
	public Text txtCoinShop;
	public Animator anim;
	public Image btBuy;
	
	void Start () {
		// The click particles stay off until OnPar first highlights an item.
		parClick.enableEmission = false;
		CheckAllCoin();
	}
	
	void Update () {
		// Refreshed every frame so a purchase shows at once.
		txtCoinShop.text = Data.allCoin.ToString();
	}

	public void CheckAllCoin(){
		// Loads the saved balance if there is one; otherwise stores the current in-memory balance
		// as the first saved value.
		if(PlayerPrefs.HasKey("AllCoin")){
			Data.allCoin = PlayerPrefs.GetInt("AllCoin");
		}else{
			PlayerPrefs.SetInt("AllCoin", Data.allCoin);
		}
	}

	/// <summary>
	/// Preselects item 1 and turns the particles on; unlike ButtonItem1 it plays no click sound.
	/// </summary>
	public void OnPar(){
		idItem = 1;
		txtDes.text = "-50% duration poison trap";
		txtPrice.text = "700";
		parClick.enableEmission = true;
		// Only the parent changes here; PaticleClick zeroes the local position each frame, so the
		// effect snaps onto the new icon.
		partic.transform.parent = obJ1.transform;
		
		if(isItem1){
			btBuy.color = Color.gray;
			txtPrice.color = Color.gray;
		}else{
			btBuy.color = Color.white;
			txtPrice.color = Color.yellow;
		}
	}

	public void ButtonItem1(){
		
		SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		txtDes.text = "-50% duration poison trap";
		txtPrice.text = "700";
		idItem = 1;
		partic.transform.parent = obJ1.transform;

		if(isItem1){
			btBuy.color = Color.gray;
			txtPrice.color = Color.gray;
		}else{
			btBuy.color = Color.white;
			txtPrice.color = Color.yellow;
		}
	}

	public void ButtonItem2(){
		
		SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		txtDes.text = "Skill cooldown - 20%";
		txtPrice.text = "1200";
		idItem = 2;
		partic.transform.parent = obJ2.transform;
		
		if(isItem2){
			btBuy.color = Color.gray;
			txtPrice.color = Color.gray;
		}else{
			btBuy.color = Color.white;
			txtPrice.color = Color.yellow;
		}
	}

	public void ButtonItem3(){
		
		SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		txtDes.text = "+1 maximum health";
		txtPrice.text = "700";
		idItem = 3;
		partic.transform.parent = obJ3.transform;
		
		if(isItem3){
			btBuy.color = Color.gray;
			txtPrice.color = Color.gray;
		}else{
			btBuy.color = Color.white;
			txtPrice.color = Color.yellow;
		}
	}

	public void ButtonItem4(){
		
		SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		txtDes.text = "x2 collected coins";
		txtPrice.text = "400";
		idItem = 4;
		partic.transform.parent = obJ4.transform;
		
		if(isItem4){
			btBuy.color = Color.gray;
			txtPrice.color = Color.gray;
		}else{
			btBuy.color = Color.white;
			txtPrice.color = Color.yellow;
		}
	}

	public void ButtonItem5(){
		
		SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		txtDes.text = "Increased duration magnet 20%";
		txtPrice.text = "500";
		idItem = 5;
		partic.transform.parent = obJ5.transform;
		
		if(isItem5){
			btBuy.color = Color.gray;
			txtPrice.color = Color.gray;
		}else{
			btBuy.color = Color.white;
			txtPrice.color = Color.yellow;
		}
	}

	public void ButtonBuy(){
		SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
		anim.Play("txtWar");
		// Cleared first so that buying an owned item with enough coins leaves no message.
		txtWar.text = string.Empty;

		switch(idItem){
			case 1:
				// With 900 coins and item 1 unowned, the balance becomes 200 and is saved. The
				// price literal here must match the one shown by ButtonItem1.
				if(!isItem1 && Data.allCoin >= 700){
					Data.allCoin = Data.allCoin-700;
					PlayerPrefs.SetInt("AllCoin", Data.allCoin);
					isItem1 = true;
					txtWar.text = "Success";
					btBuy.color = Color.gray;
					txtPrice.color = Color.gray;
				}else if(Data.allCoin < 700){
					if(isItem1){
						txtWar.text = string.Empty;
					}else{
						txtWar.text = "Not Enough";
					}
				}
				break;
			case 2:
				// Each remaining case follows the same pattern, with its price literal matching
				// its ButtonItem text.
				if(!isItem2 && Data.allCoin >= 1200){
					isItem2 = true;
					Data.allCoin = Data.allCoin - 1200;
					PlayerPrefs.SetInt("AllCoin", Data.allCoin);
					txtWar.text = "Success";
					btBuy.color = Color.gray;
					txtPrice.color = Color.gray;
				}else if(Data.allCoin < 1200){
					if(isItem2){
						txtWar.text = string.Empty;
					}else{
						txtWar.text = "Not Enough";
					}
				}
				break;
			case 3:
				if(!isItem3 && Data.allCoin >= 700){
					isItem3 = true;
					Data.allCoin = Data.allCoin - 700;
					PlayerPrefs.SetInt("AllCoin", Data.allCoin);
					txtWar.text = "Success";
					btBuy.color = Color.gray;
					txtPrice.color = Color.gray;
				}else if(Data.allCoin < 700){
					if(isItem3){
						txtWar.text = string.Empty;
					}else{
						txtWar.text = "Not Enough";
					}
				}
				break;
			case 4:
				if(!isItem4 && Data.allCoin >= 400){
					isItem4 = true;
					Data.allCoin = Data.allCoin - 400;
					PlayerPrefs.SetInt("AllCoin", Data.allCoin);
					txtWar.text = "Success";
					btBuy.color = Color.gray;
					txtPrice.color = Color.gray;
				}else if(Data.allCoin < 400){
					if(isItem4){
						txtWar.text = string.Empty;
					}else{
						txtWar.text = "Not Enough";
					}
				}	
				break;
			case 5:
				if(!isItem5 && Data.allCoin >= 500){
					isItem5 = true;
					Data.allCoin = Data.allCoin - 500;
					PlayerPrefs.SetInt("AllCoin", Data.allCoin);
					txtWar.text = "Success";
					btBuy.color = Color.gray;
					txtPrice.color = Color.gray;
				}else if(Data.allCoin < 500){
					if(isItem5){
						txtWar.text = string.Empty;
					}else{
						txtWar.text = "Not Enough";
					}
				}
				break;
		}
	}
}
