/*
 * Runs the main menu. On start it shows the banner, resets the panels, and syncs the saved coin
 * and kill counters between PlayerPrefs and the static Data fields. Each button opens or closes
 * one panel, plays a click sound, toggles the banner and sets statusGame to that panel's code.
 * Update redraws the coin label and sends Escape through statusGame to the matching back method.
 * ButtonPlay loads the game scene in the background and lets it activate after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class MenuManager : MonoBehaviour {

    public GameObject panelSetting;
    public GameObject panelAchievement;
    public GameObject panelShop;
    public GameObject panelItem;
    public GameObject panelDelayStart;
    public GameObject panelIAP;
    public GameObject panelExit;

    public Text txtSound;
    public Text txtMusic;
    public Text txtCoinMenu;

    public Animator animCanvasMenu;

    bool isCheckLoadingMaingame;

    /// <summary>
    /// Kept so the game-scene load started in DelayStart can be released once its delay ends.
    /// </summary>
    AsyncOperation aop;

    /// <summary>
    /// Tells Escape which panel to close: 0 main screen, 1 shop, 2 achievement, 3 setting, 4 item.
    /// It is static, so it keeps its value across scene loads, which is why Start sets it back to
    /// 0.
    /// </summary>
    public static int statusGame;
    public GameObject particles;
    

	// Use this for initialization
	void Start () {
        GoogleAnalyticsV3.getInstance().LogScreen(Application.loadedLevelName + " MainMenu");
        GoogleAdsControl.Instance.ShowBanner();
        statusGame = 0;
        panelDelayStart.SetActive(false);
        InitzGame();

        // A saved value wins when the key exists. Otherwise the current Data value is written, so
        // the key exists from then on. The eight Check methods below repeat this pattern, each for
        // one kill counter.
        if (PlayerPrefs.HasKey("AllCoin"))
        {
            Data.allCoin = PlayerPrefs.GetInt("AllCoin");
        }
        else
        {
            PlayerPrefs.SetInt("AllCoin", Data.allCoin);
        }
        CheckAllKillNumber();
        CheckAllKillBoss1();
        CheckAllKillBoss2();
        CheckAllKillBoss3();
        CheckAllKillKiemsy();
        CheckAllKillAmsat();
        CheckAllKillThuongsy();
        CheckAllKillCungthu();
        
	}
    /// <summary>
    /// Loads the saved total kill count into Data, or stores Data's current value under the key on
    /// first run.
    /// </summary>
    void CheckAllKillNumber()
    {
        if (PlayerPrefs.HasKey("AllKillNumber"))
        {
            Data.allKillNumber = PlayerPrefs.GetInt("AllKillNumber");
        }
        else
        {
            PlayerPrefs.SetInt("AllKillNumber", Data.allKillNumber);
        }
    }
    void CheckAllKillBoss1()
    {
        if (PlayerPrefs.HasKey("AllKillBoss1"))
        {
            Data.allKillBoss1 = PlayerPrefs.GetInt("AllKillBoss1");
        }
        else
        {
            PlayerPrefs.SetInt("AllKillBoss1", Data.allKillBoss1);
        }
    }
    void CheckAllKillBoss2()
    {
        if (PlayerPrefs.HasKey("AllKillBoss2"))
        {
            Data.allKillBoss2 = PlayerPrefs.GetInt("AllKillBoss2");
        }
        else
        {
            PlayerPrefs.SetInt("AllKillBoss2", Data.allKillBoss2);
        }
    }
    void CheckAllKillBoss3()
    {
        if (PlayerPrefs.HasKey("AllKillBoss3"))
        {
            Data.allKillBoss3 = PlayerPrefs.GetInt("AllKillBoss3");
        }
        else
        {
            PlayerPrefs.SetInt("AllKillBoss3", Data.allKillBoss3);
        }
    }
    void CheckAllKillKiemsy()
    {
        if (PlayerPrefs.HasKey("AllKillKiemsy"))
        {
            Data.allKillKiemsy = PlayerPrefs.GetInt("AllKillKiemsy");
        }
        else
        {
            PlayerPrefs.SetInt("AllKillKiemsy", Data.allKillKiemsy);
        }
    }
    void CheckAllKillAmsat()
    {
        if (PlayerPrefs.HasKey("AllKillAmsat"))
        {
            Data.allKillAmsat = PlayerPrefs.GetInt("AllKillAmsat");
        }
        else
        {
            PlayerPrefs.SetInt("AllKillAmsat", Data.allKillAmsat);
        }
    }
    void CheckAllKillThuongsy()
    {
        if (PlayerPrefs.HasKey("AllKillThuongsy"))
        {
            Data.allKillThuongsy = PlayerPrefs.GetInt("AllKillThuongsy");
        }
        else
        {
            PlayerPrefs.SetInt("AllKillThuongsy", Data.allKillThuongsy);
        }
    }
    void CheckAllKillCungthu()
    {
        if (PlayerPrefs.HasKey("AllKillCungthu"))
        {
            Data.allKillCungthu = PlayerPrefs.GetInt("AllKillCungthu");
        }
        else
        {
            PlayerPrefs.SetInt("AllKillCungthu", Data.allKillCungthu);
        }
    }

    
    /// <summary>
    /// Returns the menu to its main state: particles on, saved character applied, and the exit,
    /// IAP, setting and achievement panels hidden. The shop and item panels are left as they are.
    /// </summary>
    public void InitzGame()
    {
        particles.SetActive(true);
        CheckSelectChar();
        panelExit.SetActive(false);
        panelIAP.SetActive(false);
        panelSetting.SetActive(false);
        panelAchievement.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
        // The label is rewritten every frame, so any change to Data.allCoin shows on the next
        // frame.
        txtCoinMenu.text = Data.allCoin.ToString();
        
        BackEsc();
	}
    public void YesExit()
    {
        Application.Quit();
    }
    public void NoExit()
    {
        panelExit.SetActive(false);
    }
    public void BackEsc()
    {
        // On the main screen (0), Escape toggles the exit prompt. In a panel it calls that panel's
        // back method, which also sets statusGame to 0. Codes outside 0 to 4 do nothing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (statusGame)
            {
                case 0:
                    if (panelExit.activeSelf)
                    {
                        panelExit.SetActive(false);
                    }
                    else
                    { 
                        panelExit.SetActive(true);
                    }
                    break;
                case 1:
                    ButtonBackShop();
                    break;
               case 2:
                    ButtonBackAchievement();
                    break;
               case 3:
                    ButtonBackSetting();
                    break;
               case 4:
                    ButtonBackItem();
                    break;
            }
        }
    }

    /// <summary>
    /// Uses the same load-or-store pattern as the counters, here for Panelshop.selectChar under the
    /// key selectChar.
    /// </summary>
    public void CheckSelectChar()
    {
        if (PlayerPrefs.HasKey("selectChar"))
        {
            Panelshop.selectChar = PlayerPrefs.GetInt("selectChar");
        }
        else
        {
            PlayerPrefs.SetInt("selectChar", Panelshop.selectChar);
        }
    }

    public void ButtonPlay()
    {
        // Particles and the item panel are hidden before the delayed load so they do not show
        // alongside the delay panel.
        particles.SetActive(false);
        panelItem.SetActive(false);
        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// The zero-second wait pushes the panel and the load to a later frame. Activation stays
    /// blocked for two seconds so the delay panel is visible for at least that long. If loading
    /// takes longer, the switch happens once the load finishes.
    /// </summary>
    IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(0f);
        panelDelayStart.SetActive(true);
        aop = Application.LoadLevelAsync("NinjaSpirit");
        aop.allowSceneActivation = false;
        yield return new WaitForSeconds(2f);
        aop.allowSceneActivation = true;
    }
    /// <summary>
    /// Each open method hides the banner, sets statusGame to its panel's code, plays the menu-hide
    /// animation and the click sound, then shows its panel. Each back method reverses these steps
    /// and sets statusGame to 0.
    /// </summary>
    public void ButtonSetting()
    {
        GoogleAdsControl.Instance.HideBanner();
        statusGame = 3;
        animCanvasMenu.Play("OffUIMenu");
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
        panelSetting.SetActive(true);
    }
    public void ButtonBackSetting()
    {
        GoogleAdsControl.Instance.ShowBanner();
        statusGame = 0;
        animCanvasMenu.Play("OnUIMenu");
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
        panelSetting.SetActive(false);
    }
    public void ButtonAchievement()
    {
        GoogleAnalyticsV3.getInstance().LogScreen("Click Achievement");
        GoogleAdsControl.Instance.HideBanner();
        statusGame = 2;
        animCanvasMenu.Play("OffUIMenu");
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
        panelAchievement.SetActive(true);
    }
    public void ButtonBackAchievement()
    {
        GoogleAdsControl.Instance.ShowBanner();
        statusGame = 0;
        animCanvasMenu.Play("OnUIMenu");
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
        panelAchievement.SetActive(false);
    }
    public void ButtonShop()
    {
        GoogleAnalyticsV3.getInstance().LogScreen("Click Shop");
        GoogleAdsControl.Instance.HideBanner();
        statusGame = 1;
        animCanvasMenu.Play("OffUIMenu");
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
        panelShop.SetActive(true);
    }
    public void ButtonBackShop()
    {
        GoogleAdsControl.Instance.ShowBanner();
        statusGame = 0;
        animCanvasMenu.Play("OnUIMenu");
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
        panelShop.SetActive(false);
    }
    /// <summary>
    /// Opens the item panel with code 4. ButtonPlay hides this same panel before loading the game.
    /// </summary>
    public void ButtonTouchToScreen()
    {
        GoogleAnalyticsV3.getInstance().LogScreen("Click ItemShop");
        GoogleAdsControl.Instance.HideBanner();
        statusGame = 4;
        animCanvasMenu.Play("OffUIMenu");
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
        panelItem.SetActive(true);
    }
    public void ButtonBackItem()
    {
        GoogleAdsControl.Instance.ShowBanner();
        statusGame = 0;
        animCanvasMenu.Play("OnUIMenu");
        SoundManager.GetInstance().StartMusic(SoundS.ButtonClick);
        panelItem.SetActive(false);
    }
    /// <summary>
    /// The IAP panel opens and closes without changing statusGame, so Escape while it is open
    /// behaves as on the main screen and toggles the exit prompt.
    /// </summary>
    public void ButtonIAP()
    {
        panelIAP.SetActive(true);
    }
    public void ButtonBackIAP()
    {
        panelIAP.SetActive(false);
    }
    /// <summary>
    /// Hands the store page address to Application.OpenURL.
    /// </summary>
    public void ButtonRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solvator.ninjaspirit");
    }

}
