/*
 * Runs enemy scripts and their attacks, spells, traps and movers through short scenes. Each test
 * builds objects with the Lay helpers and advances simulated time with Host.Frame or Host.Run. It
 * then checks positions, HP, animator flags, heard clips and spawned clones. Random outcomes are
 * fixed with Lay.Seed, whose predicate replays, in order, the draws the code under test makes next
 * and states the values the test needs. Hits come from the 2D physics overlap tests, which count
 * boxes and circles as touching only when they strictly overlap. PlayerStatus and Player are read
 * through static members after each step.
 */
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;
using R = UnityEngine.Random;

public class EnemyTests : SceneTest
{
    /// <summary>A ranged spawner of the enemy: Effect "Shot" spawned as its child unless Effect2 is set.</summary>
    static T Spawner<T>(Component enemy) where T : MonoBehaviour, new()
    {
        var s = enemy.Child<T>("Spawner");
        // T is only known to be a MonoBehaviour, so fields are set by name through reflection.
        // GetField returns null for a name that T lacks as a public field, and calling SetValue on
        // that null throws. Every spawner type passed here therefore needs all four public fields.
        void Set(string field, object value) => typeof(T).GetField(field).SetValue(s, value);
        Set("EnemySprite", enemy.GetComponent<SpriteRenderer>());
        Set("AttackSprite", Lay.Attack);
        Set("Instantposi", s.gameObject);
        Set("Effect", new GameObject("Shot"));
        return s;
    }

    [Fact]
    public void EnemyWandersChasesThePlayerInItsAreaAndAttacksInRange()
    {
        var enemy = Lay.Enemy<Enemy>();
        var swing = enemy.EAttack1 = Lay.Swing(enemy);
        Lay.SearchArea(enemy, 0.5f);
        // The second seeded draw, 3 from R.Range(1, 6), is what the asserts then see as walking
        // right ("r_w").
        Lay.Seed(() => { R.Range(0.3f, 1f); return R.Range(1, 6) == 3; });
        Host.Run(0.25f);
        // Moving 0.125 in 0.25 s is a walk of 0.5 units per second, checked to two decimals.
        Assert.Equal(0.125f, enemy.transform.position.x, 2);
        Assert.Equal(Lay.Hash("r_w"), Lay.State(enemy.ani));

        // The target stands 0.6 to the left. The enemy turns left ("l_w") and walks 0.3, from
        // 0.125 to about -0.175, which leaves it 0.3 from the target at -0.475. It then attacks
        // quickly (attacktime under 0.3) and must not move during the next 0.5 s.
        Lay.Target(enemy.transform.position.x - 0.6f, 0);
        Host.Run(0.5f);
        Assert.True(enemy.ani.GetBool("attack"));
        Assert.Equal(new[] { "AttackSE" }, Lay.Heard(enemy.audi));
        Assert.Equal(Lay.Hash("l_w"), Lay.State(enemy.ani));
        Assert.True(swing.attacktime < 0.3f);
        var at = enemy.transform.position;
        Assert.Equal(-0.175f, at.x, 1);
        Host.Run(0.5f);
        Assert.Equal(at, enemy.transform.position);
    }

    [Fact]
    public void EnemyDropsItsTargetOneUnitAwayOrAtAWall()
    {
        var enemy = Lay.Enemy<Enemy>();
        var target = Lay.Obj("PLAYER", 0.9f, 0);
        Host.Frame();
        enemy.SendMessage("SearchOn", target);
        Host.Frame();
        Assert.True(enemy.Player == target);
        // With the enemy at the origin, the new spot is sqrt(0.3² + 1.2²) ≈ 1.24 away, past the
        // one-unit limit. The first spot, at 0.9, was within it, so the target was kept.
        target.transform.position = new Vector3(0.3f, 1.2f, 0);
        Host.Frame();
        Assert.True(enemy.Player == null);

        enemy.SendMessage("SearchOn", target);
        Lay.Add<BoxCollider2D>("Wall", w => w.gameObject.tag = "EnemyWall").At(0.5f, 0);
        Host.Frame();
        Assert.True(enemy.Player == null);
    }

