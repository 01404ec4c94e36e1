using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The enemy side of the gameplay scene: the spawner and what it spawns (enemies, barriers,
/// roofs, trees), the throwers' shared sight line, and the boss spawner with the three bosses,
/// their bullets, the fox and the portal. Enemies and bosses carry the tags "Enemy" and "Boss",
/// which no script switches on, so the screen lists them.
/// </summary>
public static partial class Scenes
{
    static void EnemySide(GameController gc)
    {
        // Spawns land at (10, -1.4), just right of the view, and drop onto the road; the map picks
        // from the first 4, 6 or 7 slots.
        GameObject knife = Knife();
        EnemyManager enemies = Build.Add<EnemyManager>("EnemyManager", null, 4, -6.4f);
        enemies.SpawnObjects = new[]
        {
            Swordsman(), Thrower(knife), Barrier(), PoisonBarrier(), Roof(), Swordsman2("Swordsman2"), Tree()
        };

        // The throwers see the hero while he is on the ground of any map.
        RaycastEnemy sight = Build.Add<RaycastEnemy>("RaycastEnemy");
        sight.sighStart = Build.Obj("sighStart", sight.transform, -5, -2);
        sight.sighEnd = Build.Obj("sighEnd", sight.transform, 9, -2);

        GameObject portal = Portal();
        GameObject bullet = BossBullet();
        BossManger bosses = Build.Add<BossManger>("BossManger", null, 12, 1);
        bosses.boss = new[]
        {
            Boss("Boss1", portal, bullet), Boss2("Boss2", portal, bullet, Swordsman2("Fox")), Boss("Boss3", portal, bullet)
        };
    }

    /// <summary>A falling body: a trigger box from its feet up, that stops on the first road or roof.</summary>
    static GameObject Body(string name, string tag, float width, float height)
    {
        GameObject go = Build.Prefab(name);
        go.tag = tag;
        go.AddComponent<Rigidbody2D>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(0, height / 2);
        box.isTrigger = true;
        return go;
    }

    /// <summary>The sight line reaches 3 ahead at chest height; the slash, 0.27 s on, 2.5.</summary>
    static void Sight(dynamic enemy, Transform body)
    {
        enemy.sighStart = Build.Obj("sighStart", body, -0.5f, 0.8f);
        enemy.sighEnd = Build.Obj("sighEnd", body, -3, 0.8f);
        enemy.slashStart = Build.Obj("slashStart", body, 0, 0.8f);
        enemy.slashEnd = Build.Obj("slashEnd", body, -2.5f, 0.8f);
        enemy.bloodEffect = Inactive("bloodEffect", body);
    }

    static GameObject Swordsman()
    {
        GameObject go = Body("Swordsman", "Enemy", 1, 2);
        EnemySP1 enemy = go.AddComponent<EnemySP1>();
        enemy.rigEn1 = go.GetComponent<Rigidbody2D>();
        enemy.boxEn1 = go.GetComponent<BoxCollider2D>();
        enemy.en1Anim = go.AddComponent<SkeletonAnimation>();
        Sight(enemy, go.transform);
        return go;
    }

    static GameObject Swordsman2(string name)
    {
        GameObject go = Body(name, "Enemy", 1, 2);
        EnemySP2 enemy = go.AddComponent<EnemySP2>();
        enemy.rigEn2 = go.GetComponent<Rigidbody2D>();
        enemy.boxEn2 = go.GetComponent<BoxCollider2D>();
        enemy.en2Anim = go.AddComponent<SkeletonAnimation>();
        Sight(enemy, go.transform);
        return go;
    }

    static GameObject Thrower(GameObject knife)
    {
        GameObject go = Body("Thrower", "Enemy", 1, 2);
        EnemySP3 enemy = go.AddComponent<EnemySP3>();
        enemy.rigEn3 = go.GetComponent<Rigidbody2D>();
        enemy.boxEn3 = go.GetComponent<BoxCollider2D>();
        enemy.en3Anim = go.AddComponent<SkeletonAnimation>();
        enemy.throwEnemy = knife;
        enemy.bloodEffect = Inactive("bloodEffect", go.transform);
        return go;
    }

    static GameObject Knife()
    {
        GameObject go = Build.Prefab("Knife");
        go.tag = "throwEnemy";
        ThrowEnController knife = go.AddComponent<ThrowEnController>();
        knife.boxThrowEn = go.AddComponent<CircleCollider2D>();
        knife.boxThrowEn.radius = 0.2f;
        knife.boxThrowEn.isTrigger = true;
        knife.effectThrow = Build.Obj("effectThrow", go.transform);
        return go;
    }

    static GameObject Barrier()
    {
        GameObject go = Build.Prefab("Barrier");
        go.tag = "barrier";
        go.AddComponent<SpriteRenderer>();
        BarrierController barrier = go.AddComponent<BarrierController>();
        barrier.rigBarrier = go.AddComponent<Rigidbody2D>();
        barrier.boxBarrier = go.AddComponent<PolygonCollider2D>();
        barrier.boxBarrier.points = new[] { new Vector2(-0.5f, 0), new Vector2(0.5f, 0), new Vector2(0, 1.2f) };
        barrier.boxBarrier.isTrigger = true;
        barrier.effSmock = Build.Obj("effSmock", go.transform);
        return go;
    }

    static GameObject PoisonBarrier()
    {
        GameObject go = Body("PoisonBarrier", "barrierpoison", 1, 1.2f);
        BarrierPoison barrier = go.AddComponent<BarrierPoison>();
        barrier.rigBarrier = go.GetComponent<Rigidbody2D>();
        barrier.box = go.GetComponent<BoxCollider2D>();
        barrier.childObj = new[] { Build.Obj("Barrel", go.transform), Build.Obj("Poison", go.transform) };
        barrier.effSmoke = Inactive("effSmoke", go.transform);
        return go;
    }

    /// <summary>
    /// A roof that scrolls with the houses. Its top is 1 below its height, where the hero's feet are
    /// when the hero's centre is level with it, so it turns solid just as the hero clears it.
    /// </summary>
    static GameObject Roof()
    {
        GameObject go = Build.Prefab("Roof");
        go.tag = "Roof1";
        go.AddComponent<TreeMap2>();
        RoofControl roof = go.AddComponent<RoofControl>();
        roof.box2D = go.AddComponent<BoxCollider2D>();
        roof.box2D.size = new Vector2(8, 0.5f);
        roof.box2D.offset = new Vector2(0, -1.25f);
        return go;
    }

    static GameObject Tree()
    {
        GameObject go = Build.Prefab("Tree");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<TreeMap2>();
        return go;
    }

    /// <summary>The portal a dead boss leaves: it scrolls toward the hero like the houses.</summary>
    static GameObject Portal()
    {
        GameObject go = Build.Prefab("Portal");
        go.tag = "blackholdIn";
        go.AddComponent<TreeMap2>();
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(2, 4);
        box.isTrigger = true;
        return go;
    }

    static GameObject BossBullet()
    {
        GameObject go = Build.Prefab("BulletBoss");
        go.tag = "BulletBoss";
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        BulletBoss bullet = go.AddComponent<BulletBoss>();
        bullet.boxBulletBoss = go.AddComponent<CircleCollider2D>();
        bullet.boxBulletBoss.radius = 0.3f;
        bullet.boxBulletBoss.isTrigger = true;
        bullet.effFire = Build.Prefab("effFire");
        return go;
    }

    /// <summary>
    /// A boss's body: a kinematic trigger box, tall enough that the hero's throws reach it when it
    /// flies low, and its skeleton.
    /// </summary>
    static GameObject BossBody(string name)
    {
        GameObject go = Build.Prefab(name);
        go.tag = "Boss";
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(3, 6);
        box.isTrigger = true;
        go.AddComponent<SkeletonAnimation>();
        return go;
    }

    static Slider Health(GameObject boss)
    {
        Slider health = Build.Add<Slider>("heathBar", boss.transform, 0, 3.5f);
        health.maxValue = 10;
        health.value = 10;
        return health;
    }

    /// <summary>The dive ends when the line ahead and below meets the hero; the strike tests a longer one.</summary>
    static GameObject Boss(string name, GameObject portal, GameObject bullet)
    {
        GameObject go = BossBody(name);
        BossController boss = go.AddComponent<BossController>();
        boss.boxBoss = go.GetComponent<BoxCollider2D>();
        boss.animBoss = go.GetComponent<SkeletonAnimation>();
        boss.heathBar = Health(go);
        boss.blackHoldIn = portal;
        boss.bulletBoss = bullet;
        boss.bloodEffect = Inactive("bloodEffect", go.transform);
        boss.effDie = Build.Obj("effDie", go.transform);
        boss.rayStart = Build.Obj("rayStart", go.transform);
        boss.rayEnd = Build.Obj("rayEnd", go.transform, -2.5f, -4);
        boss.signStart = Build.Obj("signStart", go.transform);
        boss.sigEnd = Build.Obj("sigEnd", go.transform, -3.5f, -3);
        boss.lyMask = 1 << LayerMask.NameToLayer("Player");
        return go;
    }

    static GameObject Boss2(string name, GameObject portal, GameObject bullet, GameObject fox)
    {
        GameObject go = BossBody(name);
        Boss2Controller boss = go.AddComponent<Boss2Controller>();
        boss.boxBoss = go.GetComponent<BoxCollider2D>();
        boss.animBoss = go.GetComponent<SkeletonAnimation>();
        boss.heathBar = Health(go);
        boss.blackHoldIn = portal;
        boss.bulletBoss = bullet;
        boss.fox = fox;
        boss.bloodEffect = Inactive("bloodEffect", go.transform);
        boss.effDie = Build.Obj("effDie", go.transform);
        return go;
    }
}
