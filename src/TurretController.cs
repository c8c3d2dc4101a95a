/*
 * Runs a turret that casts a ray from its laser each frame and fires at the Player when the ray
 * hits them, then flashes and explodes when damaged. Update starts the Shoot coroutine, which
 * restarts itself while the barrel's yaw stays inside the limits and hands back to
 * StartGuardingAgain once it leaves them. All damage, whether from TakeDamage, air strikes or
 * other scripts, passes through damage_is.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class TurretController : HealthManager
{
    public int health = 250;
    public float fireRate = 0.5f;
    public GameObject explosion_prefab;
    public GameObject sparks;
    public GameObject laser;
    public GameObject barrel;
    public Animator anim;
    public GameObject enemy_bullet;
    public Transform[] fire_pos;
    public GameObject muzzle;
    float min_limit = -60.0f;
    float max_limit = 60.0f;
    private rotate gun_rotate;
    private interactive_sound_player sound_manager;
    private GameObject player;
    bool can_invoke = true;
    /// <summary>
    /// Cleared by Shoot and set again only by StartGuardingAgain, so Update starts no new Shoot
    /// chain while one is running or cooling down.
    /// </summary>
    bool can_shoot = true;
    bool chasing = false;
    private bool first = true;
    public GameObject[] Hit_Effect;
    private MeshRenderer[] hit_effect_renderers;
    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        gun_rotate = gameObject.GetComponentInChildren<rotate>();
        sound_manager = GameObject.FindGameObjectWithTag("interactive_sound").GetComponent<interactive_sound_player>();
        gun_rotate.enabled = false;
        anim.speed = 1;

        hit_effect_renderers = new MeshRenderer[Hit_Effect.Length];
        for (int i = 0; i < Hit_Effect.Length; i++)
        {
            hit_effect_renderers[i] = Hit_Effect[i].GetComponent<MeshRenderer>();
            hit_effect_renderers[i].material.shader = Shader.Find("Character/Ghost Shader");
            hit_effect_renderers[i].material.SetFloat("_Brightness", 0.0f);
        }
   
    }
    public override void TakeDamage(Vector3 location, Vector3 direction, float damage)
    {
        damage_is(damage);
    }
    IEnumerator Shoot(Vector3 _position)
    {
        // On the turret's first shot only, every coroutine on this component is stopped and the
        // rest of the shot waits one frame.
        if (first)
        {
            first = false;
            StopAllCoroutines();
            yield return null;
        }
        can_shoot = false;
        // Stopping the animator and enabling rotate below hands the gun's movement from the
        // animation to the rotate component until StartGuardingAgain reverses both.
        anim.speed = 0;
        anim.enabled = false;
        int rand = UnityEngine.Random.Range(0, fire_pos.Length);
        var obj = Instantiate(enemy_bullet, fire_pos[rand].position, Quaternion.identity);
        var bullet_mover = obj.GetComponent<enemy_bullet_mover>();
        muzzle.SetActive(true);
        // Each axis gets up to 0.5 units of random offset, so a shot at (10, 2, 5) may target
        // anywhere from (9.5, 1.5, 4.5) to (10.5, 2.5, 5.5).
        bullet_mover.target = new Vector3(_position.x + UnityEngine.Random.Range(-0.5f, 0.5f), _position.y + UnityEngine.Random.Range(-0.5f, 0.5f), _position.z + UnityEngine.Random.Range(-0.5f, 0.5f));
        gun_rotate.enabled = true;
        yield return new WaitForSeconds(fireRate);
        // eulerAngles.y is reported from 0 to 360; it is read as -180 to 180, so a yaw of 330 is -30.
        float yaw = (barrel.transform.rotation.eulerAngles.y + 180) % 360 - 180;
        if ((yaw > min_limit) && (yaw < max_limit))
        {
            barrel.transform.LookAt(player.transform);
            chasing = true;
            // Later shots aim at the player's current position, not at a ray hit, so firing goes
            // on without the laser touching them.
            StartCoroutine("Shoot", player.transform.position);
        }
        else
        {
            chasing = false;
            if (can_invoke)
            {
                can_invoke = false;
                // Two seconds after leaving the window the turret resumes its animation and lets
                // Update fire again.
                Invoke("StartGuardingAgain", 2.0f);
            }
        }
    }
    void StartGuardingAgain()
    {
        can_shoot = true;
        anim.enabled = true;
        anim.speed = 1;
        can_invoke = true;
        gun_rotate.enabled = false;
    }
    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(laser.transform.position, laser.transform.TransformDirection(Vector3.forward), out hit, Mathf.Infinity))
        {
            laser.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, hit.distance * 2));
            if ((hit.collider.gameObject.tag == "Player") && (hit.collider.gameObject == player) && can_shoot)
            {
                StartCoroutine("Shoot", hit.point);
            }
        }
        if (chasing)
        {
            barrel.transform.LookAt(player.transform);
        }
    }


    public void damage_is(float _damage)
    {

        Instantiate(sparks, new Vector3(transform.position.x, transform.position.y + 1, transform.position.z), Quaternion.identity);
        // The cast truncates, so 0.9 damage removes nothing and 12.7 removes 12.
        health = health - (int)_damage;
        foreach (MeshRenderer target in hit_effect_renderers)
        {
            target.material.SetFloat("_Brightness", 1.5f);
        }
        StartCoroutine(Disable_Hit_Effect());
        // Health of exactly zero survives: 250 damage from full health leaves 0, and only a
        // further hit destroys the turret.
        if (health < 0)
        {
            GameManager.soldier_killed += 1;
            var ingameGUI = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();
            ingameGUI.update_soldier_killed();
            Destroy_Me();
        }
    }
    public IEnumerator Disable_Hit_Effect()
    {
        // Each hit starts its own timer, so the flash ends half a second after the earliest recent
        // hit.
        yield return new WaitForSeconds(0.5f);
        foreach (MeshRenderer target in hit_effect_renderers)
        {
            target.material.SetFloat("_Brightness", 0.0f);
        }
    }
    public void die_with_air_strike()
    {
        int currentStatus = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>().GetObjectiveStatus();
        if (currentStatus == 1)
            return;
        // 15000 exceeds the 250 starting health, so this destroys the turret unless health was set
        // higher.
        damage_is(15000);
    }

    void Destroy_Me()
    {
        Instantiate(explosion_prefab, transform.position, Quaternion.identity);
        if (GameObject.FindGameObjectWithTag("interactive_sound") != null)
        {
            GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("barrel_shot_sound");
        }
        // Untagging before Destroy keeps tag searches made later in this frame from finding the
        // dying turret.
        gameObject.tag = "Untagged";
        if (GameObject.FindGameObjectWithTag("ingamegui") != null)
        {
            GameObject.FindGameObjectWithTag("ingamegui").SendMessage("update_soldier_killed");
        }
        Destroy(gameObject);
    }
    public void GoToSleep()
    {
        laser.SetActive(false);
       
        anim.SetBool("sleep", true);
        GetComponent<AudioSource>().Stop();
        Invoke("WakeUpAgain", 60.0f);
    }
    public void WakeUpAgain()
    {
        laser.SetActive(true);
        anim.SetBool("sleep", false);
        GetComponent<AudioSource>().Play();
    }
}