    [Fact]
    public void EnemyDamageIsLessDefenceAndAtLeastOneThenDeath()
    {
        var enemy = Lay.Enemy<Enemy>();
        enemy.ButuriBougyoryoku = 3;
        Host.Frame();
        Lay.Seed(() => R.Range(2, 5) == 4);
        // Life is traced by differences. With defence 3 and the draw 4, a hit of 10 takes 6 and
        // pops "6". The magic hit with the draw -1 takes 11. With defence 50, a hit of 10 still
        // takes 1.
        enemy.SendMessage("DAMAGE", 10);
        Assert.Equal(94, enemy.EnemyLife);
        Assert.Equal("6", Lay.Popped("Exptext"));
        Assert.Equal(Color.red, enemy.Enemysp.color);
        Assert.Equal(new[] { "DamageSE" }, Lay.Heard(enemy.audi));
        // The red hit tint must be back to plain white within 0.15 s.
        Host.Run(0.15f);
        Assert.Equal(new Color(1, 1, 1), enemy.Enemysp.color);
        Lay.Seed(() => R.Range(-1, 2) == -1);
        enemy.SendMessage("M_DAMAGE", 10);
        Assert.Equal(83, enemy.EnemyLife);
        enemy.ButuriBougyoryoku = 50;
        enemy.SendMessage("DAMAGE", 10);
        Assert.Equal(82, enemy.EnemyLife);

        // Life 0 makes the next frame destroy the enemy, so the comparison with null holds, and
        // leaves a Deadenemy clone.
        enemy.EnemyLife = 0;
        Host.Frame();
        Assert.True(enemy == null);
        Assert.NotNull(Lay.Clone("Deadenemy"));
    }

    [Fact]
    public void StunHoldsTheEnemyFiveSecondsWithoutStackingAndPoisonTicksThree()
    {
        var enemy = Lay.Enemy<Enemy>();
        Host.Frame();
        Lay.Seed(() => R.Range(1, 50) == 5);
        // A draw of 5 from R.Range(1, 50) stuns: stop2 is set and a kizetu icon is spawned as the
        // enemy's child.
        enemy.SendMessage("DAMAGE_KIZETU", 10);
        Assert.True(enemy.stop2);
        var icon = Lay.Clone("kizetu");
        Assert.Equal(enemy.transform, icon.transform.parent);
        var at = enemy.transform.position;
        Host.Run(2);
        // A second stun 2 s in, with the first icon destroyed, must neither spawn a new icon nor
        // extend the hold. The enemy is still in place at 4.9 s and released at 5.1 s, five
        // seconds after the first stun.
        Lay.Seed(() => R.Range(1, 50) == 5);
        enemy.SendMessage("DAMAGE_KIZETU", 10);
        Object.Destroy(icon);
        Host.Run(2.9f);
        Assert.Null(Lay.Clone("kizetu"));
        Assert.Equal(at, enemy.transform.position);
        Host.Run(0.2f);
        Assert.False(enemy.stop2);

        int life = enemy.EnemyLife;
        // With Doku false, a DOKU message takes no life over 3 s. Once Doku is true and the draw
        // is 2, three points are gone by 2.55 s and the sprite is magenta.
        enemy.SendMessage("DOKU");
        Host.Run(3);
        Assert.Equal(life, enemy.EnemyLife);
        enemy.Doku = true;
        Lay.Seed(() => R.Range(1, 3) == 2);
        enemy.SendMessage("DOKU");
        Host.Run(2.55f);
        Assert.Equal(life - 3, enemy.EnemyLife);
        Assert.Equal(Color.magenta, enemy.Enemysp.color);
    }

    [Fact]
    public void EnemySubAttackOneInFiveEndsThroughSAend()
    {
        var enemy = Lay.Enemy<Enemy>();
        enemy.subAttack = true;
        enemy.SubAttackEnemyStopTime = 0.5f;
        var swing = enemy.EAttack1 = Lay.Swing(enemy);
        var target = Lay.Obj("PLAYER", 0.1f, 0);
        Host.Frame();
        enemy.SendMessage("SearchOn", target);
        // With subAttack set, a draw of 5 from R.Range(1, 6) picks the sub attack instead of the
        // plain one. Its collider is on at once and off again by 0.55 s, just past
        // SubAttackEnemyStopTime 0.5.
        Lay.Seed(() => R.Range(1, 6) == 5);
        Host.Frame();
        Assert.True(enemy.ani.GetBool("sub_attack") && !enemy.ani.GetBool("attack"));
        Assert.Equal(new[] { "SubAttackSE" }, Lay.Heard(enemy.audi));
        Assert.True(swing.subattackcol.enabled);
        Host.Run(0.55f);
        Assert.False(swing.subattackcol.enabled);
    }

