/*
 * Runs a play session of the runner scene. Each frame it updates score, coins and kills on the
 * HUD, watches for an empty vitality bar, and drives the pause, revive and game-over flow.
 * MenuManager.statusGame records the session state: 5 playing, 6 paused, 7 game over, 10 revive
 * offer. Time.timeScale freezes or slows the game meanwhile. A revival is paid with lifetime coins
 * or granted after a rewarded ad; the hero is then moved back, made a ghost briefly and given a
 * partial vitality bar. Coins, lifetime kills and best score go to PlayerPrefs when the offer or
 * game over appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameController : MonoBehaviour
{
    public GameObject hitPanel;

    public Text txtScore;
    public Text txtKillnumber;
    public Text txtCoin;

    public Text txtNameKill;

    public Text txtKillOver;
    public Text txtCoinOver;
    public Text txtScoreOver;   
    public Text txtBestScore;
    public Text txtAllCoin;
    public Text txtAllCoinSvM;
    public Text txtTimerResume;
    public Text txtScoreSaveMe;
    public Text txtCoinSaveMe;
    public Text txtCheckIE;

    public GameObject panelGameOver;
    public GameObject panelSaveMe;
    public GameObject txtNotEnough;
    public GameObject bgCoin;
    public GameObject panelKillBoss;
    public GameObject panelPause;

    public Slider scoreBar;
    public Slider slideSaveMe;

    /// <summary>
    /// When true, Update stops filling the score bar, but Data.score keeps growing.
    /// </summary>
    public bool isCheckBoss;

    public GameObject nameKill;
    /// <summary>
    /// Length of the current multikill streak. It is counted and reset by NumBerKill.
    /// </summary>
    private int numKill;
    /// <summary>
    /// Countdown until the streak ends. It loses 0.02 per frame, not per second.
    /// </summary>
    private float timerKill;

    public Animator animTextKill;
    public Animator animCanVasUI;

    /// <summary>
    /// Map index read by BackGroundController and by SaveMe to choose the ground height.
    /// </summary>
    public int idMap;
    public int bestScore;
    public int timerResume;

    public static bool isCheckSound;

    /// <summary>
    /// Objects hidden by HineAll and shown again by ShowAll.
    /// </summary>
    public GameObject[] blackHoldObjectHine;
    public GameObject[] character;

    public GameObject specialKillAll;

    /// <summary>
    /// Revivals used in this run. Values 0, 1 and 2 select prices of 50, 300 and 500 coins; at 3,
    /// SaveMe goes straight to GameOver. It is an instance field, so reloading the scene starts it
    /// at 0.
    /// </summary>
    private int numberRevival;
    /// <summary>
    /// Set when a rewarded ad starts and cleared by FreeCoin. While true, ButtonSaveMe ignores
    /// presses, so coins are not spent during the ad.
    /// </summary>
    public bool isClickFreeVideo;

    private static GameController _gCtr;
    /// <summary>
    /// Finds the controller only while the cached reference is null. Because of Unity's null check
    /// on destroyed objects, it also searches again after the cached one is destroyed.
    /// </summary>
    public static GameController gCtr
    {
        get
        {
            if (_gCtr == null)
            {
                _gCtr = FindObjectOfType<GameController>();
            }
            return _gCtr;
        }
    }

    /// <summary>
    /// Sets up ads and activates the hero chosen in the shop before the first frame runs.
    /// </summary>
    void Awake()
    {
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        ChoeseChar();
    }
    
    /// <summary>
    /// Revival granted after a rewarded ad. HandleShowResult calls it for finished, skipped and
    /// failed results alike. Unlike HandlingCoinSave it takes no coins and also hides the game-over
    /// panel.
    /// </summary>
    public void FreeCoin()
    {
        isClickFreeVideo = false;
        GoogleAdsControl.isCheckAds = false;
        // Counting this revival moves the next coin price up a tier and brings SaveMe one step
        // closer to ending the run.
        numberRevival++;
        ResetItem();
        PlayerPrefs.SetInt("AllCoin", Data.allCoin);
        txtAllCoinSvM.text = PlayerPrefs.GetInt("AllCoin").ToString();
        // Resets the revive countdown to 400, clamped to the slider's range. SaveMe then takes 1
        // per frame at the next death.
        slideSaveMe.value = 400f;
        panelSaveMe.SetActive(false);
        switch (Panelshop.selectChar)
        {
            case 0:
                panelGameOver.SetActive(false);
                // Each hero gets its own refill level. It must be above 0, or Update would call
                // SaveMe again on the next frame.
                HearBar.heartBar.vitalityBar.fillAmount = 0.59f;
                Data.player.anim.Play("Revival");
                // Moves the hero 20 units left and 1.5 up in its local space to bring it back onto
                // the course.
                Data.player.transform.Translate(-20f, 1.5f, 0);
                Data.player.isGhost = true;
                // The ghost flag lasts 0.28 s of scaled time, set in DelayOffGhost.
                StartCoroutine(DelayOffGhost());
                break;
            case 1:
                panelGameOver.SetActive(false);
                HearBar.heartBar.vitalityBar.fillAmount = 0.89f;
                Data.player2.anim.Play("Revival");
                Data.player2.transform.Translate(-20f, 1.5f, 0);
                Data.player2.isGhost = true;
                StartCoroutine(DelayOffGhost());
                break;
            case 2:
                panelGameOver.SetActive(false);
                HearBar.heartBar.vitalityBar.fillAmount = 0.79f;
                Data.player3.anim.Play("Revival");
                Data.player3.transform.Translate(-20f, 1.5f, 0);
                Data.player3.isGhost = true;
                StartCoroutine(DelayOffGhost());
                break;
        }
    }

    public void ShowRewardedAd()
    {
        StartCoroutine(CheckIE());
    }

    /// <summary>
    /// Checks connectivity by fetching a web page first. Any error shows the message in the same
    /// text used for a short balance.
    /// </summary>
    IEnumerator CheckIE()
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            txtCheckIE.text = "Internet connection not found";
            txtNotEnough.SetActive(true);
        }
        else
        {
            // If no rewarded video is ready, nothing happens and no message is shown.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                isClickFreeVideo = true;
                GoogleAdsControl.isCheckAds = true;
                // The callback runs FreeCoin once the ad closes, whatever the outcome.
                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                FreeCoin();
                break;
            case ShowResult.Skipped:
                FreeCoin();
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                FreeCoin();
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    /// <summary>
    /// Puts the session into state 5 and hides every panel. It also registers this instance in
    /// Data.gameControl and loads the best score and the lifetime coin balance before resetting the
    /// run values.
    /// </summary>
    void Start()
    {
        GoogleAdsControl.Instance.HideBanner();
        GoogleAnalyticsV3.getInstance().LogScreen(Application.loadedLevelName + "NinjaSpirit");
        MenuManager.statusGame = 5;
        timerKill = 1.5f;
        isClickFreeVideo = false;
        panelPause.SetActive(false);
        panelGameOver.SetActive(false);
        panelSaveMe.SetActive(false);
        bgCoin.SetActive(false);
        txtNotEnough.SetActive(false);
        Data.gameControl = this;
        bestScore = PlayerPrefs.GetInt("BestScore", 0);
        // On the first run no key exists, so the default Data.allCoin of 1000 is stored rather
        // than read.
        if (PlayerPrefs.HasKey("AllCoin"))
        {
            Data.allCoin = PlayerPrefs.GetInt("AllCoin");
        }
        else
        {
            PlayerPrefs.SetInt("AllCoin", Data.allCoin);
        }
        ResetGame();
    }

    /// <summary>
    /// All three cases do the same thing, so the chosen hero must be at the same index in
    /// character. A selectChar outside 0 to 2 activates no hero.
    /// </summary>
    public void ChoeseChar()
    {
        switch (Panelshop.selectChar)
        {
            case 0:
                character[Panelshop.selectChar].SetActive(true);
                break;
            case 1:
                character[Panelshop.selectChar].SetActive(true);
                break;
            case 2:
                character[Panelshop.selectChar].SetActive(true);
                break;
        }
    }

    public void ResetGame()
    {
        bgCoin.SetActive(false);
        Data.isGameOver = false;
        // Time.timeScale is global and survives scene loads. Retry and Menu load scenes while it
        // may still be 0, and this line restores normal speed.
        Time.timeScale = 1;
        Data.score = 0;
        Data.coin = 0;
        Data.killNumber = 0;
        Data.isKillBoss = false;
        BossController.isStatusBoss = false;
    }

    /// <summary>
    /// Plays the UI animation once per element, so an empty array plays no animation at all.
    /// </summary>
    public void HineAll()
    {
        foreach(GameObject i in blackHoldObjectHine)
        {
            animCanVasUI.Play("OffUI2");
            i.SetActive(false);
        }
    }

    public void ShowAll()
    {
        foreach (GameObject i in blackHoldObjectHine)
        {
            animCanVasUI.Play("OnUI2");
            i.SetActive(true);
        }
    }

    /// <summary>
    /// Update runs even at timeScale 0, so the pause keys, Escape and the SaveMe countdown keep
    /// working while the game is frozen.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Home))
        {
            ButtonPause();
            Debug.LogError("pausegame");
        }

        if (Input.GetKeyDown(KeyCode.Menu))
        {
            ButtonPause();
            Debug.LogError("pausegame");
        }

        BackEscGamePlay();

        NumBerKill();

        // Adds 0.1 per frame, not per second, so scoring depends on frame rate: at 60 fps that is
        // about 6 points per second. Nothing is added while paused (0) or during the resume
        // countdown (0.001).
        if (!Data.isGameOver && Time.timeScale == 1)
        {
            Data.score += 0.1f;
            if (!isCheckBoss)
            {
                scoreBar.value += 0.10f;
            }
            else
            {
                scoreBar.value += 0;
            }
        }

        txtCoin.text = Data.coin.ToString();
        txtScore.text = ((int)Data.score).ToString();
        txtKillnumber.text = Data.killNumber.ToString();

       

        // An exact zero check. SaveMe is called every frame while the bar stays empty, and that is
        // what advances the revive countdown.
        if(HearBar.heartBar.vitalityBar.fillAmount == 0)
        {
           SaveMe();
        }
        if (Data.isKillBoss)
        {
            bgCoin.SetActive(true);
        }
        else
        {
            bgCoin.SetActive(false);
        }      
    }

    /// <summary>
    /// Pauses the game when Unity reports an application pause change, unless an ad is on screen:
    /// isCheckAds is set before showing a rewarded video.
    /// </summary>
    void OnApplicationPause()
    {
        if (!GoogleAdsControl.isCheckAds)
        {
            ButtonPause();
        }
    }

    public void BackEscGamePlay()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // statusGame drives Escape: 5 means playing and pauses, 6 means paused and resumes, 7
            // means game over and returns to the menu. SaveMe's state 10 makes Escape do nothing
            // until the revived hero's AfferSVMe sets 5 again.
            switch (MenuManager.statusGame)
            {
                case 5:                   
                    ButtonPause();
                    break;
                case 6:
                    ButtonResume();
                    break;
                case 7:
                    ButtonMenu();
                    break;
            }
        }
    }

    /// <summary>
    /// Starts at 1.5 and loses 0.02 per frame, so a streak lasts about 75 frames after the last
    /// kill. Example: kills on frames 0 and 30 give numKill 2 and "Double Kill". With no further
    /// kill, numKill returns to 0 about 75 frames after frame 30.
    /// </summary>
    public void NumBerKill()
    {
        timerKill -= .02f;
        if (timerKill <= 0)
        {
            numKill = 0;
            timerKill = 1.5f;
        }
        else if (Data.isCheckMultiKill)
        {
            timerKill = 1.5f;
            numKill++;
            Data.isCheckMultiKill = false;
        }

        // isCheckSound is static and is set right after the switch, so one announcement plays
        // until other code clears it. A numKill of 0 or above 6 announces nothing.
        if (!isCheckSound)
        {
            switch (numKill)
            {
                case 1:
                    txtNameKill.text = string.Empty;
                    break;
                case 2:
                    SoundManager.GetInstance().StartMusic(SoundS.DoubleKill);
                    txtNameKill.text = "Double Kill";
                    animTextKill.Play("namekill");
                    break;
                case 3:
                    SoundManager.GetInstance().StartMusic(SoundS.TripleKill);
                    txtNameKill.text = "Triple Kill";
                    animTextKill.Play("namekill");
                    break;
                case 4:
                    SoundManager.GetInstance().StartMusic(SoundS.QuadraKill);
                    txtNameKill.text = "Quadra Kill";
                    animTextKill.Play("namekill");
                    break;
                case 5:
                    SoundManager.GetInstance().StartMusic(SoundS.PentaKill);
                    txtNameKill.text = "Panta Kill";
                    animTextKill.Play("namekill");
                    break;
                case 6:
                    SoundManager.GetInstance().StartMusic(SoundS.LeagenKill);
                    txtNameKill.text = "Legendary Kill";
                    animTextKill.Play("namekill");
                    break;
            }
            isCheckSound = true;
        }
    }

    public void ShowHitPanel()
    {
        StartCoroutine(DelayHide());
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so the 0.4 s flash does not end while timeScale is 0.
    /// SaveMe therefore hides the panel itself.
    /// </summary>
    IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(0f);
        hitPanel.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        hitPanel.SetActive(false);
    }

    /// <summary>
    /// Runs every frame while the vitality bar is empty. It shows the price for the current tier
    /// and repeats the death setup each time: freeze, death animation, HUD hidden, panel shown. It
    /// then moves the countdown one step.
    /// </summary>
    private void SaveMe()
    {
        switch (numberRevival)
        {
            case 0: txtCoinSaveMe.text = "50"; break;
            case 1: txtCoinSaveMe.text = "300"; break;
            case 2: txtCoinSaveMe.text = "500"; break;
        }
        if (numberRevival < 3)
        {
            MenuManager.statusGame = 10;
            HineEffectGameover();
            // On maps 0 and 2 the hero sinks toward y = -1.8, and on maps 1 and 3 toward y = -2.5,
            // moving 1% of the gap per frame. Example: from y = 1.2, one call gives 1.2 + (-1.8 -
            // 1.2) * 0.01 = 1.17. Maps 4 and 5 leave the hero in place.
            if (idMap == 0 || gCtr.idMap == 2)
            {
                switch (Panelshop.selectChar)
                {
                    case 0:
                        Data.player.transform.position = Vector3.Lerp(Data.player.transform.position, new Vector3(Data.player.transform.position.x, -1.8f, Data.player.transform.position.z), .01f);
                        break;
                    case 1:
                        Data.player2.transform.position = Vector3.Lerp(Data.player2.transform.position, new Vector3(Data.player2.transform.position.x, -1.8f, Data.player2.transform.position.z), .01f);
                        break;
                    case 2:
                        Data.player3.transform.position = Vector3.Lerp(Data.player3.transform.position, new Vector3(Data.player3.transform.position.x, -1.8f, Data.player3.transform.position.z), .01f);
                        break;
                }
            }
            if (gCtr.idMap == 1 || gCtr.idMap == 3)
            {
                switch (Panelshop.selectChar)
                {
                    case 0:
                        Data.player.transform.position = Vector3.Lerp(Data.player.transform.position, new Vector3(Data.player.transform.position.x, -2.5f, Data.player.transform.position.z), .01f);
                        break;
                    case 1:
                        Data.player2.transform.position = Vector3.Lerp(Data.player2.transform.position, new Vector3(Data.player2.transform.position.x, -2.5f, Data.player2.transform.position.z), .01f);
                        break;
                    case 2:
                        Data.player3.transform.position = Vector3.Lerp(Data.player3.transform.position, new Vector3(Data.player3.transform.position.x, -2.5f, Data.player3.transform.position.z), .01f);
                        break;
                }
            }
            hitPanel.SetActive(false);
            // Freezes physics and scaled-time coroutines, while Update and this method keep
            // running.
            Time.timeScale = 0;
            switch (Panelshop.selectChar)
            {             
                case 0:
                    if (Data.isUpChao)
                    {
                        Data.player.anim.Play("ChaoDead");
                    }
                    else
                    {
                        Data.player.anim.Play("Dead");
                    }
                    Data.player.CheckButtonFales();
                    break;
                case 1:
                    if (Data.isUpChao)
                    {
                        Data.player2.anim.Play("ChaoDead");
                    }
                    else
                    {
                        Data.player2.anim.Play("Dead");
                    }
                    Data.player2.CheckButtonFales();
                    break;
                case 2:
                    if (Data.isUpChao)
                    {
                        Data.player3.anim.Play("ChaoDead");
                    }
                    else
                    {
                        Data.player3.anim.Play("Dead");
                    }
                    Data.player3.CheckButtonFales();
                    break;
            }           
            animCanVasUI.Play("OffUI");
            Data.isGameOver = true;
            panelSaveMe.SetActive(true);
            // Stores the balance so that the figure shown on the revive panel is the saved one.
            PlayerPrefs.SetInt("AllCoin", Data.allCoin);
            txtScoreSaveMe.text = "Score: " + (int)Data.score;
            txtAllCoinSvM.text = PlayerPrefs.GetInt("AllCoin").ToString();
            // Counts down once per frame. When the slider value reaches exactly 0, the offer
            // closes and GameOver runs.
            slideSaveMe.value -= 1;
            if (slideSaveMe.value == 0)
            {
                panelSaveMe.SetActive(false);
                GameOver();
            }
        }
        else
        {
            // After three revivals there is no offer, and the run ends directly.
            GameOver();
        }
    }

    public void HineEffectGameover()
    {
        switch (Panelshop.selectChar)
        {
            case 0: Data.player.jumpSmoke.SetActive(false); break;
            case 1: Data.player2.jumpSmoke.SetActive(false); break;
            case 2: Data.player3.jumpSmoke.SetActive(false); break;
        }
    }

    /// <summary>
    /// Coin-paid revival. It restores the hero the same way FreeCoin does but leaves the game-over
    /// panel as it is.
    /// </summary>
    public void HandlingCoinSave()
    {
        GoogleAdsControl.Instance.HideBanner();
        ResetItem();
        numberRevival++;
        // ButtonSaveMe has already taken the tier price before calling this method.
        PlayerPrefs.SetInt("AllCoin", Data.allCoin);
        txtAllCoinSvM.text = PlayerPrefs.GetInt("AllCoin").ToString();
        slideSaveMe.value = 400f;
        panelSaveMe.SetActive(false);
        switch (Panelshop.selectChar)
        {
            case 0:
                HearBar.heartBar.vitalityBar.fillAmount = 0.59f;
                Data.player.anim.Play("Revival");
                Data.player.transform.Translate(-20f, 1.5f, 0);
                Data.player.isGhost = true;
                StartCoroutine(DelayOffGhost());
                break;
            case 1:
                HearBar.heartBar.vitalityBar.fillAmount = 0.89f;
                Data.player2.anim.Play("Revival");
                Data.player2.transform.Translate(-20f, 1.5f, 0);
                Data.player2.isGhost = true;
                StartCoroutine(DelayOffGhost());
                break;
            case 2:
                HearBar.heartBar.vitalityBar.fillAmount = 0.79f;
                Data.player3.anim.Play("Revival");
                Data.player3.transform.Translate(-20f, 1.5f, 0);
                Data.player3.isGhost = true;
                StartCoroutine(DelayOffGhost());
                break;
        }
    }

    /// <summary>
    /// Deducts the tier price only when the balance covers it; otherwise it shows "Not Enough".
    /// Example: a balance of 320 on the second revival (numberRevival 1) passes the 300 check and
    /// leaves 20, which HandlingCoinSave saves. numberRevival 3 or more matches no case.
    /// </summary>
    public void ButtonSaveMe()
    {
        if (!isClickFreeVideo)
        {
            switch (numberRevival)
            {
                case 0:
                    if (Data.allCoin >= 50)
                    {
                        Data.allCoin = Data.allCoin - 50;
                        HandlingCoinSave();
                    }
                    else
                    {
                        txtNotEnough.SetActive(true);
                        txtCheckIE.text = "Not Enough";
                    }
                    break;
                case 1:
                    if (Data.allCoin >= 300)
                    {
                        Data.allCoin = Data.allCoin - 300;
                        HandlingCoinSave();
                    }
                    else
                    {
                        txtNotEnough.SetActive(true);
                        txtCheckIE.text = "Not Enough";
                    }
                    break;
                case 2:
                    if (Data.allCoin >= 500)
                    {
                        Data.allCoin = Data.allCoin - 500;
                        HandlingCoinSave();
                    }
                    else
                    {
                        txtNotEnough.SetActive(true);
                        txtCheckIE.text = "Not Enough";
                    }
                    break;
            }
        }      
    }

    /// <summary>
    /// Reads selectChar again after the wait and clears the ghost flag on that hero. The wait is in
    /// scaled time.
    /// </summary>
    IEnumerator DelayOffGhost()
    {
        yield return new WaitForSeconds(0.28f);
        switch (Panelshop.selectChar)
        {
            case 0:
                Data.player.isGhost = false;
                break;
            case 1:
                Data.player2.isGhost = false;
                break;
            case 2:
                Data.player3.isGhost = false;
                break;
        }
    }

    /// <summary>
    /// Ends the run: state 7 makes Escape go to the menu. It freezes time, plays the death
    /// animation, saves lifetime totals and coins, and fills the game-over panel.
    /// </summary>
    private void GameOver()
    {
        GoogleAdsControl.Instance.HideBanner();
        GoogleAnalyticsV3.getInstance().LogScreen("Game Over");
        MenuManager.statusGame = 7;
        Time.timeScale = 0;       
        switch (Panelshop.selectChar)
        {
            case 0:
                if (Data.isUpChao)
                {
                    Data.player.anim.Play("ChaoDead");
                }
                else
                {
                    Data.player.anim.Play("Dead");
                }
                Data.player.CheckButtonFales();
                break;
            case 1:
                if (Data.isUpChao)
                {
                    Data.player2.anim.Play("ChaoDead");
                }
                else
                {
                    Data.player2.anim.Play("Dead");
                }
                Data.player2.CheckButtonFales();
                break;
            case 2:
                if (Data.isUpChao)
                {
                    Data.player3.anim.Play("ChaoDead");
                }
                else
                {
                    Data.player3.anim.Play("Dead");
                }
                Data.player3.CheckButtonFales();
                break;
        }                     
        Data.isGameOver = true;
        panelGameOver.SetActive(true);
        txtKillOver.text = Data.killNumber.ToString();
        PlayerPrefs.SetInt("AllKillNumber", Data.allKillNumber);
        PlayerPrefs.SetInt("AllKillKiemsy", Data.allKillKiemsy);
        PlayerPrefs.SetInt("AllKillAmsat", Data.allKillAmsat);
        PlayerPrefs.SetInt("AllKillThuongsy", Data.allKillThuongsy);
        PlayerPrefs.SetInt("AllKillCungthu", Data.allKillCungthu);
        txtCoinOver.text = Data.coin.ToString();      
        txtScoreOver.text = ((int)Data.score).ToString();
        PlayerPrefs.SetInt("AllCoin", Data.allCoin);
        txtAllCoin.text = PlayerPrefs.GetInt("AllCoin").ToString();
        // bestScore is read once in Start, and the stored value is replaced only when beaten.
        // Example: bestScore 120 and a score of 134.7 save 134.
        if (bestScore < (int)Data.score)
        {
            PlayerPrefs.SetInt("BestScore", (int)Data.score);
        }
        txtBestScore.text = PlayerPrefs.GetInt("BestScore").ToString();
    }

    /// <summary>
    /// Clears every item flag before a revival or before leaving the scene.
    /// </summary>
    public void ResetItem()
    {
        PanelItem.isItem1 = false;
        PanelItem.isItem2 = false;
        PanelItem.isItem3 = false;
        PanelItem.isItem4 = false;
        PanelItem.isItem5 = false;
    }

    public void ButtonRetry()
    {
        GoogleAdsControl.Instance.HideBanner();
        ResetItem();
        // Reloads the game scene. The new controller's Start and ResetGame restore time and the
        // run values.
        Application.LoadLevel("NinjaSpirit");
    }

    public void ButtonMenu()
    {
        GoogleAdsControl.Instance.HideBanner();
        ResetItem();
        Application.LoadLevel("LoadingScene");
    }

    public void ButtonPause()
    {
        GoogleAnalyticsV3.getInstance().LogScreen("Pause Game");
        GoogleAdsControl.Instance.ShowBanner();
        // State 6 makes the next Escape resume the game.
        MenuManager.statusGame = 6;
        animCanVasUI.Play("OffUI");
        Time.timeScale = 0;
        if (Data.isSpecialSkill)
        {
            SoundManager.GetInstance().StopMusic(SoundS.Soundno);
        }
        panelPause.SetActive(true);
    }

    /// <summary>
    /// Sets state 5 right away, so Escape during the countdown pauses again. timeScale is 0.001
    /// rather than 1, so the game barely moves while the countdown shows.
    /// </summary>
    public void ButtonResume()
    {
        GoogleAdsControl.Instance.HideBanner();
        MenuManager.statusGame = 5;
        txtTimerResume.enabled = true;
        timerResume = 3;
        txtTimerResume.text = timerResume.ToString();
        animCanVasUI.Play("OnUI");
        panelPause.SetActive(false);
        Time.timeScale = .001f;
        StartCoroutine(DelayResume());
    }

    IEnumerator DelayResume()
    {
        // Waits are in scaled time: at timeScale 0.001, each 0.0005 s wait lasts about 0.5 s of
        // real time, so the 3, 2, 1 countdown takes about 1.5 s.
        yield return new WaitForSeconds(.0005f);
        timerResume = 2;
        txtTimerResume.text = timerResume.ToString();
        yield return new WaitForSeconds(.0005f);
        timerResume = 1;
        txtTimerResume.text = timerResume.ToString();
        yield return new WaitForSeconds(.0005f);
        txtTimerResume.enabled = false;
        GoogleAnalyticsV3.getInstance().LogScreen("Resume Game");
        Time.timeScale = 1f;
        if (Data.isSpecialSkill)
        {
            SoundManager.GetInstance().StartMusic(SoundS.Soundno);
        }
    }
}
