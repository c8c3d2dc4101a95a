/*
 * xUnit checks of the turret, the barrel, the start positions and the GUI, each run on a freshly
 * built Level. The constructor and Start rebuild the level, reset the static kill count and the
 * TankExplosives pref, and run one frame, so Awake and Start have run before a test acts. Parallel
 * runs are off because the scene, the routines, the prefs and the counter are all static and
 * shared.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Stands for a soldier or a truck of the larger game, recording its messages.
class Receiver : MonoBehaviour
{
    public string got = "";
    /// <summary>
    /// These methods are private, so only a call by name can reach them, such as SendMessage, whose
    /// stub lookup includes non-public methods.
    /// </summary>
    void die_with_barrel_explosion() => got += "die ";
    void start_shooting() => got += "shoot ";
    void stop_truck() => got += "stop ";
}

public class JobTests
{
    Level level;
    TurretController turret;

    public JobTests() => Start(new Vector3(0, 0, 10));

    void Start(Vector3 player_start)
    {
        PlayerPrefs.SetInt("TankExplosives", 3);
        GameManager.soldier_killed = 0;
        level = new Level(player_start);
        turret = level.turret;
        level.Run(Level.frame);
    }

    static void Hit(HealthManager target, float damage) => target.TakeDamage(Vector3.forward, Vector3.forward, damage);
    /// <summary>
    /// Places the receiver at z 6, level with the barrel at (6, 0, 6). At x 19 it is 13 away and at
    /// x 21 it is 15 away, one on each side of the 14 that the truck test names.
    /// </summary>
    static Receiver Add(string tag, float x) => Level.Add(tag, tag, new Vector3(x, 0, 6)).AddComponent<Receiver>();

    [Fact]
    public void LevelStartPlacesPlayerAndRobotAndTutorialHidesTakeCover()
    {
        // Start set this to 3, so 0 shows that the level's first frame reset it.
        Assert.Equal(0, PlayerPrefs.GetInt("TankExplosives"));
        Assert.Equal(10, level.player.transform.position.z);
        Assert.Equal(45, level.robot.transform.rotation.eulerAngles.y, 3);
        level.start.off_text();
        Assert.True(level.start.take_cover_text.activeSelf);
        level.start.is_tut_level = true;
        level.start.off_text();
        Assert.False(level.start.take_cover_text.activeSelf);
    }

    [Fact]
    public void TurretSeesPlayerAndFires()
    {
        level.Run(Level.frame);
        Assert.Equal(19, turret.laser.GetComponent<LineRenderer>().GetPosition(1).z, 3);
        var bullet = Assert.Single(GameObject.FindGameObjectsWithTag("enemy_bullet"));
        Assert.Equal(1, bullet.transform.position.z);
        Assert.InRange(bullet.GetComponent<enemy_bullet_mover>().target.z, 9, 10);
        Assert.True(turret.muzzle.activeSelf);
    }

    [Fact]
    public void TurretKeepsChasingLeftOfBarrelAndFiresOncePerFireRate()
    {
        // (-5, 0, 8.66) is 10 units from the turret at the origin, 30 degrees off the z axis
        // towards negative x.
        Start(new Vector3(-5, 0, 8.66f));
        // With speed 0 no bullet reaches its target, so none is destroyed and every shot stays
        // counted; 2.75 s is 11 frames.
        turret.enemy_bullet.GetComponent<enemy_bullet_mover>().speed = 0;
        level.Run(2.75f);
        Assert.Equal(6, Level.Count("enemy_bullet"));
    }

    [Fact]
    public void TurretGuardsAgainTwoSecondsAfterPlayerLeavesArc()
    {
        Start(new Vector3(10, 0, 0));
        // 3 s is 12 frames; the animator must stay disabled through them and come back on in the
        // 13th.
        level.Run(3);
        Assert.False(turret.anim.enabled);
        level.Run(Level.frame);
        Assert.True(turret.anim.enabled);
    }

    [Fact]
    public void TurretFlashesForHalfASecondLosesIntPartOfDamageAndDiesOnlyBelowZero()
    {
        Hit(turret, 250.9f);
        Assert.Equal(1, GameObject.FindGameObjectWithTag("sparks").transform.position.y);
        var flash = turret.Hit_Effect[0].GetComponent<MeshRenderer>().material;
        level.Run(Level.frame);
        Assert.Equal(1.5f, flash.GetFloat("_Brightness"));
        level.Run(Level.frame);
        Assert.Equal(0, flash.GetFloat("_Brightness"));
        Assert.False(turret == null);
        Hit(turret, 1);
        Assert.Equal("1", level.gui.soldier_killed_text.text);
        Assert.Equal(1, Level.Count("explosion"));
        Assert.True(turret == null);
    }

    [Fact]
    public void TutorialBarrelMovesGuiToObjectiveOneWhereAirStrikeIsIgnored()
    {
        level.barrel.is_tut_level = true;
        Hit(level.barrel, 0);
        // A zero-damage hit on the tutorial barrel moves the objective from index 0 to index 1.
        Assert.Equal("Blow up the barrel", level.gui.objective_text.text);
        turret.die_with_air_strike();
        Assert.False(turret == null);
        level.gui.HighlightNextObjective();
        turret.die_with_air_strike();
        Assert.True(turret == null);
    }

    [Fact]
    public void TurretSleepsAndWakesSixtySecondsLater()
    {
        var sound = turret.GetComponent<AudioSource>();
        turret.GoToSleep();
        Assert.True(turret.anim.GetBool("sleep"));
        // 59.75 s is 239 frames; the 240th brings the total to 60 s.
        level.Run(59.75f);
        Assert.False(turret.laser.activeSelf || sound.isPlaying);
        level.Run(Level.frame);
        Assert.True(turret.laser.activeSelf && sound.isPlaying);
    }

    [Fact]
    public void TruckBarrelExplodesThenStrikesSoldiersAndTrucksWithin14AndNearBarrel()
    {
        var soldiers = new[] { Add("enemy_soldier", 19), Add("enemy_soldier", 21) };
        var trucks = new[] { Add("truck", 19), Add("truck", 21) };
        level.barrel.is_truck = true;
        level.barrel.near_barrel = Level.Add("barrel");
        level.barrel.near_barrel.AddComponent<on_barrel_explode>().explosion_particles = level.barrel.explosion_particles;
        Hit(level.barrel, 0);
        Assert.Equal(7.1f, GameObject.FindGameObjectWithTag("explosion_particles").transform.position.z, 3);
        Assert.Empty(soldiers[0].got);
        level.Run(Level.frame);
        Assert.Equal("die shoot ", soldiers[0].got);
        Assert.Equal("shoot ", soldiers[1].got);
        Assert.Equal("stop ", trucks[0].got);
        Assert.Empty(trucks[1].got);
        Assert.Equal(2, Level.Count("explosion_particles"));
        Assert.True(level.barrel == null);
    }
}