    [Fact]
    public void Enemy2KeepsItsTargetWithNotnullSubAttacksEveryTwoSecondsShootingOnceAndSavesItsFlag()
    {
        // The level name becomes part of the saved flag key, checked at the end as FLAGcaveEnemy.
        Application.loadedLevelName = "cave";
        var enemy = Lay.Enemy<Enemy2>();
        enemy.notnull = enemy.subAttack = enemy.FLAGOn = true;
        var shots = enemy.EAttack2 = Spawner<EnemyAttack_Enkyori>(enemy);
        shots.Effect2[0] = new GameObject("Left");
        // With notnull the target is kept at 3 units, beyond the one-unit drop distance that the
        // plain enemy uses.
        var target = Lay.Obj("PLAYER", 3, 0);
        Host.Frame();
        enemy.SendMessage("SearchOn", target);
        // There is no sub attack by 1.9 s. With the draw 2 from R.Range(1, 3), one starts before
        // 2.05 s.
        Host.Run(1.9f);
        Assert.True(enemy.Player == target);
        Assert.False(enemy.ani.GetBool("sub_attack"));
        Lay.Seed(() => R.Range(1, 3) == 2);
        Host.Run(0.15f);
        Assert.Equal(new[] { "SubAttackSE" }, Lay.Heard(enemy.audi));
        // Attack sprite 1 is a side with no Effect2, so the spawner creates a Shot as its own
        // child. After that shot is destroyed, 0.5 s more brings no second one.
        enemy.Enemysp.sprite = Lay.Attack[1];
        Host.Run(0.5f);
        var shot = Lay.Clone("Shot");
        Assert.Equal(shots.transform, shot.transform.parent);
        Object.Destroy(shot);
        Host.Run(0.5f);
        Assert.Null(Lay.Clone("Shot"));

        enemy.EnemyLife = 0;
        Host.Frame();
        Assert.True(enemy == null);
        Assert.True(Prefs.HasKey("FLAGcaveEnemy"));
    }

    [Fact]
    public void Enemy3PicksAttack2OneInFiveAndIsPoisoned()
    {
        Application.loadedLevelName = "cave";
        var enemy = Lay.Enemy<Enemy3>();
        enemy.EnemyStopTime2 = 0.5f;
        enemy.Doku = enemy.FLAGOn = true;
        var swing = enemy.EAttack1 = Lay.Swing(enemy);
        enemy.EAttack3 = Spawner<EnemyAttack_Enkyori2>(enemy);
        var target = Lay.Obj("PLAYER", 0.1f, 0);
        Host.Frame();
        enemy.SendMessage("SearchOn", target);
        // A draw of 3 from R.Range(0, 5) picks attack2, whose attacktime is over 0.3. Under the
        // next seed, a draw of 0 brings back the plain attack with attacktime under 1.
        Lay.Seed(() => R.Range(0, 5) == 3);
        Host.Frame();
        Assert.True(enemy.ani.GetBool("attack2") && !enemy.ani.GetBool("attack"));
        Assert.Equal(new[] { "SubAttackSE" }, Lay.Heard(enemy.audi));
        Assert.True(swing.attacktime > 0.3f);
        Lay.Seed(() => { R.Range(0.2f, 1f); return R.Range(0, 5) == 0; });
        Host.Run(1.6f);
        Assert.True(enemy.ani.GetBool("attack"));
        Assert.True(swing.attacktime < 1);

        Lay.Seed(() => R.Range(1, 3) == 2);
        enemy.SendMessage("DOKU");
        int life = enemy.EnemyLife;
        enemy.speed = 0;
        Host.Run(2.55f);
        Assert.Equal(life - 3, enemy.EnemyLife);
        enemy.EnemyLife = 0;
        Host.Frame();
        Assert.True(Prefs.HasKey("FLAGcaveEnemy"));
    }

    [Fact]
    public void Enemy4AttacksThroughItsRangedSpawnerAndTakesAtLeastNodamage()
    {
        var enemy = Lay.Enemy<Enemy4>();
        // With both defences at 50, a hit of 10 takes exactly nodamage, 3 points, leaving 97.
        enemy.nodamage = 3;
        enemy.ButuriBougyoryoku = enemy.MagicBougyoryoku = 50;
        enemy.EAttack1 = Spawner<EnemyAttack_Enkyori3>(enemy);
        var target = Lay.Obj("PLAYER", 0.1f, 0);
        Host.Frame();
        enemy.SendMessage("SearchOn", target);
        Lay.Seed(() => R.Range(0, 5) != 3);
        Host.Frame();
        Assert.True(enemy.ani.GetBool("attack"));
        enemy.Enemysp.sprite = Lay.Attack[2];
        Host.Frame();
        Assert.NotNull(Lay.Clone("Shot"));

        enemy.SendMessage("DAMAGE", 10);
        Assert.Equal(97, enemy.EnemyLife);
        Lay.Seed(() => R.Range(1, 100) != 5);
        enemy.SendMessage("DAMAGE_KIZETU", 10);
        enemy.SendMessage("M_DAMAGE", 10);
        Assert.Equal(95, enemy.EnemyLife);
        // With AttackKyori 2 and the target 1.5 away, no clip may be played over 2.5 s.
        enemy.AttackKyori = 2;
        enemy.audi.Played.Clear();
        target.transform.At(1.5f, 0);
        Host.Run(2.5f);
        Assert.Empty(enemy.audi.Played);
    }

