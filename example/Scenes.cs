/*
 * Registers one builder for each scene name with Engine; each builder creates that scene's objects
 * and fills the scripts' public fields directly. Engine.LoadScene runs a builder with waking held
 * back, and only afterwards calls Awake and OnEnable on the active root trees, so every field set
 * here is already in place when a script first runs. MainMenu builds the SoundManager first, then
 * the canvas with MenuManager and its panels, and passes the shop and item panels to Shop and
 * Items, which add the panel behaviours and their children.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes the scripts load, built as the host's scene files would hold them: "LoadingScene",
/// "MainMenu" and the gameplay scene that GameController.ButtonRetry loads (GameScene.cs).
/// </summary>
public static partial class Scenes
{
    /// <summary>The gameplay scene's name, as GameController.ButtonRetry and MenuManager load it.</summary>
    public const string Gameplay = "NinjaSpirit";

    /// <summary>
    /// Must run before Engine.LoadScene is asked for any of these names, because LoadScene looks
    /// the builder up with the dictionary indexer, and a name that was never registered throws
    /// KeyNotFoundException.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("LoadingScene", Loading);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene(Gameplay, Game);
    }

    /// <summary>
    /// The slider is made a child of the Loading object, and the field is assigned before the load
    /// wakes Loading.
    /// </summary>
    static void Loading()
    {
        Loading loading = Build.Add<Loading>("Loading");
        loading.slLoading = Build.Add<Slider>("slLoading", loading.transform);
        loading.slLoading.maxValue = 3;
    }

    /// <summary>One AudioSource for each SoundS value, its clip named after the sound.</summary>
    static SoundManager Sounds()
    {
        SoundManager sound = Build.Add<SoundManager>("SoundManager");
        sound.music = Source("Music", sound.transform);
        // Enum.GetNames returns names in order of value, and SoundS declares no explicit values,
        // so index i matches (int)SoundS. For example, Coin is the fourth value, 3, so sounds[3]
        // is the source named "Coin" that StartMusic(SoundS.Coin) plays.
        string[] names = Enum.GetNames(typeof(SoundS));
        sound.sounds = new AudioSource[names.Length];
        for (int i = 0; i < names.Length; i++) sound.sounds[i] = Source(names[i], sound.transform);
        return sound;
    }

    static AudioSource Source(string name, Transform parent)
    {
        AudioSource source = Build.Add<AudioSource>(name, parent);
        // The clip takes the sound's name, so AudioSource.Play prints that name when the sound
        // plays.
        source.clip = new AudioClip { name = name };
        return source;
    }

    static void MainMenu()
    {
        // The returned manager is not kept here; scripts reach it through
        // SoundManager.GetInstance. The Loading scene builds no SoundManager.
        Sounds();
        Transform canvas = Build.Obj("Canvas").transform;
        MenuManager menu = Build.Add<MenuManager>("MenuManager", canvas);
        menu.animCanvasMenu = menu.gameObject.AddComponent<Animator>();
        menu.txtCoinMenu = Build.Add<Text>("txtCoinMenu", canvas);
        Build.Button("ButtonPlay", canvas, menu.ButtonPlay);
        Build.Button("ButtonSetting", canvas, menu.ButtonSetting);
        Build.Button("ButtonAchievement", canvas, menu.ButtonAchievement);
        Build.Button("ButtonShop", canvas, menu.ButtonShop);
        Build.Button("ButtonTouchToScreen", canvas, menu.ButtonTouchToScreen);
        Build.Button("ButtonIAP", canvas, menu.ButtonIAP);
        Build.Button("ButtonRate", canvas, menu.ButtonRate);

        menu.panelSetting = Build.Obj("panelSetting", canvas);
        menu.txtSound = Build.Add<Text>("txtSound", menu.panelSetting.transform);
        menu.txtMusic = Build.Add<Text>("txtMusic", menu.panelSetting.transform);
        Build.Button("ButtonBackSetting", menu.panelSetting.transform, menu.ButtonBackSetting);
        menu.panelAchievement = Build.Obj("panelAchievement", canvas);
        Build.Button("ButtonBackAchievement", menu.panelAchievement.transform, menu.ButtonBackAchievement);
        menu.panelIAP = Build.Obj("panelIAP", canvas);
        Build.Button("ButtonBackIAP", menu.panelIAP.transform, menu.ButtonBackIAP);
        menu.panelExit = Build.Obj("panelExit", canvas);
        Build.Button("YesExit", menu.panelExit.transform, menu.YesExit);
        Build.Button("NoExit", menu.panelExit.transform, menu.NoExit);
        menu.panelDelayStart = Build.Obj("panelDelayStart", canvas);
        menu.particles = Build.Obj("particles", canvas);

        menu.panelShop = Build.Obj("panelShop", canvas);
        // The shop panel starts inactive. Engine.Awaken walks only active children, so Panelshop,
        // which is added at the next step, is not woken by the load. It first runs when the panel
        // is switched on.
        menu.panelShop.SetActive(false);
        // Shop reads menu.panelShop, so it has to come after that field is assigned.
        Shop(menu);
        menu.panelItem = Build.Obj("panelItem", canvas);
        // Like the shop panel, the item panel starts inactive, so PanelItem stays asleep until the
        // panel is shown.
        menu.panelItem.SetActive(false);
        Build.Button("ButtonBackItem", menu.panelItem.transform, menu.ButtonBackItem);
        Items(menu.panelItem.transform);
    }

    static void Shop(MenuManager menu)
    {
        Transform panel = menu.panelShop.transform;
        Panelshop shop = panel.gameObject.AddComponent<Panelshop>();
        Build.Button("ButtonBackShop", panel, menu.ButtonBackShop);
        // The array order fixes the indices the buy and select buttons below rely on: Hero1 is 0,
        // Hero2 is 1, Hero3 is 2.
        shop.objChar = new[] { Build.Obj("Hero1", panel), Build.Obj("Hero2", panel), Build.Obj("Hero3", panel) };
        shop.btNext = Build.Button("ButtonNext", panel, shop.ButtonNext);
        shop.btPrev = Build.Button("ButtonPrev", panel, shop.ButtonPrev);
        shop.txtCoinShop = Build.Add<Text>("txtCoinShop", panel);
        shop.btBuyChar2 = Build.Button("BuyChar2", shop.objChar[1].transform, shop.BuyChar2).gameObject;
        // The third hero's buy button gets the menu's ButtonIAP method, not a Panelshop method.
        shop.btBuyChar3 = Build.Button("BuyChar3", shop.objChar[2].transform, menu.ButtonIAP).gameObject;
        shop.btSelectChar1 = Build.Button("SelectChar1", shop.objChar[0].transform, shop.SelectChar1);
        shop.btSelectChar2 = Build.Button("SelectChar2", shop.objChar[1].transform, shop.SelectChar2);
        shop.btSelectChar3 = Build.Button("SelectChar3", shop.objChar[2].transform, shop.SelectChar3);
        shop.txtSelect1 = Build.Add<Text>("txtSelect1", shop.btSelectChar1.transform);
        shop.txtSelect2 = Build.Add<Text>("txtSelect2", shop.btSelectChar2.transform);
        shop.txtSelect3 = Build.Add<Text>("txtSelect3", shop.btSelectChar3.transform);
    }

    static void Items(Transform panel)
    {
        PanelItem item = panel.gameObject.AddComponent<PanelItem>();
        item.obJ1 = Build.Button("ButtonItem1", panel, item.ButtonItem1).gameObject;
        item.obJ1.GetComponent<Button>().onClick.AddListener(item.OnPar);   // item 1 also lights the marker
        item.obJ2 = Build.Button("ButtonItem2", panel, item.ButtonItem2).gameObject;
        item.obJ3 = Build.Button("ButtonItem3", panel, item.ButtonItem3).gameObject;
        item.obJ4 = Build.Button("ButtonItem4", panel, item.ButtonItem4).gameObject;
        item.obJ5 = Build.Button("ButtonItem5", panel, item.ButtonItem5).gameObject;
        item.partic = Build.Obj("partic", panel);
        item.partic.AddComponent<PaticleClick>();
        item.parClick = item.partic.AddComponent<ParticleSystem>();
        item.txtDes = Build.Add<Text>("txtDes", panel);
        item.txtPrice = Build.Add<Text>("txtPrice", panel);
        item.txtWar = Build.Add<Text>("txtWar", panel);
        // The item panel's coin text is stored in the field txtCoinShop, but its object is named
        // "txtCoinItem".
        item.txtCoinShop = Build.Add<Text>("txtCoinItem", panel);
        item.anim = item.gameObject.AddComponent<Animator>();
        // btBuy holds the Image. The Button is added to the same object, and its click goes to
        // item.ButtonBuy.
        item.btBuy = Build.Add<Image>("ButtonBuy", panel);
        item.btBuy.gameObject.AddComponent<Button>().onClick.AddListener(item.ButtonBuy);
    }
}
