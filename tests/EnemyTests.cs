/*
 * Drives the game through the Play helper and checks its enemy-side rules with xUnit. Every test
 * first calls Run to start a run with hero 1 and nothing spawned. It then places prefabs taken
 * from the spawner's list or from the managers, and advances time with Play.Do scripts of "wait",
 * "click" and "hold" steps, with Engine.Step or with Until. Results are read from static game
 * state (Data, GameController.gCtr, PlayerPrefs), from active objects, bar fills and Spine
 * animation names, and from logged lines such as "sound: Hitted". The helpers count time at 60
 * frames a second, as Until's seconds * 60 shows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Gameplay, enemy side: enemies, kill streak, obstacles, damage, bosses and the next map, with the rules beneath them.</summary>
public class EnemyTests
{
    /// <summary>Hero 1 runs, nothing spawned but what the test puts there.</summary>
    static Transform Run()
    {
        Play.Game(0);
        // The returned Transform is what the tests treat as the hero, and they place things
        // relative to its position.
        return Play.Quiet(0);
    }

    /// <summary>The spawner's prefab with that script, on the road at x.</summary>
    static GameObject Put<T>(float x, float y = -2.8f) where T : Component =>
        Play.Put(Play.Spawnable.First(p => p.GetComponent<T>() != null), x, y);

    /// <summary>
    /// Places the throwEnemy prefab of the first spawnable that has an EnemySP3, so a test gets a
    /// knife at a chosen point without waiting for a thrower to throw one.
    /// </summary>
    static GameObject Knife(float x, float y) =>
        Play.Put(Play.Spawnable.Select(p => p.GetComponent<EnemySP3>()).First(e => e != null).throwEnemy, x, y);

    /// <summary>One of the hero's thrown blades, put right on the target.</summary>
    static void Blade(Transform target) => Play.Put(Data.player.throwBullet, target.position.x, target.position.y + 1);

    /// <summary>
    /// Places boss prefab i from the BossManger's list at (6, 1); the tests use indices 0 to 2.
    /// </summary>
    static GameObject Boss(int i) => Play.Put(Play.Find<BossManger>().boss[i], 6, 1);
    /// <summary>
    /// Boss prefabs carry either a BossController or a Boss2Controller; when GetComponent gives
    /// null for the first, the ?? falls through to the second, and it throws if neither is there.
    /// </summary>
    static Slider Health(GameObject b) => b.GetComponent<BossController>()?.heathBar ?? b.GetComponent<Boss2Controller>().heathBar;

    /// <summary>That boss, one blade from death, gets the blade.</summary>
    static GameObject KillBoss(int i)
    {
        GameObject boss = Boss(i);
        // A blade takes 1 health, as AtHealth5TheBossRetreatsOffScreen checks going from 6 to 5,
        // so 1 leaves the boss one blade from death.
        Health(boss).value = 1;
        Blade(boss.transform);
        return boss;
    }

    /// <summary>
    /// Takes the blackHoldIn prefab from boss 0's BossController and places it at the origin, which
    /// starts the map change without a boss fight.
    /// </summary>
    static GameObject Portal() => Play.Put(Play.Find<BossManger>().boss[0].GetComponent<BossController>().blackHoldIn, 0, 0);

    static void Shield(Transform hero)
    {
        // Places the first ShieldHeartManager item prefab that has a ShieldType right on the hero.
        Play.Put(Play.Find<ShieldHeartManager>().typeObj.First(p => p.GetComponent<ShieldType>() != null), hero.position.x, hero.position.y);
        // The 0.6 s gives the pickup time to take effect; callers rely on the assertion below,
        // which checks that the shield object is active.
        Play.Do("wait 0.6");
        Assert.True(Play.Active("shield"));
    }

    /// <summary>
    /// Score bar value; the boss tests expect it to be held at 499.8 while a boss is out.
    /// </summary>
    static float Bar => Play.Find<Slider>("scoreBar").value;
    /// <summary>
    /// Name of the animation on that Spine track, or null when the track plays nothing; the tests
    /// read track 1 for actions such as attack or summon and track 2 for die.
    /// </summary>
    static string Anim(GameObject go, int track) =>
        go.GetComponent<Spine.Unity.SkeletonAnimation>().state.GetCurrent(track)?.animationName;
    /// <summary>
    /// The four skill button names; Locked is true only when none of them is interactable.
    /// </summary>
    static readonly string[] skills = { "Slash", "Throw", "Special", "Transfigure" };
    static bool Locked => skills.All(s => !Play.Find<Button>(s).interactable);

    /// <summary>Runs frames until the condition holds, for at most that long.</summary>
    static bool Until(System.Func<bool> condition, double seconds)
    {
        // Makes at most seconds * 60 checks, with one Engine.Step after each, plus a last check
        // after the final step. For example, 0.2 s gives 12 steps and 13 checks. A condition that
        // is already true returns before any step.
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    // Enemies
    [Fact]
    public void SwordsmenStrikeThrowersThrowWeaponsKillForScoreLeftoversLeaveOffScreen()
    {
        Run();
        GameObject sword = Put<EnemySP1>(4);
        Play.Do("wait 1");
        Assert.StartsWith("attack", Anim(sword, 1));   // saw the hero and swung
        GameObject thrower = Put<EnemySP3>(8);
        // Within 0.2 s of being placed at 8, the thrower throws, logging its sound and leaving a
        // knife clone.
        Assert.Contains("sound: Throw", Play.Do("wait 0.2"));
        Assert.True(Play.Active("Knife(Clone)"));
        float score = Data.score;
        int amsat = Data.allKillAmsat;
        // The thrown blade must reach the thrower within 0.8 s, after which track 2 plays die.
        List<string> said = Play.Do("click Throw\nwait 0.8");
        Assert.Contains("sound: Hitted", said);
        Assert.Equal("die", Anim(thrower, 2));
        Assert.True(Play.Active("bloodEffect"));
        // The upper bound of 180 leaves room for the per-frame gain over the 0.8 s wait: 48 frames
        // × 0.1 = 4.8 on top of the 175.
        Assert.InRange(Data.score - score, 175, 180);   // and 0.1 a frame
        Assert.Equal(amsat + 1, Data.allKillAmsat);
        // After 1.5 s more, the dead thrower is gone and the swordsman, never hit, has left;
        // killNumber counts only the thrower, so leaving the screen is no kill.
        Play.Do("wait 1.5");
        Assert.True(thrower == null);
        Assert.True(sword == null, "walked off the left edge");
        Assert.Equal(1, Data.killNumber);
    }

    /// <summary>
    /// Names are spawnable prefab names. Points decide which total should grow: 100 is the
    /// swordsmen's allKillKiemsy and 175 is the thrower's allKillAmsat.
    /// </summary>
    [Theory]
    [InlineData("Swordsman", 100)]
    [InlineData("Swordsman2", 100)]
    [InlineData("Thrower", 175)]
    public void AKillScoresAndCountsTowardItsEnemysTotal(string name, int points)
    {
        Run();
        int kiemsy = Data.allKillKiemsy, amsat = Data.allKillAmsat, all = Data.allKillNumber;
        // At -1.5 the enemy is within the slash's reach from the hero's start.
        GameObject enemy = Play.Put(Play.Spawnable.First(p => p.name == name), -1.5f);
        float score = Data.score;
        Play.Do("click Slash\nwait 0.2");
        // The extra 2 covers the per-frame gain during the 0.2 s wait, 12 frames × 0.1 = 1.2.
        Assert.InRange(Data.score - score, points, points + 2);
        Assert.Equal(all + 1, Data.allKillNumber);
        Assert.Equal(kiemsy + (points == 100 ? 1 : 0), Data.allKillKiemsy);
        Assert.Equal(amsat + (points == 175 ? 1 : 0), Data.allKillAmsat);
        Assert.True(Play.Active("bloodEffect"));
        Play.Do("wait 1");
        Assert.True(enemy == null);
    }

    [Theory]
    [InlineData("off screen")]
    [InlineData("game over")]
    [InlineData("boss phase")]
    public void EnemiesLeaveUncountedOffScreenAtGameOverAndInTheBossPhase(string when)
    {
        Run();
        // At -14.6 the enemies are already past the left edge; at 8 they stay in view, so only
        // game over or the boss phase can remove them.
        float x = when == "off screen" ? -14.6f : 8;
        GameObject[] enemies = { Put<EnemySP1>(x), Put<EnemySP2>(x), Put<EnemySP3>(x) };
        // One frame first, so that each enemy exists before the trigger, as the next check
        // confirms.
        Play.Do(Play.Frames(1));
        Assert.True(enemies.All(e => e != null));
        // An empty vitality bar is how this test brings game over; a boss kill brings the boss
        // phase.
        if (when == "game over") HearBar.heartBar.vitalityBar.fillAmount = 0;
        if (when == "boss phase") KillBoss(0);
        List<string> said = Play.Do("wait 0.3");
        // All three must be gone within 0.3 s, with no hit sound and no kill counted.
        Assert.True(enemies.All(e => e == null));
        Assert.DoesNotContain("sound: Hitted", said);
        Assert.Equal(0, Data.killNumber);
    }

    /// <summary>
    /// Per map: how many spawnable slots, counted from slot 0, must appear within 40 s, and the
    /// longest allowed gap between spawns in seconds.
    /// </summary>
    [Theory]
    [InlineData(0, 4, 3f)]
    [InlineData(1, 6, 2f)]
    [InlineData(2, 7, 1.5f)]
    [InlineData(3, 7, 1f)]
    public void EachMapSpawnsFromItsFirstSlotsAtItsPace(int map, int slots, float longest)
    {
        Run();
        Data.player.isCheckShield = true;   // nothing harms the hero while we count
        GameController.gCtr.idMap = map;
        // Run leaves spawning off, so the spawner is switched on here to count what it makes.
        Play.Spawner.gameObject.SetActive(true);
        var seen = new HashSet<GameObject>();
        var used = new HashSet<int>();
        var times = new List<float>();   // of each spawn
        // 40 s at 60 frames a second; each frame scans every Transform for new clones.
        for (int f = 0; f < 40 * 60; f++)
        {
            foreach (Transform t in Engine.Components<Transform>())
            {
                // A clone is matched to its slot by name, the prefab name followed by (Clone). The
                // HashSet counts each object once, however many frames it lives.
                int slot = System.Array.FindIndex(Play.Spawnable, p => t.name == p.name + "(Clone)");
                if (slot >= 0 && seen.Add(t.gameObject)) { used.Add(slot); times.Add(f / 60f); }
            }
            Engine.Step();
        }
        // The used slots must be exactly 0 to slots - 1; map 0, for instance, must use slots 0 to
        // 3 and none beyond.
        Assert.Equal(Enumerable.Range(0, slots), used.OrderBy(i => i));
        // Gaps between successive spawn times. The shortest must be 0.19 to 0.4 s. The longest
        // must lie from 0.6 below to 0.05 above the map's pace: for map 0, 2.4 to 3.05 s.
        float[] gaps = times.Zip(times.Skip(1), (a, b) => b - a).ToArray();
        Assert.InRange(gaps.Min(), 0.19f, 0.4f);
        Assert.InRange(gaps.Max(), longest - 0.6f, longest + 0.05f);
    }

    /// <summary>A swordsman killed by a blade on it; returns once the kill has counted.</summary>
    static void Kill()
    {
        int kills = Data.killNumber;
        GameObject enemy = Put<EnemySP1>(2);
        Blade(enemy.transform);
        // 0.2 s gives at most 13 checks; the blade must have counted the kill by then or the test
        // fails here.
        Assert.True(Until(() => Data.killNumber > kills, 0.2));
    }

    // Kill streak
    [Fact]
    public void KillsInQuickSuccessionAreNamedDoubleToLegendaryWithTheirSounds()
    {
        Run();
        // Entry i is the name and the sound expected for kill i + 1 in a row; the first kill shows
        // no name and plays the plain hit sound.
        string[] names = { "", "Double Kill", "Triple Kill", "Quadra Kill", "Panta Kill", "Legendary Kill" };
        string[] sounds = { "Hitted", "DoubleKill", "TripleKill", "QuadraKill", "PentaKill", "LeagenKill" };
        for (int i = 0; i < 6; i++)
        {
            Put<EnemySP1>(-1.5f);
            // Kills come about 0.5 s, some 30 frames, apart, well inside the 70-frame gap that the
            // next test shows still keeps a streak.
            List<string> said = Play.Do("click Slash\nwait 0.5");
            Assert.Equal(i + 1, Data.killNumber);
            Assert.Equal(names[i], Play.Text("txtNameKill"));
            Assert.Contains("sound: " + sounds[i], said);
        }
    }

    /// <summary>
    /// 70 frames between kills keeps the streak and 80 ends it, so the window is counted in frames.
    /// At 60 frames a second, 1.5 s would be 90 frames, and 80 would still be inside it.
    /// </summary>
    [Theory]
    [InlineData(70, "Double Kill")]
    [InlineData(80, "")]
    public void TheStreakWindowIs75FramesOf002NotOneAndAHalfSeconds(int frames, string name)
    {
        Run();
        Kill();
        Play.Do(Play.Frames(frames));
        Kill();
        // Two frames let the name and its sound show.
        Play.Do(Play.Frames(2));
        Assert.Equal(name, Play.Text("txtNameKill"));
        // Play.Lines is read as everything logged so far; the DoubleKill sound must be there
        // exactly when the name is.
        Assert.Equal(name != "", Play.Lines.Contains("sound: DoubleKill"));
    }

    // Obstacles
    [Fact]
    public void ASlashBreaksABarrierPoisonLocksTheSkillsAndTheHeroLandsOnARoof()
    {
        Transform hero = Run();
        // At 2.3 ahead, the slash breaks the barrier before it reaches the hero; the full bar
        // afterwards shows that no harm was done.
        Put<BarrierController>(hero.position.x + 2.3f);
        List<string> said = Play.Do("click Slash\nwait 1");
        Assert.Contains("sound: explosion", said);
        Assert.Equal(1f, Play.Fill("vitalityBar"));
        Put<BarrierPoison>(hero.position.x + 3);
        Play.Do("wait 0.5");
        // The poison's lock shows as Play.Do reporting no Throw button to click.
        Assert.Contains("no button: Throw", Play.Do("click Throw"));
        // Placed at y 0, some 5 ahead, so the jump below meets it.
        Put<RoofControl>(hero.position.x + 5, 0);
        Play.Do("hold space 0.3\nwait 0.4");
        Assert.Equal(0f, hero.position.y, 1);   // on the roof, 1.8 above the road
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ABarrierEmptiesTheBarUnlessShielded(bool shielded)
    {
        Transform hero = Run();
        if (shielded) Shield(hero);
        // At 3 ahead with no slash, the hero runs into it within 0.6 s; unshielded, the bar goes
        // from 1 to 0 and the save-me panel shows.
        Put<BarrierController>(hero.position.x + 3);
        Play.Do("wait 0.6");
        Assert.Equal(shielded ? 1f : 0f, Play.Fill("vitalityBar"));
        Assert.Equal(!shielded, Play.Active("panelSaveMe"));
    }

    /// <summary>
    /// Lock length in seconds: 10 normally, 5 with item 1, none while shielded.
    /// </summary>
    [Theory]
    [InlineData(false, false, 10f)]
    [InlineData(true, false, 5f)]
    [InlineData(false, true, 0f)]
    public void PoisonLocksTheSkillsTenSecondsFiveWithItem1AndNotWhileShielded(bool item1, bool shielded, float seconds)
    {
        Transform hero = Run();
        // isItem1 is static, so it is set before the poison is met.
        PanelItem.isItem1 = item1;
        if (shielded) Shield(hero);
        Put<BarrierPoison>(hero.position.x + 2);
        Play.Do("wait 0.4");
        Assert.Equal(seconds > 0, Locked);
        Assert.Equal(seconds > 0, Play.Active("effPoison"));
        if (seconds == 0) return;
        // For 10 s: the lock is checked at 0.4 s and again at about 9.8 s after placement, and it
        // must be over by about 10.4 s.
        Play.Do(Play.Wait(seconds - 0.6));
        Assert.True(Locked);
        Play.Do("wait 0.6");
        Assert.True(skills.All(s => Play.Find<Button>(s).interactable));
        Assert.False(Play.Active("effPoison"));
    }

    [Fact]
    public void TheHeroJumpsUpThroughARoofStandsOnItAndDropsWhenItHasPassed()
    {
        Transform hero = Run();
        GameObject roof = Put<RoofControl>(hero.position.x + 3, 0);   // its top at -1, over the hero's head
        BoxCollider2D box = roof.GetComponent<BoxCollider2D>();
        // While the hero is below it, the roof's collider is a trigger, so the hero can pass up
        // through it.
        Play.Do(Play.Frames(2));
        Assert.True(box.isTrigger);
        Play.Do("hold space 0.3");
        float top = hero.position.y;
        // Records the highest point reached until the collider stops being a trigger, which the
        // test takes as the roof turning solid under the hero.
        Assert.True(Until(() => { top = Mathf.Max(top, hero.position.y); return !box.isTrigger; }, 0.5));
        Assert.True(top > 0.1f);   // went up through it
        Play.Do("wait 0.4");
        Assert.Equal(0f, hero.position.y, 1);
        Play.Do("wait 1");
        // A second later the roof has passed and the hero is back at -1.8, the road height.
        Assert.Equal(-1.8f, hero.position.y, 1);
    }

    // Damage
    [Fact]
    public void AStrikeTakesATenthOfTheBarAndFlashesTheHitPanel()
    {
        Transform hero = Run();
        // At 8 ahead, the swordsman has time to meet the hero and strike within 1.5 s.
        Put<EnemySP1>(hero.position.x + 8);
        Assert.True(Until(() => Play.Fill("vitalityBar") < 1, 1.5));
        // A tenth of a full bar, 1 - 0.1 = 0.9, compared to 3 decimals.
        Assert.Equal(0.9f, Play.Fill("vitalityBar"), 3);
        Play.Do(Play.Frames(2));
        Assert.True(Play.Active("hitPanel"));
        Play.Do("wait 0.5");
        Assert.False(Play.Active("hitPanel"));
        Assert.Equal(0.9f, Play.Fill("vitalityBar"), 3);   // one swing, one hit
    }

    /// <summary>
    /// The weapon that hits, the hero's state, and the share of the bar lost: 0.1 plain, 0.05
    /// transformed, 0 shielded or in the special.
    /// </summary>
    [Theory]
    [InlineData("knife", "", 0.1f)]
    [InlineData("knife", "transformed", 0.05f)]
    [InlineData("knife", "shielded", 0f)]
    [InlineData("knife", "special", 0f)]
    [InlineData("sword", "transformed", 0.05f)]
    [InlineData("sword", "shielded", 0f)]
    [InlineData("sword", "special", 0f)]
    public void AHitTakesATenthHalfTransformedNoneShieldedOrInTheSpecial(string from, string state, float loss)
    {
        Transform hero = Run();
        if (state == "shielded") Shield(hero);
        else if (state != "") Play.Transfigure();
        if (state == "special")   // the special's refill: its gauge part full, the flag on
        {
            Data.isSpecialSkill = true;
            Data.special.specialImage.fillAmount = 0.5f;
        }
        Vector3 p = hero.position;
        // The knife starts 3 ahead at the hero's height; the swordsman starts 4 ahead on the road.
        if (from == "knife") Knife(p.x + 3, p.y);
        else Put<EnemySP1>(p.x + 4);
        bool flashed = false;
        // 60 frames, one second, checking every frame because the hit panel shows only briefly; it
        // must have flashed exactly when the bar lost something.
        for (int i = 0; i < 60; i++) { Engine.Step(); flashed |= Play.Active("hitPanel"); }
        Assert.Equal(1 - loss, Play.Fill("vitalityBar"), 3);
        Assert.Equal(loss > 0, flashed);
    }

    /// <summary>
    /// Each case names the object that must be active before the knife comes: the shield, the slash
    /// effect, the transformed throw's clone or the kill-all clone.
    /// </summary>
    [Theory]
    [InlineData("shield")]
    [InlineData("slashes")]
    [InlineData("ThrowChao(Clone)")]
    [InlineData("SpecialKillAll(Clone)")]
    public void AThrownKnifeIsTurnedAwayByTheShieldASlashTheTransformedThrowAndTheKillAll(string weapon)
    {
        Transform hero = Run();
        if (weapon == "shield") Shield(hero);
        else if (weapon == "slashes") Play.Do("click Slash");
        else if (weapon == "ThrowChao(Clone)") { Play.Transfigure(); Play.Do("click Throw"); }
        else Play.Put(Data.gameControl.specialKillAll, hero.position.x, hero.position.y);
        Assert.True(Until(() => Play.Active(weapon), 0.5));
        Vector3 w = Play.Find<Transform>(weapon).position;
        // The knife starts 1.2 right of that object at its height, so it meets the object before
        // it reaches the hero.
        Knife(w.x + 1.2f, w.y);
        List<string> said = Play.Do("wait 1.1");
        // The clash logs HitWeaponThrow, the knife is gone and the bar is untouched.
        Assert.Contains("sound: HitWeaponThrow", said);
        Assert.False(Play.Active("Knife(Clone)"));
        Assert.Equal(1f, Play.Fill("vitalityBar"));
    }

    /// <summary>
    /// The GameObject of that name, or null when Play.Find gives no Transform.
    /// </summary>
    static GameObject Find(string name) => Play.Find<Transform>(name)?.gameObject;

    /// <summary>Jumps and throws from high up until the condition holds; returns the throws taken.</summary>
    static int JumpThrows(System.Func<bool> done)
    {
        int n = 0;
        while (!done() && n++ < 4) Play.Do("hold space 0.3\nclick Throw\nwait 3.4");   // the throw's cooldown is 3.3 s
        return n;
    }

    // Boss
    [Fact]
    public void AFullScoreBarBringsABossWeaponsWoundItItsDeathPaysAndOpensThePortal()
    {
        Run();
        // The bar grows 0.1 a frame, as the next test's 499.75 becoming 499.95 over two frames
        // shows, so it reaches 500 five frames later and boss 1 comes with its sound.
        Play.Find<Slider>("scoreBar").value = 499.5f;
        Assert.Contains("sound: bosssml1", Play.Do("wait 0.2"));
        GameObject boss = Find("Boss1(Clone)");
        Assert.NotNull(boss);
        // Allows up to 8 s for the boss to attack, shown by a boss bullet or the flydown
        // animation.
        Assert.True(Until(() => Play.Active("BulletBoss(Clone)") || Anim(boss, 1) == "flydown", 8), "it attacks");
        // With a boss out, the bar is held at 499.8.
        Assert.Equal(499.8f, Bar);
        Slider health = Health(boss);
        // Throws must wound it below 10 within one to three tries; health is then set to 1, so the
        // next throw should kill it.
        Assert.InRange(JumpThrows(() => health.value < 10), 1, 3);
        health.value = 1;
        float score = Data.score;
        Assert.InRange(JumpThrows(() => health.value == 0), 1, 3);
        Assert.True(Data.score - score >= 5000);
        Assert.True(Until(() => Play.Active("Portal(Clone)"), 5));
        Play.Do(Play.Frames(2));
        Assert.True(boss == null);
        Assert.True(Play.Active("panelKillBoss"));
        // The saved kill count for boss 1 is now 1.
        Assert.Equal(1, PlayerPrefs.GetInt("AllKillBoss1"));
    }

    [Fact]
    public void TheBossesComeInTurnAndRoundAgainWhenTheBarIsExactlyFullAndHoldItAt499Point8()
    {
        Run();
        // The bosses come in the order 1, 2, 3, then 1 again.
        foreach (int i in new[] { 1, 2, 3, 1 })
        {
            Play.Find<Slider>("scoreBar").value = 499.75f;
            Play.Do(Play.Frames(2));   // 499.95: not yet
            Assert.Null(Find("Boss" + i + "(Clone)"));
            Assert.True(Until(() => Find("Boss" + i + "(Clone)") != null, 0.1));   // 500, the slider's max
            Assert.Equal(499.8f, Bar);
            // Two seconds later the bar is still held at 499.8.
            Play.Do("wait 2");
            Assert.Equal(499.8f, Bar);
            // The boss is removed by hand, with no kill, so the test then clears isCheckBoss
            // itself.
            Object.Destroy(Find("Boss" + i + "(Clone)"));
            Play.Do(Play.Frames(2));
            Data.gameControl.isCheckBoss = false;   // as the next map's exit leaves it
        }
        // Any logged exception across the four rounds fails the test.
        Assert.DoesNotContain(Play.Lines, l => l.StartsWith("exception:"));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void ABossDeathGives5000AndSavesItsKillByItsCloneName(int i)
    {
        Run();
        float score = Data.score;
        GameObject boss = KillBoss(i);
        Blade(boss.transform);   // a second blade in the same frame
        List<string> said = Play.Do("wait 0.1");
        Assert.Contains("sound: MonsterKill", said);
        // Two blades in one frame must still pay 5000 only once; the bound of 5002 leaves room
        // only for the per-frame gain.
        Assert.InRange(Data.score - score, 5000, 5002);
        // Just after the death, time runs at a tenth of normal speed and the boss status flag is
        // set.
        Assert.Equal(0.1f, Time.timeScale);
        Assert.True(BossController.isStatusBoss);
        Play.Do("wait 4.5");
        Assert.True(boss == null);
        Assert.True(Data.isKillBoss);
        // Only AllKillBoss(i + 1) is 1; for example, index 0 saves AllKillBoss1.
        for (int n = 1; n <= 3; n++) Assert.Equal(n == i + 1 ? 1 : 0, PlayerPrefs.GetInt("AllKillBoss" + n));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void AtHealth5TheBossRetreatsOffScreen(int i)
    {
        Run();
        GameObject boss = Boss(i);
        // One blade takes 6 to 5, the health at which it retreats.
        Health(boss).value = 6;
        Blade(boss.transform);
        Play.Do("wait 1.8");
        Assert.Equal(5f, Health(boss).value);
        // After 1.8 s it must be beyond x 10 and above y 6; the position is the failure message.
        Assert.True(boss.transform.position.x > 10 && boss.transform.position.y > 6, boss.transform.position.ToString());
    }

    [Fact]
    public void TheKillClearsEnemiesThenBarriersAndCoinPatterns()
    {
        Run();
        KillBoss(0);
        Play.Do("wait 0.1");
        // Enemies placed after the death vanish within two frames.
        GameObject[] enemies = { Put<EnemySP1>(8), Put<EnemySP3>(8) };
        // Barriers and a coin pattern far ahead at x 30 survive 3 s and go only once isKillBoss is
        // set; no CoinType component may remain.
        GameObject[] rest = { Put<BarrierController>(30), Put<BarrierPoison>(30), Play.Put(Play.Find<CoinManager>().coin[0], 30, 0) };
        Play.Do(Play.Frames(2));
        Assert.True(enemies.All(e => e == null));
        Play.Do("wait 3");
        Assert.True(rest.All(e => e != null));
        Assert.True(Until(() => Data.isKillBoss, 2));
        Play.Do(Play.Frames(3));
        Assert.True(rest.All(e => e == null));
        Assert.Empty(Engine.Components<CoinType>());
    }

    [Fact]
    public void Boss2SummonsItsFox()
    {
        Run();
        GameObject boss = Boss(1);
        // Boss 2 summons within 12 s, playing summon on track 1.
        Assert.True(Until(() => Play.Active("Fox(Clone)"), 12));
        Assert.Equal("summon", Anim(boss, 1));
        Transform fox = Play.Find<Transform>("Fox(Clone)");
        // The fox appears at x 14 to 15, and a second later it is about 7.5 further left.
        Assert.InRange(fox.position.x, 14, 15);
        Play.Do("wait 1");
        Assert.InRange(fox.position.x, 6.5f, 7.5f);   // an enemy walking in at 7.5 a second
        Assert.Equal(-2.8f, fox.position.y, 1);   // landed on the road
    }

    /// <summary>
    /// The Canvas animator's state: the portal tests expect OffUI2 when the UI hides and OnUI2 when
    /// it returns.
    /// </summary>
    static string CanvasState => Play.Find<Animator>("Canvas").currentState;
    /// <summary>
    /// True only when the skill panel, the pause button and the score bar are all active.
    /// </summary>
    static bool UiShown => Play.Active("ControlSkill") && Play.Active("ButtonPause") && Play.Active("scoreBar");

    // Next map
    [Fact]
    public void ThePortalLeadsToTheNextMapWhoseCoinRoadEndsAtTheExitShowingTheUi()
    {
        Run();
        KillBoss(0);
        Assert.True(Until(() => Play.Active("Portal(Clone)"), 5));
        // The map index becomes 1 within a second of the portal showing.
        Assert.True(Until(() => GameController.gCtr.idMap == 1, 1));
        int coins = Data.coin;
        // Between maps the skill buttons are gone, so the click finds no Slash button.
        Assert.Contains("no button: Slash", Play.Do("click Slash\nwait 0.1"));
        Assert.True(Play.Active("Road2"));
        Assert.False(Play.Active("Road"));
        Assert.True(Play.Active("CoinNextMap(Clone)"));
        // Allows up to 10 s on the coin road for the pause button to come back at its exit.
        Assert.True(Until(() => Play.Active("ButtonPause"), 10));
        Assert.InRange(Data.coin - coins, 35, 40);   // the road's 40 coins
        Play.Do("wait 3.1");
        Assert.InRange(Bar, 6, 7);   // cleared 2 s after the exit, growing again
        // The coin background is off again.
        Assert.False(Play.Active("bgCoin"));
        Assert.DoesNotContain("no button: Slash", Play.Do("click Slash"));
    }

    [Theory]
    [InlineData(0, "Road2")]
    [InlineData(1, "Road3")]
    [InlineData(2, "Road")]
    public void ThePortalHidesTheUiAndAdvancesTheMapWithItsBackgrounds(int map, string road)
    {
        Run();
        // Map 2 is expected to lead to index 3 while the first road, Road, shows again.
        GameController.gCtr.idMap = map;
        Play.Do("wait 0.5");
        Data.isKillBoss = true;   // as a boss's death leaves it
        Portal();
        Assert.True(Until(() => GameController.gCtr.idMap == map + 1, 1));
        // Right after the map advances, the skill panel, pause button and score bar are all
        // hidden.
        Assert.False(Play.Active("ControlSkill") || Play.Active("ButtonPause") || Play.Active("scoreBar"));
        Assert.Equal("OffUI2", CanvasState);
        Play.Do(Play.Frames(2));
        foreach (string r in new[] { "Road", "Road2", "Road3" }) Assert.Equal(r == road, Play.Active(r));
        Assert.True(Play.Active("CoinNextMap(Clone)"));
    }

    [Fact]
    public void TheExitShowsTheUiAndTwoSecondsLaterClearsTheBossStateAndTheScoreBar()
    {
        Run();
        // Every boss-phase flag and the held bar are set by hand, as a kill would leave them, so
        // their clearing at the exit can be seen.
        Data.isKillBoss = true;   // as a boss's death leaves it
        BossController.isStatusBoss = true;
        Data.gameControl.isCheckBoss = true;
        Play.Find<Slider>("scoreBar").value = 499.8f;
        Portal();
        Assert.True(Until(() => Play.Active("CoinNextMap(Clone)"), 1));
        // Allows up to 10 s for the end of the coin road to bring the UI back, with the Canvas in
        // OnUI2.
        Assert.True(Until(() => UiShown, 10));
        Assert.Equal("OnUI2", CanvasState);
        // The clearing comes 2 s after the exit: at 1.9 s the flags and the 499.8 bar stand, and
        // by 2.1 s all are cleared and the bar has restarted near 0.
        Play.Do("wait 1.9");
        Assert.True(Data.isKillBoss && BossController.isStatusBoss && Data.gameControl.isCheckBoss);
        Assert.Equal(499.8f, Bar);
        Play.Do("wait 0.2");
        Assert.False(Data.isKillBoss || BossController.isStatusBoss || Data.gameControl.isCheckBoss);
        Assert.InRange(Bar, 0, 1);
        Play.Do(Play.Frames(2));
        // Two frames later the coin road itself is gone.
        Assert.False(Play.Active("CoinNextMap(Clone)"));
    }
}