    [Fact]
    public void SwingSlidesWhileTheAttackSpriteShowsAndHitsThePlayerOnce()
    {
        // The index of the attack sprite picks the side. 0 moves the collider offset to -0.18 on
        // x, 1 to +0.18 on x, 2 to +0.18 on y and 3 to -0.18 on y.
        var status = Lay.Target();
        var enemy = Lay.Add<SpriteRenderer>("Enemy", e => e.sprite = Lay.Attack[0]).At(0.6f, 0);
        var swing = Lay.Swing(enemy);
        swing.Doku = true;
        Host.Frame();
        swing.Attack();
        Host.Run(0.2f);
        // At 0.2 s the collider is out but HP is still 20. By 0.3 s, with the draw 1 from
        // R.Range(0, 4), the hit has taken 4 and poisoned the player. At 0.5 s the collider is off
        // and back at zero, with no second hit.
        Assert.Equal((true, -0.18f, 20), (swing.thiscol.enabled, System.MathF.Round(swing.thiscol.offset.x, 2), PlayerStatus.HP));
        Lay.Seed(() => R.Range(0, 4) == 1);
        Host.Run(0.1f);
        Assert.True(PlayerStatus.HP == 16 && PlayerStatus.Doku);
        Host.Run(0.2f);
        Assert.Equal((false, Vector2.zero, 16), (swing.thiscol.enabled, swing.thiscol.offset, PlayerStatus.HP));

        // The enemy is moved to (5, 5) so that the later swings stay clear of the player while
        // each side's offset is read.
        enemy.At(5, 5);
        foreach (var (side, x, y) in new[] { (1, 1, 0), (2, 0, 1), (3, 0, -1) })
        {
            enemy.sprite = Lay.Attack[side];
            swing.Attack();
            Host.Run(0.2f);
            Assert.Equal((x * 0.18f, y * 0.18f), (System.MathF.Round(swing.thiscol.offset.x, 2), System.MathF.Round(swing.thiscol.offset.y, 2)));
            Host.Run(0.15f);
        }
    }

    [Fact]
    public void SwingOnAShieldGuardsSwingsAgainWithAttackSprite2AndTheWeaponSwingHits()
    {
        var status = Lay.Target();
        // The shield is a 0.2 box at x 0.3, between the player and the enemy at 0.75, so the swing
        // meets it and plays guard. The weapon below at (0, -0.6) shows attack sprite 2 and
        // reaches the player, playing damage and taking 3, from 20 to 17.
        var shield = status.Child<BoxCollider2D>("Shield").At(0.3f, 0);
        shield.tag = "Shield";
        shield.size = new Vector2(0.2f, 0.2f);
        var enemy = Lay.Add<SpriteRenderer>("Enemy", e => e.sprite = Lay.Walk).At(0.75f, 0);
        var swing = Lay.Swing(enemy);
        // AttackSprite2[0] equals the walk sprite the enemy shows. With attack2time 0.5, this
        // makes the swing start again, which shows as its collider being on at 0.55 s.
        swing.AttackSprite2 = new[] { Lay.Walk, null, null, null };
        swing.attack2time = 0.5f;
        var weapon = Lay.Add<SpriteRenderer>("Enemy2", e => e.sprite = Lay.Attack[2]).At(0, -0.6f);
        var buki = weapon.Child<EnemyAttack_buki>("Weapon");
        buki.damage = -3;
        var box = buki.AddComponent<BoxCollider2D>();
        box.size = new Vector2(0.2f, 0.2f);
        box.isTrigger = true;
        buki.thiscol = box;
        buki.AttackStoptime = 0.3f;
        buki.AttackAreaspeed = 1;
        buki.EnemySprite = weapon;
        buki.AttackSprite = Lay.Attack;
        Host.Frame();
        swing.Attack();
        buki.Attack();
        Host.Run(0.35f);
        Assert.Equal(new[] { "guard", "damage" }, Lay.Heard(status.audi));
        Assert.Equal(17, PlayerStatus.HP);
        Assert.False(swing.thiscol.enabled || buki.thiscol.enabled);
        Host.Run(0.2f);
        Assert.True(swing.thiscol.enabled);
    }

