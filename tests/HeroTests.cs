/*
 * Drives the gameplay scene through Play's command runner for hero indices 0 to 2 and checks
 * printed sound lines, shared Data values, image fills and which named objects are present after
 * scripted key, click, touch and wait commands. Most tests start with Run, which loads the game
 * through the menu and then calls Play.Quiet to turn the spawner off and fix the random seed.
 * Tests then place their own enemies, knives, pickups or coins with the helpers below. Gauges are
 * set directly on Data fields or fill amounts to reach a state quickly, and results are read back
 * through Play.Fill, Play.Text and Play.Active, which matches objects by name only.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Gameplay, hero side: start and run, jump, slash, throw, transform, special, pickups and sound, with the rules beneath them.</summary>
public class HeroTests
{
    /// <summary>The game with that hero, nothing spawned but what the test puts there.</summary>
    static Transform Run(int hero)
    {
        // Game must come first because Quiet looks up the EnemyManager of the loaded gameplay
        // scene; Quiet also reseeds Random with 1, so random choices repeat from run to run.
        Play.Game(hero);
        return Play.Quiet(hero);
    }

    /// <summary>A swordsman standing on the road at x, walking at the hero.</summary>
    static GameObject Enemy(float x) => Play.Put(Play.Spawnable.First(p => p.GetComponent<EnemySP1>() != null), x, -2.8f);

    /// <summary>A thrower's knife at x, level with the hero; it aims at the hero.</summary>
    static void Knife(float x) => Play.Put(Play.Spawnable.Select(p => p.GetComponent<EnemySP3>()).First(e => e != null).throwEnemy, x, -1.8f);

    /// <summary>
    /// Takes the first prefab in the ShieldHeartManager's typeObj list that carries T and drops it
    /// on the hero's position, so it is collected within a few frames; First throws if no prefab
    /// has T.
    /// </summary>
    static void Pickup<T>(Transform hero) where T : Component =>
        Play.Put(Play.Find<ShieldHeartManager>().typeObj.First(p => p.GetComponent<T>() != null), hero.position.x, hero.position.y);

    /// <summary>A flat row of 8 coins, the first at x.</summary>
    static void Coins(float x, float y) => Play.Put(Play.Find<CoinManager>().coin[0], x, y);

    /// <summary>
    /// Clears coin patterns already in the scene so that coin counts reflect only the row a test
    /// places; ToList takes a snapshot before anything is destroyed.
    /// </summary>
    static void NoCoinPatterns()
    {
        foreach (CoinType c in Engine.Components<CoinType>().ToList()) Object.Destroy(c.gameObject);
    }

    /// <summary>
    /// Animator.currentState is a string here, compared against state names such as Run, ChaoRun or
    /// HoaChao.
    /// </summary>
    static string State(Transform hero) => hero.GetComponent<Animator>().currentState;

    // Start and run
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void ChosenHeroStartsFreshScoresScrollsFollowsTheMapAndTheCamera(int hero)
    {
        // The saved selectChar picks the hero; the Data values below are set after the menu loads,
        // so the asserts show that pressing Play resets them.
        Play.Menu("selectChar=" + hero + "\n");
        Data.isUpChao = true;   // left over from an earlier run
        Data.score = 999;
        Data.jumpForce = 0;
        Play.Do("click ButtonPlay\nwait 2.1");
        Transform body = Play.Quiet(hero);
        // Exactly one of Hero1 to Hero3 is present, and it is the one numbered hero plus one.
        for (int i = 0; i < 3; i++) Assert.Equal(i == hero, Play.Active("Hero" + (i + 1)));
        Play.Do("wait 0.5");
        Assert.Equal("Run", State(body));
        Assert.Equal(10f, Data.jumpForce);
        // The 999 from before loading is gone; the few points are only those earned since the run
        // began, hence the loose range.
        Assert.InRange(Data.score, 3, 8);

        // Score, score bar and road offset are sampled, then compared after one second: 60 frames
        // at 0.1 a frame gives 6, checked to one decimal place, and the road moves 0.15, checked
        // to two.
        float score = Data.score, bar = Play.Find<Slider>("scoreBar").value;
        float road = Play.Find<MeshRenderer>("Road").material.mainTextureOffset.x;
        Play.Do("wait 1");
        Assert.Equal(6, Data.score - score, 1);   // 0.1 a frame
        Assert.Equal(6, Play.Find<Slider>("scoreBar").value - bar, 1);
        // The text shows the score cast to int, so 9.7 reads as 9.
        Assert.Equal(((int)Data.score).ToString(), Play.Text("txtScore"));
        Assert.Equal(0.15, Play.Find<MeshRenderer>("Road").material.mainTextureOffset.x - road, 2);

        // Setting idMap to 2 swaps the active road for Road3 within a few frames, and the first
        // road is no longer present.
        GameController.gCtr.idMap = 2;
        Play.Do("wait 0.05");
        Assert.True(Play.Active("Road3"));
        Assert.False(Play.Active("Road"));

        // The camera is pushed away to x 5, y 2, so the following second shows it easing back
        // rather than snapping.
        Camera.main.transform.position = new Vector3(5, 2, -10);
        Play.Do("wait 1");   // eases toward hero x + 4.7, y 0
        Assert.InRange(Camera.main.transform.position.x, 0.66f, 1.2f);
        Assert.InRange(Camera.main.transform.position.y, 0.01f, 0.3f);
    }

    /// <summary>Runs the command, then follows the hero until it lands; returns how high it rose.</summary>
    static float Rise(Transform hero, string command)
    {
        // ground and top start at the hero's current height; 90 single frames are 1.5 s at 60 a
        // second, and the final assert checks to two decimals that the hero is back on the ground.
        float ground = hero.position.y, top = ground;
        // Requiring the Jump sound makes a jump that never starts fail here instead of returning a
        // rise of 0.
        Assert.Contains("sound: Jump", Play.Do(command));
        for (int i = 0; i < 90; i++)
        {
            top = Mathf.Max(top, hero.position.y);
            Play.Do(Play.Frames(1));
        }
        Assert.Equal(ground, hero.position.y, 2);
        return top - ground;
    }

    // Jump
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void SpaceOrTouchJumpsHoldingRisesHigherOneAirPressDoubleJumpsWithSmoke(int hero)
    {
        Transform body = Run(hero);
        // A tap rises about 1.2 to 1.7, while holding space or touching for 0.3 s rises about 3 to
        // 3.7, more than twice as high.
        Assert.InRange(Rise(body, "key space"), 1.2f, 1.7f);
        Assert.InRange(Rise(body, "hold space 0.3"), 3f, 3.7f);
        Assert.InRange(Rise(body, "touch 0.3"), 3f, 3.7f);

        // This is the first jump; 0.2 s later, still in the air, the next press is the air jump.
        Play.Do("key space\nwait 0.2");
        float y = body.position.y;
        Assert.Contains("sound: Jump", Play.Do("key space\nwait 0.05"));
        Assert.True(Play.Active("jumpSmoke"));
        Assert.DoesNotContain("sound: Jump", Play.Do("key space"));   // only one air jump
        float top = y;
        // Tracks the highest point over the next 20 frames, measured from the height at the air
        // press.
        for (int i = 0; i < 20; i++) { Play.Do(Play.Frames(1)); top = Mathf.Max(top, body.position.y); }
        Assert.True(top - y > 1, "the air jump lifts the hero again");
        // 1.5 s is enough to land back on the road at y -1.8, where the Run state and the missing
        // smoke show that the jump has ended.
        Play.Do("wait 1.5");
        Assert.Equal(-1.8f, body.position.y, 2);
        Assert.Equal("Run", State(body));
        Assert.False(Play.Active("jumpSmoke"));
        Assert.Equal(2, Play.Do("key space\nwait 0.2\nkey space").Count(l => l == "sound: Jump"));   // landing reset it
    }

    // Slash
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void SlashKillsTheEnemyInFrontThenWaitsForItsCooldown(int hero)
    {
        Run(hero);
        GameObject enemy = Enemy(-1.5f);
        // Two clicks 0.15 s apart: Single shows that only the first plays SlashAttack, because the
        // second falls inside the cooldown.
        List<string> said = Play.Do("click Slash\nwait 0.15\nclick Slash\nwait 0.15");
        Assert.Single(said, "sound: SlashAttack");
        Assert.Contains("sound: Hitted", said);
        Assert.Equal(hero == 1, said.Contains("sound: explosion"));   // hero 2's slash explodes
        // Track 2 of the enemy's Spine skeleton carries the die animation once the slash has hit.
        Assert.Equal("die", enemy.GetComponent<Spine.Unity.SkeletonAnimation>().state.GetCurrent(2).animationName);
        Assert.Equal(1, Data.killNumber);
        Assert.Equal("1", Play.Text("txtKillnumber"));
    }

    [Fact]
    public void Hero2TransformedSlashCanBlastTheGroundAhead()
    {
        // Hero index 1, transformed; the enemy at x 7 is reached only by the blast variant.
        Run(1);
        Play.Transfigure();
        List<string> said = null;
        for (int i = 0; i < 12; i++)   // the transformed slash picks one of two at random
        {
            GameObject enemy = Enemy(7);   // out of the plain transformed slash's reach
            said = Play.Do("click Slash\nwait 0.3");
            if (said.Contains("sound: explosion")) break;
            // A miss removes the unharmed enemy and waits before the next try, so each try starts
            // clean.
            Object.Destroy(enemy);
            Play.Do("wait 0.2");
        }
        Assert.Contains("sound: explosion", said);
        // The blast object attack2 sits at x 6, y -2.5.
        Assert.Equal(new Vector3(6, -2.5f, 0), Play.Find<Transform>("attack2").position);
        Assert.Contains("sound: Hitted", said);
        Assert.Equal(1, Data.killNumber);
    }

    [Theory]
    [InlineData("Slash", 0, false, false, 0.04f)]
    [InlineData("Slash", 1, false, false, 0.03f)]
    [InlineData("Slash", 2, false, false, 0.06f)]
    [InlineData("Slash", 1, false, true, 0.05f)]
    [InlineData("Throw", 0, false, false, 0.005f)]
    [InlineData("Throw", 1, true, false, 0.008f)]
    [InlineData("Throw", 2, false, false, 0.002f)]
    [InlineData("Throw", 2, true, false, 0.004f)]
    [InlineData("Throw", 0, false, true, 0.01f)]
    public void CooldownDrainsEachFrameByHeroItem2AndForm(string skill, int hero, bool item2, bool transformed, float perFrame)
    {
        // Each row gives the skill, hero index, item 2, transformed, and the fill drained per
        // frame; for example, hero 1's transformed slash drains 0.05 a frame, so 10 frames take
        // 0.5 off slashImage.
        Run(hero);
        PanelItem.isItem2 = item2;
        if (transformed) Play.Transfigure();
        string image = skill.ToLower() + "Image";
        // Sampling one frame after the click lets the cooldown begin first, so the 10-frame
        // difference is drain alone.
        Play.Do("click " + skill + "\n" + Play.Frames(1));
        float before = Play.Fill(image);
        Play.Do(Play.Frames(10));
        // The check uses four decimals because rates go as low as 0.002 a frame.
        Assert.Equal(10 * perFrame, before - Play.Fill(image), 4);
    }

    [Theory]
    [InlineData(false, 0.0004f)]
    [InlineData(true, 0.0006f)]
    public void TransformGaugeDrainsEachStepFasterWithItem2(bool item2, float perStep)
    {
        Run(0);
        PanelItem.isItem2 = item2;
        // The transform gauge loses 0.0004 a step, or 0.0006 with item 2; the drop over one
        // second, divided by the step, comes to about 50.
        float before = Play.Fill("transFigreImage");
        Play.Do("wait 1");
        Assert.InRange((before - Play.Fill("transFigreImage")) / perStep, 49.5f, 50.5f);   // 50 steps
    }

    // Throw
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void ThrowReleasesAProjectileThatFliesAndKills(int hero)
    {
        // Only heroes 0 and 1 are tested, because hero index 2 rolls instead, as the next test
        // shows.
        Transform body = Run(hero);
        Enemy(4);
        Assert.Contains("sound: Throw", Play.Do("click Throw\nwait 0.2"));
        // Find returns the first object named Throw(Clone), which is the blade just released.
        Transform blade = Play.Find<Transform>("Throw(Clone)");
        float x = blade.position.x;
        Assert.InRange(x - body.position.x, 1.5f, 2.5f);   // released 1.5 ahead
        Play.Do(Play.Frames(6));
        Assert.InRange(blade.position.x - x, 0.8f, 1.2f);   // 10 a second
        List<string> said = Play.Do("wait 0.3");
        Assert.Contains("sound: Hitted", said);
        Assert.Equal(1, Data.killNumber);
        Assert.False(Play.Active("Throw(Clone)"));   // used up on the enemy
    }

    [Fact]
    public void Hero3RollsInsteadOfThrowingFasterAndTheRollKills()
    {
        // Hero index 2 throws nothing: it rolls, time runs at 1.2, and throwChar3 sits at the
        // hero's position.
        Transform body = Run(2);
        Enemy(0);
        Play.Do("click Throw\nwait 0.5");
        Assert.Equal(1.2f, Time.timeScale);
        Assert.Equal("Roll2", State(body));
        Assert.Equal(body.position, Play.Find<Transform>("throwChar3").position);
        Assert.False(Play.Active("Throw(Clone)"));
        Assert.Equal(1, Data.killNumber);   // walked into the roll
        Play.Do("wait 2.5");   // 2.7 s scaled at 1.2, then 0.3 s
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Active("throwChar3"));
    }

    // Transform
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void EmptyGaugeTransformsWithAFreezeAndHalvedDamageThenFullGaugeTurnsBack(int hero)
    {
        Transform body = Run(hero);
        // One drain step from empty, so a click now does nothing because the gauge must be exactly
        // 0; 0.05 s later that step has emptied it.
        Data.transFigure.transFigreImage.fillAmount = 0.0004f;
        Assert.DoesNotContain("sound: UpChao", Play.Do("click Transfigure"));   // not exactly 0
        Play.Do("wait 0.05");
        Assert.Equal(0f, Play.Fill("transFigreImage"));
        Assert.Contains("sound: UpChao", Play.Do("click Transfigure\nwait 0.2"));
        // While transforming, time crawls at 0.001 and the buttons are gone, so the Slash click
        // finds no button.
        Assert.Equal(0.001f, Time.timeScale);
        Assert.Equal("HoaChao", State(body));
        Assert.Contains("no button: Slash", Play.Do("click Slash"));
        Play.Do("wait 0.4");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("ChaoRun", State(body));
        // A knife 3 ahead reaches the hero within 0.3 s; transformed, the hero loses 0.05 of a
        // full bar, half of the 0.1 lost after turning back.
        Knife(body.position.x + 3);
        Play.Do("wait 0.3");
        Assert.Equal(0.95f, Play.Fill("vitalityBar"), 3);

        Data.transFigure.transFigreImage.fillAmount = 0.99f;   // refills 0.0008 a step
        // 0.01 to go at 0.0008 a step takes 13 steps, about 0.26 s at 50 steps a second: after 0.1
        // s the hero is still transformed, and by 0.3 s the gauge is full.
        Play.Do("wait 0.1");
        Assert.Equal("ChaoRun", State(body));
        Play.Do("wait 0.2");
        Assert.Equal("TutChao", State(body));   // reached exactly 1
        // After turning back the special gauge reads full.
        Assert.Equal(1f, Play.Fill("specialImage"));
        Knife(body.position.x + 3);
        Play.Do("wait 0.3");
        Assert.Equal(0.85f, Play.Fill("vitalityBar"), 3);
    }

    // Special
    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void SpecialFreezesRisesRainsBulletsKillsAllAndRefillsItsGauge(int hero)
    {
        Transform body = Run(hero);
        Play.Transfigure();
        // DieBoss marks the start; time then crawls at 0.0005 until the freeze ends.
        Assert.Contains("sound: DieBoss", Play.Do("click Special\nwait 0.5"));
        Assert.Equal(0.0005f, Time.timeScale);
        Assert.DoesNotContain("sound: DieBoss", Play.Do("click Special"));   // one special at a time
        List<string> said = Play.Do("wait 1.5");
        Assert.Equal(1f, Time.timeScale);
        // Once the freeze is over, Soundno plays, the hero is above y 5 and bullets are falling.
        Assert.Contains("sound: Soundno", said);
        Assert.True(body.position.y > 5, "rises");
        Assert.True(Play.Active("SpecialBullet(Clone)"));
        Play.Do("wait 3.5");
        Assert.False(Play.Active("pointSpecialBullet"));
        // Polls for up to 3 s in 0.05 s steps for the kill-all object, then places an enemy at x 2
        // for it to destroy.
        for (int i = 0; i < 60 && !Play.Active("SpecialKillAll(Clone)"); i++) Play.Do("wait 0.05");
        Enemy(2);
        Play.Do("wait 0.5");
        Assert.Equal(1, Data.killNumber);
        // The hero is back near y -1.8 with the special gauge partly refilled; after 6 s more it
        // is full, and a full gauge refuses to start.
        Assert.Equal(-1.8f, body.position.y, 1);
        Assert.InRange(Play.Fill("specialImage"), 0.4f, 0.9f);
        Play.Do("wait 6");
        Assert.Equal(1f, Play.Fill("specialImage"));
        Assert.DoesNotContain("sound: DieBoss", Play.Do("click Special"));
    }

    [Theory]
    [InlineData(-3.51f, 0f, true)]
    [InlineData(-3.5f, 0f, false)]
    [InlineData(-4.05f, 0.002f, false)]
    public void SpecialStartsOnlyWithItsGaugeEmptyAndTheHeroNearHome(float x, float gauge, bool starts)
    {
        // x -3.51 starts the special and -3.5 does not, so the hero must be left of -3.5; a gauge
        // of 0.002 blocks it even at x -4.05.
        Transform body = Run(0);
        Play.Transfigure();
        body.position = new Vector3(x, body.position.y, 0);
        Data.special.specialImage.fillAmount = gauge;
        Assert.Equal(starts, Play.Do("click Special").Contains("sound: DieBoss"));
        // A refused start leaves time at 1.
        Assert.Equal(starts ? 0.0005f : 1f, Time.timeScale);
    }

    // Pickups
    [Theory]
    [InlineData(false, 1)]
    [InlineData(true, 2)]
    public void EachCoinAddsOneOrTwoWithItem4(bool item4, int each)
    {
        // Item 4 doubles each coin, so 8 coins add 8 or 16 to the round's count and the same to
        // the saved wallet.
        Transform body = Run(0);
        PanelItem.isItem4 = item4;
        NoCoinPatterns();
        int wallet = Data.allCoin;
        // The row starts one unit ahead of the hero at its height, so running through it collects
        // all 8 within 1.5 s.
        Coins(body.position.x + 1, body.position.y);
        List<string> said = Play.Do("wait 1.5");
        Assert.Equal(8, said.Count(l => l == "sound: Coin"));
        Assert.Equal(8 * each, Data.coin);
        Assert.Equal(wallet + 8 * each, Data.allCoin);
        Assert.Equal((8 * each).ToString(), Play.Text("txtCoin"));
    }

    [Fact]
    public void CoinPatternsComeEveryTenToFourteenSecondsAndAPickupEveryTwentyFive()
    {
        Run(0);
        var seen = new HashSet<CoinType>();
        var patterns = new List<float>();
        float pickup = -1;
        string[] pickups = { "Heart(Clone)", "Shield(Clone)", "Magnet(Clone)" };
        // Samples every 0.25 s for 27 s and records when each new CoinType first appears: the
        // first is there at t 0, later ones arrive 10 to 14 s apart (widened by one sample), so 2
        // or 3 fit, and the first pickup shows at about 25 s.
        for (float t = 0; t < 27; t += 0.25f)
        {
            foreach (CoinType c in Engine.Components<CoinType>()) if (seen.Add(c)) patterns.Add(t);
            if (pickup < 0 && pickups.Any(Play.Active)) pickup = t;
            Play.Do("wait 0.25");
        }
        Assert.Equal(0, patterns[0]);
        Assert.InRange(patterns.Count, 2, 3);
        for (int i = 1; i < patterns.Count; i++) Assert.InRange(patterns[i] - patterns[i - 1], 9.75f, 14.25f);
        Assert.InRange(pickup, 24.5f, 25.25f);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void HeartHealsShieldBlocksAndDeflectsMagnetPullsCoins(int hero)
    {
        Transform body = Run(hero);
        NoCoinPatterns();
        // Vitality is set to half; the heart adds 0.1 and plays the Coin sound.
        HearBar.heartBar.vitalityBar.fillAmount = 0.5f;
        Pickup<HeartType>(body);
        Assert.Contains("sound: Coin", Play.Do("wait 0.1"));
        Assert.Equal(0.6f, Play.Fill("vitalityBar"), 3);
        Assert.False(Play.Active("Heart(Clone)"));

        // The shield is up within 0.6 s, and a knife from 5 ahead is deflected with
        // HitWeaponThrow, leaving vitality at 0.6.
        Pickup<ShieldType>(body);
        Play.Do("wait 0.6");
        Assert.True(Play.Active("shield"));
        Knife(body.position.x + 5);
        Assert.Contains("sound: HitWeaponThrow", Play.Do("wait 0.5"));
        Assert.Equal(0.6f, Play.Fill("vitalityBar"), 3);

        Pickup<MagnetType>(body);
        Play.Do("wait 0.5");
        Coins(body.position.x + 3, body.position.y + 3.5f);   // above the hero's reach
        Play.Do("wait 1.5");
        // All 8 coins sit out of reach, so only the magnet's pull can collect them.
        Assert.Equal(8, Data.coin);
    }

    [Theory]
    [InlineData("shield", 0, false, 10f)]
    [InlineData("shield", 1, false, 19f)]
    [InlineData("shield", 2, false, 19f)]
    [InlineData("magnet", 0, false, 13f)]
    [InlineData("magnet", 0, true, 17f)]
    [InlineData("magnet", 1, false, 19f)]
    [InlineData("magnet", 2, true, 23f)]
    public void ShieldAndMagnetHoldPerHeroAndTheMagnetLongerWithItem5(string bubble, int hero, bool item5, float seconds)
    {
        // Each row gives how long the bubble holds: the shield lasts 10 s for hero 0 and 19 s for
        // heroes 1 and 2, and the magnet lasts 13 s, or 19 s for hero 1, with item 5 adding 4 s.
        Transform body = Run(hero);
        PanelItem.isItem5 = item5;
        if (bubble == "shield") Pickup<ShieldType>(body);
        else Pickup<MagnetType>(body);
        // Waits 0.3 s to collect plus the hold minus 0.2 s, so the bubble is checked just before
        // its end; for hero 0's shield that is 10.1 s.
        Play.Do(Play.Wait(0.3 + seconds - 0.2));
        Assert.InRange(Play.Find<Transform>(bubble).localScale.x, 0.2f, 0.7f);   // held tight around the hero
        Play.Do("wait 0.5");
        Assert.True(Play.Find<Transform>(bubble).localScale.x > 1.5f, "released, it swells");
        Play.Do("wait 1");
        Assert.False(Play.Active(bubble));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void ASecondShieldHoldsItsFull19Seconds(int hero)
    {
        // The second shield comes at 10 s; still being tight at 21 s, past the first one's 19 s,
        // shows the hold restarts.
        Transform body = Run(hero);
        Pickup<ShieldType>(body);
        Play.Do("wait 10");
        Pickup<ShieldType>(body);
        Play.Do("wait 11");   // past the first shield's end
        Assert.True(Play.Active("shield"));
        Assert.InRange(Play.Find<Transform>("shield").localScale.x, 0.2f, 0.7f);
    }

    [Fact]
    public void ATransformedThrowAsTheShieldFadesLeavesNoShieldBehind()
    {
        // Hero index 1, transformed, with the shield in its last half second: throwing as it fades
        // must still end it and clear isCheckShield.
        Transform body = Run(1);
        Play.Transfigure();
        Pickup<ShieldType>(body);
        Play.Do("wait 19.5");
        Assert.True(Play.Active("shield"));
        Play.Do("click Throw\nwait 2");
        Assert.False(Play.Active("shield"));
        Assert.False(Data.player2.isCheckShield);
    }

    // Sound
    [Theory]
    [InlineData(0, "key space", "Jump")]
    [InlineData(0, "key space\nwait 1", "Run")]
    [InlineData(2, "click Slash\nwait 0.2", "SlashAttack")]
    [InlineData(1, "click Slash\nwait 0.2", "explosion")]
    [InlineData(0, "click Throw\nwait 0.3", "Throw")]
    [InlineData(1, "click Transfigure", "UpChao")]
    [InlineData(2, "click Special", "DieBoss")]
    public void EachHeroEventPlaysItsNamedSound(int hero, string commands, string sound)
    {
        // Each row gives a hero index, the commands and the sound expected among their output; the
        // Run row expects that sound within a second after a jump.
        Run(hero);
        Data.transFigure.transFigreImage.fillAmount = 0;   // both gauges empty, as ready to use
        Data.special.specialImage.fillAmount = 0;
        Assert.Contains("sound: " + sound, Play.Do(commands));
    }
}
