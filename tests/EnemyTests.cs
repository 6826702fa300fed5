/*
 * Checks enemy behaviour in the landed scene: cover and fire, reload and grenade, the knife at
 * close range, patrol legs, alerting, damage numbers, ragdolls and the pickups dropped on death.
 * The enemy bomb is off in every fact. The stationary facts study Enemy1 with Enemy2 switched off,
 * and the aggressive one studies Enemy2. The scene seeds the random generator itself, and the drop
 * facts reseed after the landing so that the seed decides the draw at the kill. Results are read
 * from the log, from animator parameters and from private fields through the inspector.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belderix.AI;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static FPSPlayer Player(GameScene game) => game.Get<FPSPlayer>("Player");

    /// <summary>The pickups a dead enemy has dropped, not the arena's own.</summary>
    static IEnumerable<GameObject> Drops() => Engine.Objects.Where(o => o.name.StartsWith("Pickup") && o.transform.parent == null);

    [Fact]
    public void StationaryEnemyTakesCoverAndFiresAtThePlayer()
    {
        // With Enemy2 off, Enemy1 alone has 8 s to reach Cover1 and wound the player, whose hit
        // points must fall below 100.
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy2").Run("wait 8");
        Enemy enemy = game.Get<Enemy>("Enemy1");
        Assert.Equal(game.Object("Cover1").transform.position, enemy.transform.position);
        Assert.True(game.Get<CoverPoint>("Cover1").inCover);
        Assert.Contains("Cover available", game.Output);
        Assert.True(Player(game).hitPoints < 100);
    }

    [Fact]
    public void StationaryEnemyReloadsInCoverAndThrowsAGrenade()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy2").Run("wait 20");
        string output = game.Output;
        // IndexOf is case-sensitive and gives -1 for a missing word. So the capitalised "Cover
        // available" line does not count as "cover", and 0 <= reload rules out a reload that never
        // happened.
        int reload = output.IndexOf("reload"), cover = output.IndexOf("cover"), grenade = output.IndexOf("grenade");
        Assert.True(0 <= reload && reload < cover && cover < grenade);
        Assert.True(game.Get<Animator>("Enemy1").GetBool("Throw"));
    }

    [Fact]
    public void StationaryEnemyTakesTheKnifeUpClose()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy2").Run("wait 3");
        // The player is placed 2 m from Enemy1 along z.
        game.Object("Player").transform.position = game.Object("Enemy1").transform.position + new Vector3(0, 0, 2);
        game.Run("wait 4");
        Assert.Contains("Switch Weapon", game.Output);
        // The weapon switch must leave ArmsState at 2 with Stab set.
        Assert.Equal(2, game.Get<Animator>("Enemy1").GetInteger("ArmsState"));
        Assert.True(game.Get<Animator>("Enemy1").GetBool("Stab"));
    }

    [Fact]
    public void AggressiveEnemyPatrolsLegAfterLegUntilAlertThenFires()
    {
        // The arena at a spot where a step's round trip through its pose leaves a remainder.
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2");
        game.Object("Arena").transform.position = new Vector3(4.71f, 0, 60.55f);
        // With the player far off at arena point (0, -60), Enemy2 does not become alert while its
        // patrol is watched.
        game.Object("Player").transform.position = game.InArena(0, -60);
        game.Run("call Enemy2 SetActive true");
        float hitPoints = Player(game).hitPoints;
        UnityEngine.AI.NavMeshAgent agent = game.Get<UnityEngine.AI.NavMeshAgent>("Enemy2");
        List<Vector3> legs = new List<Vector3>();
        // Runs up to 600 steps of 0.1 s, 60 s in all. The agent's destination is recorded each
        // time it differs from the last recorded one, until four legs are seen.
        for (int i = 0; i < 600 && legs.Count < 4; i++)
        {
            game.Run("wait 0.1");
            if (legs.Count == 0 || legs[^1] != agent.destination) legs.Add(agent.destination);
        }
        Assert.Equal(4, legs.Count);
        Assert.Equal(AI.State.PETROL, game.Field<AI.State>(game.Get<Enemy>("Enemy2"), "currentState"));
        Assert.True(game.Get<Animator>("Enemy2").GetBool("Walk"));
        // The player has lost no hit points, so the patrol did not fire.
        Assert.Equal(hitPoints, Player(game).hitPoints);

        // The landed diver's body stands between them, 1 m before the player.
        Vector3 diver = game.Object("SkyDiver").transform.position;
        game.Object("Enemy2").transform.position = diver + new Vector3(0, 0, 8);
        game.Object("Player").transform.position = diver + new Vector3(0, 0, -1);
        // The enemy stands 8 m ahead of the body and the player 1 m behind it, 9 m apart; within
        // five seconds the enemy must fire and deal damage.
        game.Run("wait 5");
        Assert.True(game.Get<Animator>("Enemy2").GetBool("Fire"));
        Assert.True(Player(game).hitPoints < hitPoints);
    }

    [Fact]
    public void DamageToZeroLeavesARagdollAndCountsTheKill()
    {
        // 30 damage shows as -30 above Enemy1, and sets its Hit parameter.
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy2").Run("call Enemy1 ApplyDamage 30 Enemy1 Player", "wait 0.1");
        Assert.Equal("-30", game.Get<TextMesh>("Enemy1Health").text);
        Assert.True(game.Object("Enemy1Health").activeSelf);
        Assert.True(game.Get<Animator>("Enemy1").GetBool("Hit"));

        Vector3 at = game.Object("Enemy1").transform.position;
        GameObject enemy = game.Object("Enemy1");
        // 70 more makes 100 in all, which kills Enemy1 within 0.02 s.
        game.Run("call Enemy1 ApplyDamage 70 Enemy1 Player", "wait 0.02");
        // A destroyed GameObject equals null through UnityEngine.Object's == operator, which
        // Assert.Null does not use.
        Assert.True(enemy == null);
        GameObject ragdoll = game.Object("EnemyRagdoll(Clone)");
        Assert.True(ragdoll.activeSelf);
        // The ragdoll spawns within 0.5 m of where Enemy1 stood, with each of its parts active,
        // and the kill counter reads 01.
        Assert.True(Vector3.Distance(at, ragdoll.transform.position) < 0.5f);
        List<Transform> parts = Enumerable.Range(0, ragdoll.transform.childCount).Select(ragdoll.transform.GetChild).ToList();
        Assert.All(parts, part => Assert.True(part.gameObject.activeSelf));
        Assert.Equal("01 Killed", game.Text("KillCount"));
    }

    [Fact]
    public void RagdollShowsOnlyTheBodyPartsTheEnemyWore()
    {
        // A single 100-point hit kills Enemy2, and its ragdoll must show the head and body but
        // keep the helmet part off.
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1").Run("call Enemy2 ApplyDamage 100 Enemy2 Player", "wait 0.02");
        Transform ragdoll = game.Object("EnemyRagdoll(Clone)").transform;
        Dictionary<string, bool> parts = Enumerable.Range(0, ragdoll.childCount).Select(ragdoll.GetChild)
            .ToDictionary(t => t.name, t => t.gameObject.activeSelf);
        Assert.Equal(new Dictionary<string, bool> { ["Head"] = true, ["Helmet"] = false, ["Body"] = true }, parts);
    }

    [Fact]
    public void DropsAreOneToOneLessThanTheListAndNeverRepeat()
    {
        HashSet<int> counts = new HashSet<int>();
        // Across eight seeds, each kill drops one or two pickups of different types, and both
        // counts must turn up among the seeds.
        for (int seed = 0; seed < 8; seed++)
        {
            GameScene game = GameScene.Landed("EnemyBomb", "Enemy2");
            // Reseeded after the landing, so the draws at the kill start from this seed whatever
            // the landing used.
            UnityEngine.Random.InitState(seed);
            game.Run("call Enemy1 ApplyDamage 100 Enemy1 Player", "wait 0.02");
            List<string> drops = Drops().Select(o => o.name).ToList();
            Assert.InRange(drops.Count, 1, 2);
            Assert.Equal(drops.Count, drops.Distinct().Count());
            counts.Add(drops.Count);
        }
        Assert.Equal(2, counts.Count);

        // A list of one type repeated drops that type once, however many drops are drawn.
        GameScene repeated = GameScene.Landed("EnemyBomb", "Enemy2").Run("set Enemy1 onDeathDropList[1] Drinks", "set Enemy1 onDeathDropList[2] Drinks");
        UnityEngine.Random.InitState(0);
        // Runs on a worker thread with a 10 s limit, so a drop draw that never finishes fails the
        // fact instead of hanging the run.
        Assert.True(Task.Run(() => repeated.Run("call Enemy1 ApplyDamage 100 Enemy1 Player", "wait 0.02")).Wait(10000));
        Assert.Equal("PickupDrinks", Assert.Single(Drops()).name);
    }

    [Fact]
    public void AlertComesWithDistanceOrAHitAndNeedsAnActivePlayer()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1");
        Enemy enemy = game.Get<Enemy>("Enemy2");
        game.Object("Player").transform.position = game.InArena(0, -60);
        // IsAlert is called directly, with no frames between calls. It is false with the player at
        // (0, -60) and true at 5 m. It is false once the player is inactive, and true again after
        // a hit while the player is still inactive and far off.
        Assert.False(enemy.IsAlert());
        game.Object("Player").transform.position = enemy.transform.position + new Vector3(0, 0, 5);
        Assert.True(enemy.IsAlert());
        game.Run("call Player SetActive false");
        Assert.False(enemy.IsAlert());
        game.Object("Player").transform.position = game.InArena(0, -60);
        game.Run("call Enemy2 ApplyDamage 10 Enemy2 Player");
        Assert.True(enemy.IsAlert());
    }

    [Fact]
    public void EachEnemysDamageNumberRisesAboveItsOwnHead()
    {
        // Enemy1's hit comes first and gets 1.2 s, the time the end of this fact shows a number
        // needs to disappear. Only then is Enemy2's resting spot read.
        GameScene game = GameScene.Landed("EnemyBomb").Run("call Enemy1 ApplyDamage 10 Enemy1 Player", "wait 1.2");
        Vector3 head = game.Object("Enemy2Health").transform.localPosition;
        game.Run("call Enemy2 ApplyDamage 10 Enemy2 Player", "wait 0.5");
        Vector3 rising = game.Object("Enemy2Health").transform.localPosition;
        Assert.Equal(head.x, rising.x, 3);
        // After 0.5 s the number has risen 0.3 to 0.7 above its resting height without moving
        // sideways; 0.7 s later, 1.2 s in all, it is hidden.
        Assert.InRange(rising.y, head.y + 0.3f, head.y + 0.7f);
        game.Run("wait 0.7");
        Assert.False(game.Object("Enemy2Health").activeSelf);
    }
}