    [Fact]
    public void SpawnersWithEffect2ShootThatSidesShotAtItsPointOncePerAttackAndEnkyori3OneInFourEffect3AtThatSidesPoint()
    {
        // Both spawners watch the same enemy sprite. Side i's Effect2 is spawned at Point i,
        // placed at (i, 1), with no parent.
        var enemy = Lay.Add<SpriteRenderer>("Enemy", e => e.sprite = Lay.Walk);
        var two = Spawner<EnemyAttack_Enkyori2>(enemy);
        var three = Spawner<EnemyAttack_Enkyori3>(enemy);
        for (int i = 0; i < 4; i++)
        {
            three.Effect2[i] = two.Effect2[i] = new GameObject("Two" + i);
            three.Instantposi2[i] = two.Instantposi2[i] = Lay.Obj("Point" + i, i, 1);
            three.Effect3[i] = new GameObject("Third" + i);
        }
        Host.Frame();
        // A draw of 3 from R.Range(0, 4) also makes Enkyori3 spawn Third0 on the first attack.
        Lay.Seed(() => R.Range(0, 4) == 3);
        enemy.sprite = Lay.Attack[0];
        Host.Frame();
        var shot = Lay.Clone("Two0");
        Assert.Equal((new Vector3(0, 1, 0), null), (shot.transform.position, shot.transform.parent));
        Assert.NotNull(Lay.Clone("Third0"));
        // Switching to sprite 3 without a new Attack call spawns nothing, so each Attack fires
        // once. After two.Attack(), the same sprite gives Two3 at (3, 1).
        enemy.sprite = Lay.Attack[3];
        Host.Frame();
        Assert.Null(Lay.Clone("Two3"));
        two.Attack();
        enemy.sprite = Lay.Attack[3];
        Host.Frame();
        Assert.Equal(new Vector3(3, 1, 0), Lay.Clone("Two3").transform.position);

        enemy.sprite = Lay.Attack[1];
        // Seed 1 and 40 attacks on side 1 are used. At one in four the expected count of Third1 is
        // 10, so anything from 6 to 14 is accepted.
        R.InitState(1);
        int thirds = 0;
        for (int k = 0; k < 40; k++)
        {
            three.Attack();
            Host.Frame();
            var third = Lay.Clone("Third1");
            if (third == null) continue;
            thirds++;
            Assert.Equal(new Vector3(1, 1, 0), third.transform.position);
            Object.Destroy(third);
        }
        Assert.InRange(thirds, 6, 14);
    }

    static T Shot<T>(float x, float y, System.Action<T> set) where T : MonoBehaviour, new()
    {
        var shot = Lay.Add(typeof(T).Name, set).At(x, y);
        // The trigger circle of radius 0.1 makes the physics step send trigger messages between
        // the shot and whatever it overlaps.
        var col = shot.AddComponent<CircleCollider2D>();
        col.radius = 0.1f;
        col.isTrigger = true;
        return shot;
    }

    [Fact]
    public void MagicFliesToWhereThePlayerStoodAndBurstsThereOrOnAHit()
    {
        var status = Lay.Target();
        System.Action<EnemyMagic> magic = m => { m.time = 0.5f; m.speed = 9.6f; m.damage = -3; m.Destroyeffect = new GameObject("Burst"); };
        // The shot waits out time 0.5, so it is still at x 2 at 0.45 s. It then flies at 9.6
        // toward where the player stood. The player steps to (0, 5) before it arrives, so it
        // bursts near x 0 and HP stays 20.
        var miss = Shot(2, 0, magic);
        Host.Run(0.45f);
        Assert.Equal(2f, miss.transform.position.x);
        Host.Run(0.1f);
        status.At(0, 5);
        Host.Run(0.6f);
        Assert.True(miss == null);
        Assert.Equal(0f, Lay.Clone("Burst").transform.position.x, 1);
        Assert.Equal(20, PlayerStatus.HP);
        // Fired from (2, 5), level with the moved player, the same shot hits and takes 3.
        var hit = Shot(2, 5, magic);
        Host.Run(1.5f);
        Assert.True(hit == null);
        Assert.Equal(17, PlayerStatus.HP);

        // The homing shot starts after hassyatime 0.2 and moves at 1, so by 0.5 s it has gone 0.3,
        // from y 8 to 7.7. Both homing shots end at DestroyTime 1, and only the one with a
        // Destroyeffect leaves a Poof.
        var homing = Shot<EnemytuisekiMagic>(0, 8, m => { m.hassyatime = 0.2f; m.DestroyTime = 1; m.speed = 1; m.Destroyeffect = new GameObject("Poof"); });
        var plain = Shot<EnemytuisekiMagic>(0, 9, m => m.DestroyTime = 1);
        Host.Run(0.5f);
        Assert.Equal(7.7f, homing.transform.position.y, 1);
        Host.Run(0.55f);
        Assert.True(homing == null && plain == null);
        Assert.NotNull(Lay.Clone("Poof"));
    }

