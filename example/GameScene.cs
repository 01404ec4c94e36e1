/*
 * Builds the hero side of the gameplay scene from code, in an order that later steps rely on. Game
 * makes the camera and the GameController, then has Hud, Panels and Backgrounds fill the canvas
 * and the world with the objects the controller is wired to. A HeroKit gathers what the three
 * heroes share: the skill buttons Hud returns, the coin background's Animator and the projectile
 * prefabs. Each hero builder wires its own fields, has Wire set the shared ones, and calls
 * Build.Fill last, so only fields still empty get blank placeholders.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay scene, hero side: the controller and its panels, the three heroes, their skills and
/// projectiles, the roads and backgrounds of the three map sets, the camera, coins and pickups.
/// The enemy side is built by EnemySide (GameEnemies.cs).
/// </summary>
public static partial class Scenes
{
    /// <summary>What the three heroes share: skill buttons, the coin background and prefabs.</summary>
    class HeroKit
    {
        /// <summary>
        /// The four skill buttons in the order Hud returns them (slash, throw, special,
        /// transfigure); every hero gets this same array as btnGame.
        /// </summary>
        public Button[] buttons;
        /// <summary>
        /// The Animator added to gc.bgCoin; all three heroes receive this one instance.
        /// </summary>
        public Animator animCoin;
        /// <summary>
        /// Prefabs built once in Game and handed to all three heroes, so every hero throws and
        /// fires copies of the same objects.
        /// </summary>
        public GameObject throwBullet, throwChaoBullet, specialKillAll, specialBullet;
    }

    /// <summary>
    /// Order matters here: Hud must run before the kit is made because it supplies kit.buttons,
    /// bgCoin must exist before its Animator goes into the kit, and the heroes are built only once
    /// the kit is complete.
    /// </summary>
    static void Game()
    {
        Sounds();
        Camera cam = Build.Add<Camera>("MainCamera");
        cam.tag = "MainCamera";
        // The camera's x of 0.65 matches Layer's default x, so the scrolling layers start centred
        // in view; z -10 keeps it in front of everything built at z 0.
        cam.transform.position = new Vector3(0.65f, 0, -10);
        cam.gameObject.AddComponent<MainCam>();

        GameController gc = Build.Add<GameController>("GameController");
        Transform canvas = Build.Obj("Canvas").transform;
        gc.animCanVasUI = canvas.gameObject.AddComponent<Animator>();
        Button[] skills = Hud(gc, canvas);
        Panels(gc, canvas);

        Backgrounds();
        // bgCoin is a top-level Layer tagged BackGroundCoin, hidden at once and shown only when
        // the controller activates it.
        gc.bgCoin = Layer("bgCoin", "BackGroundCoin", null, 0.65f, 0);
        gc.bgCoin.SetActive(false);
        var kit = new HeroKit
        {
            buttons = skills,
            animCoin = gc.bgCoin.AddComponent<Animator>(),
            throwBullet = Projectile("Throw", "throw", 0.6f, 0.6f),
            throwChaoBullet = Projectile("ThrowChao", "throwchao", 2.5f, 1.5f),
            specialKillAll = KillAll(),
            specialBullet = SpecialBullet()
        };
        // The controller holds the same KillAll prefab that Wire later gives each hero.
        gc.specialKillAll = kit.specialKillAll;
        // gc.character is indexed 0 to 2 as Hero1, Hero2, Hero3, and every hero body starts
        // inactive.
        gc.character = new[] { Hero1(kit), Hero2(kit), Hero3(kit) };

        // The JumpControl object carries TouchInput as well.
        Build.Add<JumpControl>("JumpControl").gameObject.AddComponent<TouchInput>();
        Coins();
        Pickups();
        EnemySide(gc);
    }

    /// <summary>Score texts, health bar, score bar, kill name, hit flash, pause and skill buttons.</summary>
    static Button[] Hud(GameController gc, Transform canvas)
    {
        HearBar heart = Build.Add<HearBar>("HearBar", canvas);
        heart.vitalityBar = Build.Add<Image>("vitalityBar", heart.transform);
        gc.txtScore = Build.Add<Text>("txtScore", canvas);
        gc.txtCoin = Build.Add<Text>("txtCoin", canvas);
        gc.txtKillnumber = Build.Add<Text>("txtKillnumber", canvas);
        gc.scoreBar = Build.Add<Slider>("scoreBar", canvas);
        // The score bar runs from 0 to 500; its value is left at the slider's default.
        gc.scoreBar.maxValue = 500;
        gc.nameKill = Build.Obj("nameKill", canvas);
        gc.animTextKill = gc.nameKill.AddComponent<Animator>();
        gc.txtNameKill = Build.Add<Text>("txtNameKill", gc.nameKill.transform);
        gc.hitPanel = Inactive("hitPanel", canvas);
        gc.panelKillBoss = Inactive("panelKillBoss", canvas);
        gc.txtTimerResume = Build.Add<Text>("txtTimerResume", canvas);
        // Runner.Screen lists only enabled Text components, so this timer stays off the screen
        // listing until the controller enables it.
        gc.txtTimerResume.enabled = false;
        Button pause = Build.Button("ButtonPause", canvas, gc.ButtonPause);

        // The four skill buttons are children of the ControlSkill panel, and each click is routed
        // to the matching ControlSkill method.
        ControlSkill control = Build.Add<ControlSkill>("ControlSkill", canvas);
        Transform panel = control.transform;
        Button slash = Build.Button("Slash", panel, control.Slash);
        Button throwing = Build.Button("Throw", panel, control.Throw);
        Button special = Build.Button("Special", panel, control.Special);
        Button transfigure = Build.Button("Transfigure", panel, control.Transfigure);
        SlashSkill slashSkill = slash.gameObject.AddComponent<SlashSkill>();
        slashSkill.slashImage = Build.Add<Image>("slashImage", slash.transform);
        ThrowSkill throwSkill = Build.Fill(throwing.gameObject.AddComponent<ThrowSkill>());
        Special specialSkill = special.gameObject.AddComponent<Special>();
        specialSkill.specialImage = Build.Add<Image>("specialImage", special.transform);
        specialSkill.throwButton = throwSkill.thowImHine;
        Transfigure transfigureSkill = transfigure.gameObject.AddComponent<Transfigure>();
        transfigureSkill.transFigreImage = Build.Add<Image>("transFigreImage", transfigure.transform);

        // These three objects are the skill panel, the pause button and the score bar.
        gc.blackHoldObjectHine = new[] { panel.gameObject, pause.gameObject, gc.scoreBar.gameObject };
        // This order fixes the indices of kit.buttons and of each hero's btnGame.
        return new[] { slash, throwing, special, transfigure };
    }

    /// <summary>The pause, revive and game-over panels, hidden until the controller shows them.</summary>
    static void Panels(GameController gc, Transform canvas)
    {
        gc.panelPause = Inactive("panelPause", canvas);
        Transform pause = gc.panelPause.transform;
        Build.Button("ButtonResume", pause, gc.ButtonResume);
        Build.Button("ButtonMenu", pause, gc.ButtonMenu);
        // The game-over panel also has buttons named ButtonRetry and ButtonMenu, so Runner's click
        // presses the first match Engine.Components yields.
        Build.Button("ButtonRetry", pause, gc.ButtonRetry);

        gc.panelSaveMe = Inactive("panelSaveMe", canvas);
        Transform saveMe = gc.panelSaveMe.transform;
        gc.slideSaveMe = Build.Add<Slider>("slideSaveMe", saveMe);
        // The save-me slider starts full at 400 out of 400.
        gc.slideSaveMe.maxValue = 400;
        gc.slideSaveMe.value = 400;
        gc.txtScoreSaveMe = Build.Add<Text>("txtScoreSaveMe", saveMe);
        gc.txtCoinSaveMe = Build.Add<Text>("txtCoinSaveMe", saveMe);
        gc.txtAllCoinSvM = Build.Add<Text>("txtAllCoinSvM", saveMe);
        Build.Button("ButtonSaveMe", saveMe, gc.ButtonSaveMe);
        Build.Button("ShowRewardedAd", saveMe, gc.ShowRewardedAd);
        // txtNotEnough starts hidden inside the save-me panel and carries the txtCheckIE text as
        // its child.
        gc.txtNotEnough = Inactive("txtNotEnough", saveMe);
        gc.txtCheckIE = Build.Add<Text>("txtCheckIE", gc.txtNotEnough.transform);

        gc.panelGameOver = Inactive("panelGameOver", canvas);
        Transform over = gc.panelGameOver.transform;
        gc.txtKillOver = Build.Add<Text>("txtKillOver", over);
        gc.txtCoinOver = Build.Add<Text>("txtCoinOver", over);
        gc.txtScoreOver = Build.Add<Text>("txtScoreOver", over);
        gc.txtBestScore = Build.Add<Text>("txtBestScore", over);
        gc.txtAllCoin = Build.Add<Text>("txtAllCoin", over);
        Build.Button("ButtonRetry", over, gc.ButtonRetry);
        Build.Button("ButtonMenu", over, gc.ButtonMenu);
        // The rate panel sits hidden inside the game-over panel, and its yes and no buttons call
        // methods on this PanelGameOver.
        PanelGameOver gameOver = gc.panelGameOver.AddComponent<PanelGameOver>();
        gameOver.panelRate = Inactive("panelRate", over);
        Build.Button("ButtonYesRateGame", gameOver.panelRate.transform, gameOver.ButtonYesRateGame);
        Build.Button("ButtonNoRateGame", gameOver.panelRate.transform, gameOver.ButtonNoRateGame);
    }

    /// <summary>
    /// Every object the controllers reveal later is built through this helper, so each one starts
    /// inactive.
    /// </summary>
    static GameObject Inactive(string name, Transform parent)
    {
        GameObject go = Build.Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The three map sets (maps 0 and 3, 1 and 4, 2 and 5). Each road is 50 wide and stands the
    /// hero (2 high) at y -1.8 on the first set and -2.5 on the others.
    /// </summary>
    static void Backgrounds()
    {
        // Each of bg1, bg2 and bg3 ends with its road; the first set uses road y -3.8, and the
        // other two use -5.25.
        BackGroundController bg = Build.Add<BackGroundController>("Backgrounds");
        Transform t = bg.transform;
        bg.bg1 = new[] { Layer("BackGroundEnd", "BackGroundEnd", t), Layer("Tuong", "Tuong", t), Road("Road", t, -3.8f) };
        bg.bg2 = new[] { Layer("BackGroundEnd2", "BackGroundEnd2", t), Layer("BackGroundEnd2_1", "BackGroundEnd2_1", t), Road("Road2", t, -5.25f) };
        bg.bg3 = new[]
        {
            Layer("BackGroundEnd3", "BackGroundEnd3", t), Layer("BackGroundEnd3_1", "BackGroundEnd3_1", t),
            Layer("BackGroundEnd3_2", "BackGroundEnd3_2", t), Layer("BackGroundEnd3_3", "BackGroundEnd3_3", t), Road("Road3", t, -5.25f)
        };
        // Only the first map set stays visible at the start.
        foreach (GameObject go in bg.bg2) go.SetActive(false);
        foreach (GameObject go in bg.bg3) go.SetActive(false);
    }

    /// <summary>A scrolling layer; ScollingBgr sizes it from its tag.</summary>
    static GameObject Layer(string name, string tag, Transform parent, float x = 0.65f, float y = 0)
    {
        GameObject go = Build.Obj(name, parent, x, y);
        go.tag = tag;
        // ScollingBgr's me field gets the layer's MeshRenderer.
        go.AddComponent<ScollingBgr>().me = go.AddComponent<MeshRenderer>();
        return go;
    }

    static GameObject Road(string tag, Transform parent, float y)
    {
        GameObject go = Layer(tag, tag, parent, 0.65f, y);
        // The road's collider is not a trigger, so a hero's non-trigger body box rests on it
        // instead of passing through.
        go.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        return go;
    }

    /// <summary>A weapon's trigger box, tagged as the enemies switch on.</summary>
    static T Trigger<T>(GameObject go, string tag) where T : Collider2D
    {
        // The tag is set on the whole GameObject, not the collider; every call below passes a
        // fresh object, so no tag is overwritten.
        go.tag = tag;
        T box = go.AddComponent<T>();
        box.isTrigger = true;
        return box;
    }

    static void Kinematic(GameObject go)
    {
        // Kinematic bodies are not pulled by gravity, so these objects move only under their
        // scripts.
        go.AddComponent<Rigidbody2D>().isKinematic = true;
    }

    static GameObject Projectile(string name, string tag, float w, float h)
    {
        GameObject go = Build.Prefab(name);
        Trigger<BoxCollider2D>(go, tag).size = new Vector2(w, h);
        Kinematic(go);
        go.AddComponent<ThrowController>().trailThrow = go.AddComponent<TrailRenderer>();
        return go;
    }

    /// <summary>The wave that rises from below the screen after the special or a revive.</summary>
    static GameObject KillAll()
    {
        GameObject go = Build.Prefab("SpecialKillAll");
        // At 40 by 2, the wave's box is far wider than the 1-wide hero or the enemy bodies.
        Trigger<BoxCollider2D>(go, "specialKillAllbullet").size = new Vector2(40, 2);
        Kinematic(go);
        go.AddComponent<EffSp>();
        return go;
    }

    static GameObject SpecialBullet()
    {
        GameObject go = Build.Prefab("SpecialBullet");
        Trigger<BoxCollider2D>(go, "specialbullet1").size = new Vector2(0.8f, 0.4f);
        Kinematic(go);
        go.AddComponent<BulletSpecial1>().effFire = Build.Prefab("EffFire");
        return go;
    }

    /// <summary>The hero's body: falls, stands on roads, layer Player, tag Player.</summary>
    static GameObject HeroBody(string name)
    {
        // All three heroes start hidden at the same spot, (-4.05, -1.8).
        GameObject go = Build.Obj(name, null, -4.05f, -1.8f);
        go.SetActive(false);
        go.tag = "Player";
        // The bosses build lyMask from LayerMask.NameToLayer("Player"), so their rays find the
        // hero only if layer 8 carries that name.
        go.layer = 8;
        // Gravity scale 5 makes the hero fall five times as fast as the default.
        go.AddComponent<Rigidbody2D>().gravityScale = 5;
        // The hero's box is not a trigger, unlike the weapons and pickups, so the hero collides
        // with the roads.
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>
    /// The hero's animation states with their events and exits, as the clips and controller hold
    /// them: slashes open the slash box, throws release the projectile, Revival ends in
    /// AfferSVMe, Run plays its step sound; attacks and the transformations run back into Run.
    /// </summary>
    static Animator HeroAnimator(GameObject go, params string[] slashes)
    {
        Animator anim = go.AddComponent<Animator>();
        // Slash states differ per hero and come in through slashes (Hero3 passes four), while the
        // chao slashes, run sounds, chao throw and revival are the same for all heroes.
        foreach (string state in slashes) anim.AddEvent(state, 0.1f, "RayCasting");
        foreach (string state in new[] { "JumpChaoSlash", "ChaoSlash", "ChaoSlash2" }) anim.AddEvent(state, 0.1f, "RayCasting");
        anim.AddEvent("Run", 0.1f, "SoundRun");
        anim.AddEvent("ChaoRun", 0.1f, "SoundRun");
        anim.AddEvent("ChaoThrow", 0.1f, "InstanceThrowChao");
        anim.AddEvent("Revival", 0.5f, "AfferSVMe");
        // Plain attacks return to Run after 0.35, and the chao attacks and HoaChao return to
        // ChaoRun after 0.45.
        foreach (string state in new[] { "Slash", "Slash2", "TutChao" }) anim.AddExit(state, 0.35f, "Run");
        foreach (string state in new[] { "ChaoSlash", "ChaoSlash2", "ChaoThrow", "HoaChao" }) anim.AddExit(state, 0.45f, "ChaoRun");
        return anim;
    }

    static GameObject SlashBox(string name, Transform hero)
    {
        GameObject go = Inactive(name, hero);
        // Each slash box is a hidden 2.5 by 3 trigger tagged slashesBox.
        Trigger<BoxCollider2D>(go, "slashesBox").size = new Vector2(2.5f, 3);
        go.AddComponent<SlashesBox>();
        return go;
    }

    /// <summary>The shield bubble; shrunk to 0.4 while it holds, it covers the hero.</summary>
    static GameObject ShieldBubble(Transform hero)
    {
        GameObject go = Inactive("shield", hero);
        // With radius 4 shrunk to 0.4, the effective radius is 1.6, which exceeds the roughly 1.12
        // half-diagonal of the hero's 1 by 2 box.
        Trigger<CircleCollider2D>(go, "shieldEf").radius = 4;
        go.AddComponent<Shield>();
        return go;
    }

    static GameObject BulletRain(Transform hero, HeroKit kit)
    {
        GameObject go = Inactive("pointSpecialBullet", hero);
        // Every hero's bullet rain fires the one shared SpecialBullet prefab.
        go.AddComponent<PointSpecialBullet>().specialBullet1 = kit.specialBullet;
        return go;
    }

    /// <summary>The fields the three hero scripts share.</summary>
    static void Wire(dynamic c, GameObject go, HeroKit kit)
    {
        // c is dynamic, so these field names are resolved at run time, and a hero class lacking
        // one of them throws a RuntimeBinderException instead of failing to compile; the slash
        // boxes, shield, smoke and bullet point are new per hero, while the rest are shared.
        c.animCoin = kit.animCoin;
        c.btnGame = kit.buttons;
        c.throwBullet = kit.throwBullet;
        c.throwChaoBullet = kit.throwChaoBullet;
        c.specialKillAll = kit.specialKillAll;
        c.slashesChao = SlashBox("slashesChao", go.transform);
        c.slashesChao2 = SlashBox("slashesChao2", go.transform);
        c.shield = ShieldBubble(go.transform);
        c.jumpSmoke = Inactive("jumpSmoke", go.transform);
        c.pointSpecialBullet = BulletRain(go.transform, kit);
    }

    static GameObject Hero1(HeroKit kit)
    {
        GameObject go = HeroBody("Hero1");
        CharController c = go.AddComponent<CharController>();
        c.anim = HeroAnimator(go, "Slash", "JumpSlash");
        c.anim.AddEvent("Throw", 0.15f, "InstanceThrow");
        c.anim.AddExit("Throw", 0.4f, "Run");
        c.slashes = SlashBox("slashes", go.transform);
        Wire(c, go, kit);
        // Fill only touches single UnityEngine.Object fields that are still null, so everything
        // wired above, including array fields such as btnGame, is kept.
        Build.Fill(c);
        return go;
    }

    /// <summary>Hero 2 also has the ground blast (Attack2) and the explosion of its slash.</summary>
    static GameObject Hero2(HeroKit kit)
    {
        GameObject go = HeroBody("Hero2");
        CharController2 c = go.AddComponent<CharController2>();
        c.anim = HeroAnimator(go, "Slash", "JumpSlash");
        c.anim.AddEvent("Throw", 0.15f, "InstanceThrow");
        c.anim.AddExit("Throw", 0.4f, "Run");
        c.anim.AddEvent("Slash", 0.1f, "EffExplosive");
        c.anim.AddEvent("ChaoSlash2", 0.1f, "Attack2");
        c.anim.AddEvent("Run", 0.1f, "CheckPont");
        c.slashes = SlashBox("slashes", go.transform);
        Wire(c, go, kit);
        c.attack2 = Inactive("attack2", go.transform);
        // The ground blast is a hidden rectangle 6 wide and 2 high, centred on the hero and tagged
        // like the slash boxes.
        Trigger<PolygonCollider2D>(c.attack2, "slashesBox").points = new[]
        {
            new Vector2(-3, -1), new Vector2(3, -1), new Vector2(3, 1), new Vector2(-3, 1)
        };
        c.boxAttack2 = Inactive("boxAttack2", go.transform);
        // The second blast box is 6 by 6 and centred 10 ahead of and 2 above the hero.
        c.boxAttack2.transform.localPosition = new Vector3(10, 2, 0);
        Trigger<BoxCollider2D>(c.boxAttack2, "slashesBox2").size = new Vector2(6, 6);
        c.trRnt = Inactive("trRnt", go.transform);
        c.trRent = c.trRnt.AddComponent<TrailRenderer>();
        c.pointMoving = new GameObject[4];
        // For i from 0 to 3, the four points sit at local x 0, 2, 4 and 6.
        for (int i = 0; i < 4; i++) c.pointMoving[i] = Build.Obj("pointMoving" + i, go.transform, 2 * i, 0);
        Build.Fill(c);
        return go;
    }

    /// <summary>Hero 3 has two plain slashes and rolls (throwChar3) instead of throwing.</summary>
    static GameObject Hero3(HeroKit kit)
    {
        GameObject go = HeroBody("Hero3");
        CharController3 c = go.AddComponent<CharController3>();
        c.anim = HeroAnimator(go, "Slash", "Slash2", "JumpSlash", "JumpSlash2");
        // The roll returns to Run only after 3, which is far longer than the attack exits.
        c.anim.AddExit("Roll2", 3f, "Run");
        c.slashes1 = SlashBox("slashes1", go.transform);
        c.slashes2 = SlashBox("slashes2", go.transform);
        Wire(c, go, kit);
        c.throwChar3 = Inactive("throwChar3", go.transform);
        // The roll box shares the tag throwchao with the ThrowChao projectile.
        Trigger<BoxCollider2D>(c.throwChar3, "throwchao").size = new Vector2(1.5f, 1.5f);
        Build.Fill(c);
        return go;
    }

    static GameObject Coin(Transform parent, float x, float y)
    {
        GameObject go = Build.Obj("Coin", parent, x, y);
        // Each coin is a trigger of radius 0.3 tagged coin.
        Trigger<CircleCollider2D>(go, "coin").radius = 0.3f;
        go.AddComponent<Animator>();
        go.AddComponent<Coin>();
        return go;
    }

    /// <summary>
    /// Three coin patterns arriving from the right, and the coin road of the next map that ends
    /// at the exit (blackholdOut).
    /// </summary>
    static void Coins()
    {
        // Patterns are placed from (12, -1.8), off to the right of the camera at x 0.65.
        CoinManager manager = Build.Add<CoinManager>("CoinManager", null, 12, -1.8f);
        manager.coin = new GameObject[3];
        for (int p = 0; p < 3; p++)
        {
            GameObject pattern = Build.Prefab("Coins" + (p + 1));
            pattern.AddComponent<CoinType>();
            for (int i = 0; i < 8; i++)
            {
                // For eight coins at x 0 to 7: pattern 1 is flat at 0; pattern 2 is the arc
                // 0.12·i·(7−i), e.g. i=3 gives 0.12·12 = 1.44, the peak, and i=0 and i=7 give 0;
                // pattern 3 zigzags 0, 1, 0, 1.
                float y = p == 0 ? 0 : p == 1 ? 0.12f * i * (7 - i) : i % 2;
                Coin(pattern.transform, i, y);
            }
            manager.coin[p] = pattern;
        }

        GameObject road = Build.Prefab("CoinNextMap");
        road.AddComponent<CoinNextMap>();
        // The 40 coins run from x 0 to 58.5 at y -2, and the exit at x 65 stands 6.5 past the last
        // coin as a 1-wide, 20-high trigger.
        for (int i = 0; i < 40; i++) Coin(road.transform, 1.5f * i, -2);
        GameObject exit = Build.Obj("blackholdOut", road.transform, 65, 0);
        Trigger<BoxCollider2D>(exit, "blackholdOut").size = new Vector2(1, 20);
        manager.coinNextMap = road;
    }

    static GameObject Pickup<T>(string name, string tag) where T : MonoBehaviour
    {
        GameObject go = Build.Prefab(name);
        // Every pickup is a 0.8 by 0.8 trigger whose tag names its kind.
        Trigger<BoxCollider2D>(go, tag).size = new Vector2(0.8f, 0.8f);
        go.AddComponent<T>();
        return go;
    }

    static void Pickups()
    {
        ShieldHeartManager manager = Build.Add<ShieldHeartManager>("ShieldHeartManager", null, 12, -1.5f);
        // typeObj is indexed as heart 0, shield 1, magnet 2.
        manager.typeObj = new[]
        {
            Pickup<HeartType>("Heart", "heart"), Pickup<ShieldType>("Shield", "shield"), Pickup<MagnetType>("Magnet", "magnet")
        };
    }
}
