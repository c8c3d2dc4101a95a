/*
 * Builds the level's objects with the tags and links that the game's scripts look up, then lets
 * the stub Host advance it in fixed frames. The constructor clears the shared scene and builds
 * everything that the first frame's Awake and Start calls will find. Program and the tests then
 * call Run and read the public fields.
 */
using UnityEngine;
using UnityEngine.UI;

// Builds one level in code with the game's scripts, as the engine would load its scene.
public class Level
{
    /// <summary>
    /// Seconds per simulated frame; Run and the tests count time in steps of this.
    /// </summary>
    public const float frame = 0.25f;
    public GameObject player, robot;
    public array_start_pos start;
    public InGameGUI gui;
    public TurretController turret;
    public on_barrel_explode barrel;

    public Level(Vector3 player_start)
    {
        // The scene list and the coroutine list are static, so without this a second Level, such
        // as one per test, would keep the previous level's objects.
        Host.Clear();
        player = Add("Player", "Player", new Vector3(0, 0, -30));
        // The stub's Physics.Raycast only finds SphereColliders, so this collider is what lets
        // rays hit the player.
        player.AddComponent<SphereCollider>();
        robot = Add("robot", "player_fly");
        start = Add("env", "env").AddComponent<array_start_pos>();
        start.player_start_pos = Add("player_start", position: player_start).transform;
        start.player_fly_start_pos = Add("player_fly_start", position: new Vector3(0, 5, -5)).transform;
        start.player_fly_start_pos.rotation = Quaternion.Euler(0, 45, 0);
        start.objectiveTexts = new[] { "Destroy the turret", "Blow up the barrel", "Reach the exit" };
        start.take_cover_text = Add("take_cover_text");
        gui = Add("ingamegui", "ingamegui").AddComponent<InGameGUI>();
        gui.soldier_killed_text = Add("soldier_killed_text").AddComponent<Text>();
        gui.objective_text = Add("objective_text").AddComponent<Text>();
        GameObject sound = Add("interactive_sound", "interactive_sound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<interactive_sound_player>().barrel_shot = new AudioClip();
        GameObject t = Add("turret");
        turret = t.AddComponent<TurretController>();
        t.AddComponent<AudioSource>().Play();
        t.AddComponent<MeshRenderer>();
        // The turret object itself is the flash target, which is why it also carries the
        // MeshRenderer.
        turret.Hit_Effect = new[] { t };
        turret.anim = t.AddComponent<Animator>();
        Add("gun", parent: t).AddComponent<rotate>();
        turret.barrel = Add("barrel", parent: t);
        turret.laser = Add("laser", parent: t);
        turret.laser.AddComponent<LineRenderer>();
        turret.laser.transform.LookAt(start.player_start_pos);
        // The turret sits at the origin, and parenting keeps world positions, so fire_pos is at
        // (0, 0, 1), where the tests find the first bullet.
        turret.fire_pos = new[] { Add("fire_pos", position: Vector3.forward, parent: t).transform };
        turret.muzzle = Add("muzzle", parent: t);
        turret.muzzle.SetActive(false);
        turret.enemy_bullet = Prefab("enemy_bullet");
        turret.enemy_bullet.AddComponent<enemy_bullet_mover>();
        turret.sparks = Prefab("sparks");
        turret.explosion_prefab = Prefab("explosion");
        barrel = Add("barrel", "barrel", new Vector3(6, 0, 6)).AddComponent<on_barrel_explode>();
        barrel.explosion_particles = Prefab("explosion_particles");
    }

    public void Run(float seconds)
    {
        // Runs the frame count rounded up: 2 s gives 8 frames, 2.75 s gives 11, and 0.3 s gives 2.
        for (int i = 0; i < seconds / frame; i++) Host.Frame(frame);
    }

    /// <summary>
    /// Counts only active objects, so an inactive prefab is never included, only its copies.
    /// </summary>
    public static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    public static GameObject Add(string name, string tag = "Untagged", Vector3 position = default, GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = position;
        if (parent != null) g.transform.parent = parent.transform;
        return g;
    }

    // An inactive object, whose copies carry its name as their tag.
    static GameObject Prefab(string name)
    {
        var g = Add(name, name);
        g.SetActive(false);
        return g;
    }
}