    [Fact]
    public void BoomerangMissileAndGhostGoForThePlayer()
    {
        var status = Lay.Target();
        // Starting 0.6 away at speed 1, the boomerang reaches the player within 0.3 s, sets Stop
        // and takes 1.
        var boomerang = Shot<enemybumeran>(0.6f, 0, b => { b.speed = 1; b.Damage = -1; });
        boomerang.audi = boomerang.AddComponent<AudioSource>();
        Host.Run(0.3f);
        Assert.True(boomerang.Stop);
        Assert.Equal(19, PlayerStatus.HP);
        var far = Shot<enemybumeran>(3, 0, b => b.speed = 1);
        // The far boomerang moves 1 toward the player in 1 s, from x 3 to 2, and is gone by 1.6 s.
        // A box tagged Enemy sits at its starting point.
        Lay.Add<BoxCollider2D>("Enemy", e => e.tag = "Enemy").At(3, 0);
        Host.Run(1);
        Assert.Equal(2f, far.transform.position.x, 1);
        Host.Run(0.6f);
        Assert.True(far == null);

        // The missile holds at y 3 for the first 0.2 s and is destroyed by 1.7 s, leaving a Boom.
        // The ghost moves at 1 from -2 and is near -0.3 after 1.7 s.
        var missile = Shot<misail>(0, 3, m => { m.speed = 2; m.effect = new GameObject("Boom"); });
        var ghost = Lay.Add<gostattack>("Ghost", g => g.speed = 1).At(-2, 0);
        Host.Run(0.2f);
        Assert.Equal(3f, missile.transform.position.y);
        Host.Run(1.5f);
        Assert.True(missile == null);
        Assert.NotNull(Lay.Clone("Boom"));
        Assert.Equal(-0.3f, ghost.transform.position.x, 1);
    }

    [Fact]
    public void TimedSpellAimsAppearsAndDamagesAndAreaSpellGrowsAndAfflicts()
    {
        var status = Lay.Target();
        // The spell plays se1 on its first frame. After time 0.2 it moves at 1, reaching x 1.6 by
        // 0.6 s. By then syutugentime 0.5 has turned on emission and the collider and played se2.
        // One hit takes 2, and deathtime 3 removes it by 3.1 s.
        var spell = Shot<EnemyMagic2>(2, 0, m => { m.time = 0.2f; m.syutugentime = 0.5f; m.deathtime = 3; m.speed = 1; m.damage = -2; });
        spell.particle = spell.AddComponent<ParticleSystem>();
        spell.audi = spell.AddComponent<AudioSource>();
        spell.SE1 = Lay.Clip("se1");
        spell.SE2 = Lay.Clip("se2");
        spell.col = spell.GetComponent<CircleCollider2D>();
        spell.col.enabled = false;
        Host.Frame();
        Assert.Equal(new[] { "se1" }, Lay.Heard(spell.audi));
        Host.Run(0.6f);
        Assert.True(spell.particle.enableEmission && spell.col.enabled);
        Assert.Equal(new[] { "se1", "se2" }, Lay.Heard(spell.audi));
        Assert.Equal(1.6f, spell.transform.position.x, 1);
        Host.Run(1.5f);
        Assert.Equal(18, PlayerStatus.HP);
        Host.Run(1);
        Assert.True(spell == null);

        // The area's radius grows from 0 at hukuramuspeed 1 and stops at ColMaxRadius 1. By 1.1 s
        // it has hit the player once for 1 and, with the three seeded draws, set all four
        // afflictions. It is gone once kierutime 2 has passed.
        var area = Shot<EnemyMagic3>(1.2f, 0, a => { a.damage = -1; a.kierutime = 2; a.hukuramuspeed = 1; a.ColMaxRadius = 1; a.Slow = a.Doku = a.Conran = a.Mahoton = true; });
        area.col = area.GetComponent<CircleCollider2D>();
        area.col.radius = 0;
        Lay.Seed(() => R.Range(0, 4) == 2 && R.Range(0, 3) == 1 && R.Range(0, 3) == 1);
        Host.Run(1.1f);
        Assert.Equal(17, PlayerStatus.HP);
        Assert.True(Player.Slow && PlayerStatus.Doku && Player.Conran && Sword_Shield_Magic.Mahoton);
        Host.Run(1);
        Assert.Equal(1f, area.col.radius, 1);
        Assert.True(area == null);
    }

