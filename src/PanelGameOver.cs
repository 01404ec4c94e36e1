/*
 * Counts panel openings in static fields that last across scene loads; each opening shows an
 * interstitial ad, and the fifth opening shows the rating prompt.
 */
using UnityEngine;

public class PanelGameOver : MonoBehaviour {
	public static int numberDie = 0;
	public static int nuberRate;

	public GameObject panelRate;

	void Start () {
		panelRate.SetActive(false);
	}

	void Update () {
		// Moving the count to 6 keeps the prompt from reappearing in this session.
		if(nuberRate == 5){
			panelRate.SetActive(true);
			nuberRate = 6;
		}
	}

	void OnEnable () {
		numberDie++;
		nuberRate++;
		print(nuberRate);
		
		// numberDie is reset as soon as it reaches 1, so the ad runs on every enable.
		if(numberDie == 1){
			GoogleAdsControl.Instance.ShowInterestitial();
			numberDie = 0;
		}
	}

	public void ButtonYesRateGame(){
		panelRate.SetActive(false);
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvator.ninjaspirit");
	}

	public void ButtonNoRateGame(){
		panelRate.SetActive(false);
	}
}
