/*
 * Hides the banner, resets the time scale to 1, and loads MainMenu in the background while a
 * slider fills.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    public Slider slLoading;

	// Use this for initialization
	void Start ()
    {
        GoogleAdsControl.Instance.HideBanner();
        Time.timeScale = 1;
        StartCoroutine(DelayLoadingGame());
	}

    void FixedUpdate()
    {
        slLoading.value += Time.deltaTime;
    }

    IEnumerator DelayLoadingGame()
    { 
        AsyncOperation aop = Application.LoadLevelAsync("MainMenu");
        aop.allowSceneActivation = false;
        // The scene switch is held back until three seconds have passed.
        yield return new WaitForSeconds(3f);
        aop.allowSceneActivation = true;
    }
	
}