    [Fact]
    public void BeamHitsTheFirstColliderInItsMaskOrEndsAtItsTime()
    {
        var status = Lay.Target();
        // The player is on layer 8. The first beam masks only layer 9, so it misses and ends after
        // time 1 with a Flash. The second masks 1 << 8 and hits on its first frame for 5, setting
        // the player's velocity to (0, 1). It is gone the next frame.
        status.gameObject.layer = 8;
        System.Action<enemymagic_bimu> beam = b => { b.target = status.gameObject; b.damage = -5; b.time = 1; b.Destroyeffect = new GameObject("Flash"); };
        var miss = Lay.Add("Beam", beam).At(3, 0);
        miss.mask = new LayerMask { value = 1 << 9 };
        Host.Run(0.5f);
        Assert.Equal(20, PlayerStatus.HP);
        Host.Run(0.55f);
        Assert.True(miss == null);
        Assert.NotNull(Lay.Clone("Flash"));
        var hit = Lay.Add("Beam", beam).At(0, -3);
        hit.mask = new LayerMask { value = 1 << 8 };
        Host.Frame();
        Assert.Equal(15, PlayerStatus.HP);
        Assert.Equal(new Vector2(0, 1), status.GetComponent<Rigidbody2D>().velocity);
        Host.Frame();
        Assert.True(hit == null);
    }

    [Fact]
    public void RockRollsAndBurstsFireBurnsInPulsesGravityPulls()
    {
        var status = Lay.Target();
        // With x -1 the rock rolls left at 1 unit per second, from 1 to 0.5 in 0.5 s. By 0.7 s it
        // has hit the player for 4 and left Rubble.
        var rock = Shot<GorogoroIwa>(1, 0, r => { r.x = -1; r.Damage = -4; r.effect = new GameObject("Rubble"); });
        Host.Run(0.5f);
        Assert.Equal(0.5f, rock.transform.position.x, 1);
        Host.Run(0.2f);
        Assert.True(rock == null && PlayerStatus.HP == 16 && Lay.Clone("Rubble"));

        var fire = Lay.Add<fireTrap>("Fire", f => { f.stoptime = 1; f.playtime = 1; f.Damage = -1; });
        fire.effect = fire.AddComponent<ParticleSystem>();
        fire.audi = fire.AddComponent<AudioSource>();
        fire.col = fire.AddComponent<BoxCollider2D>();
        fire.col.isTrigger = true;
        fire.col.enabled = false;
        // The sensor starts 3 above the player. Moved onto the player, it starts the fire, which
        // takes 2 in the first 0.5 s and stops by 1.1 s, after playtime 1. Leaving and coming back
        // does not restart it within 0.8 s. By 1.3 s, after stoptime 1, it burns again.
        var sensor = Lay.Add<firecencer>("Sensor", f => f.script = fire).At(0, 3);
        sensor.AddComponent<BoxCollider2D>().isTrigger = true;
        Host.Run(0.5f);
        Assert.Equal(16, PlayerStatus.HP);
        sensor.At(0, 0);
        Host.Run(0.5f);
        Assert.True(fire.effect.isPlaying && fire.audi.isPlaying);
        Assert.Equal(14, PlayerStatus.HP);
        Host.Run(0.6f);
        Assert.False(fire.effect.isPlaying || fire.audi.isPlaying);
        int hp = PlayerStatus.HP;
        sensor.At(0, 3);
        Host.Frame();
        sensor.At(0, 0);
        Host.Run(0.8f);
        Assert.Equal(hp, PlayerStatus.HP);
        Host.Run(0.5f);
        Assert.True(fire.effect.isPlaying);
        Assert.True(PlayerStatus.HP < hp);

        Object.Destroy(fire.gameObject);
        // The hole at x 3 with speed 1 pulls the player from 0 to about 1 in 1 s.
        Lay.Add<gravity>("Hole", g => g.speed = 1).At(3, 0);
        Host.Run(1);
        Assert.Equal(1f, status.transform.position.x, 1);
    }

    [Fact]
    public void MoversAndSpawnersDriftSpinFadeInAndFollow()
    {
        var drift = Lay.Add<RandamTobiDougu>("Drift");
        var spin = Lay.Add<magic_RotateAround>("Spin");
        var arrow = Lay.Add<ya_Destroy>("Arrow", a => { a.time = 0.5f; a.rigid = a.AddComponent<Rigidbody2D>(); });
        var once = Lay.Add<instant>("Once", i => { i.time = 0.5f; i.effect = new GameObject("Smoke"); });
        var loop = Lay.Add<instant>("Loop", i => { i.time = 0.5f; i.effect = once.effect; i.loop = true; });
        var appear = Lay.Add<spriteSyutugen>("Appear", s => { s.thissprite = s.AddComponent<SpriteRenderer>(); s.maxcolor = 0.6f; });
        appear.thissprite.color = new Color(1, 1, 1, 0);
        var follower = Lay.Add<tuisekisearcharea>("Follower", f => f.speed = 1);
        follower.AddComponent<CircleCollider2D>().isTrigger = true;
        var first = Lay.Add<BoxCollider2D>("First", e => e.tag = "Enemy").At(0, 3);
        Host.Run(0.25f);
        Assert.Equal(0.05f, arrow.transform.position.y, 2);
        Assert.NotEqual(Quaternion.identity, arrow.transform.rotation);
        first.At(0.5f, 0);
        Host.Run(0.35f);
        // Without loop, the instant object is destroyed after time 0.5 and leaves Smoke. With
        // loop, it is still there.
        Assert.True(arrow == null && once == null && loop);
        Assert.NotNull(Lay.Clone("Smoke"));
        // The follower must keep First, the Enemy it found first, after Second appears nearer at
        // -0.3. By then it has moved past x 0.3 toward First.
        Lay.Add<BoxCollider2D>("Second", e => e.tag = "Enemy").At(-0.3f, 0);
        Host.Run(0.4f);
        // By about 1 s the drifting object stands on its own chosen point (x, y), with x between
        // -1 and 1.1.
        Assert.Equal(drift.x, drift.transform.position.x, 2);
        Assert.Equal(drift.y, drift.transform.position.y, 2);
        Assert.InRange(drift.x, -1, 1.1f);
        // The fade-in has reached alpha 0.5 by 1 s and stops at maxcolor 0.6. The spinning object
        // is gone by about 2 s.
        Assert.Equal(0.5f, appear.thissprite.color.a, 1);
        Assert.True(follower.target == first.gameObject);
        Assert.True(follower.transform.position.x > 0.3f);
        Assert.True(spin.transform.position.sqrMagnitude > 0);
        Host.Run(1.05f);
        Assert.True(spin == null);
        Assert.Equal(0.6f, appear.thissprite.color.a, 3);
    }

    [Fact]
    public void MetalEnemyFadesAwayAfterFiveSecondsOfContactWhileChasing()
    {
        var enemy = Lay.Enemy<Enemy>();
        var metal = enemy.AddComponent<METAL_ENEMY>();
        metal.sp = enemy.Enemysp;
        metal.script = enemy;
        var target = Lay.Add<BoxCollider2D>("PLAYER").At(0.3f, 0);
        // NotMove keeps the enemy in place, and without a target the contact timer stays 0. After
        // chasing the touching target for 5.5 s, alpha is down to about 0.9. The enemy is
        // destroyed 3.5 s later.
        enemy.NotMove = true;
        Host.Run(1);
        Assert.Equal(0, metal.timer);
        enemy.SendMessage("SearchOn", target.gameObject);
        Host.Run(5.5f);
        Assert.Equal(0.9f, enemy.Enemysp.color.a, 1);
        Host.Run(3.5f);
        Assert.True(enemy == null);
    }

    [Fact]
    public void WarpPointDriftsUntilATriggerThenTheEnemyMovesThereAndFades()
    {
        var enemy = Lay.Add<SpriteRenderer>("Enemy", s => s.sprite = Lay.Walk);
        enemy.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        var warp = enemy.AddComponent<warp>();
        warp.enemysprite = enemy;
        warp.sp = Lay.Attack[0];
        var point = enemy.Child<warpPoint>("Point");
        var col = point.AddComponent<CircleCollider2D>();
        col.radius = 0.1f;
        col.isTrigger = true;
        // The rock is a 0.2 box at x 0.3, so its left edge is at 0.2. The point's 0.1 circle
        // overlaps it only once its centre passes 0.1, because overlap is strict. This matches x
        // between 0.1 and 0.12 at 0.9 s, with the seeded draws sending the point right.
        Lay.Add<BoxCollider2D>("Rock", r => { r.size = new Vector2(0.2f, 0.2f); r.isTrigger = true; }).At(0.3f, 0);
        Lay.Seed(() => { R.Range(0.3f, 1f); return R.Range(1, 5) == 1; });
        Host.Run(0.9f);
        Assert.Equal(Vector3.zero, enemy.transform.position);
        float x = point.transform.position.x;
        Assert.InRange(x, 0.1f, 0.12f);
        Host.Run(0.2f);
        // Once triggered, the point is destroyed and the enemy jumps to its x. Alpha stays at 100
        // until the sprite equals warp.sp, then falls to about 99.2 within 1 s.
        Assert.True(point == null);
        Assert.Equal(x, enemy.transform.position.x);
        Assert.Equal(100, enemy.color.a);
        enemy.sprite = warp.sp;
        Host.Run(1);
        Assert.Equal(99.2f, enemy.color.a, 1);
    }
}
