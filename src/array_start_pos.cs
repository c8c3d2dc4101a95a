using UnityEngine;
using UnityEngine.UI;

public class array_start_pos : MonoBehaviour {

    public GameObject take_cover_text;

	public bool is_tut_level;
	public GameObject[] enemy_spawners;
	public Transform[] array_enemy_pos;

	public string [] objectiveTexts;

    [TextArea(3,5)]
    public string level_text = string.Empty;
    public LevelType Level_Type;
    public int NumOfTanks;
    public int [] level_elements;
    public Transform player_start_pos,player_fly_start_pos;
    public bool isFlyLevel=true;
	public bool should_not_fog;
    public float total_time;

	void Awake()
	{
        PlayerPrefs.SetInt("TankExplosives",0);
        GameObject player=GameObject.FindGameObjectWithTag("Player");
        player.transform.position=player_start_pos.position;
	}

    public enum LevelType
    {
        Tanks,
        EnemyBoss,
        Simple
    }

    void Start () 
	{
        
        if(isFlyLevel)
        {
            GameObject player = GameObject.FindGameObjectWithTag("player_fly");
            if (player == null)
            {
                Debug.Log("Flying Robot not fouund!");
            }
            if(player_fly_start_pos==null)
            {
                Debug.Log("pos not fouund!");
            }
            player.transform.position = player_fly_start_pos.transform.position;
            player.transform.rotation = player_fly_start_pos.transform.rotation;
        }
	}

    public Vector3 rot_x_limits = new Vector3(-360, 360, 0);
    public Vector3 rot_y_limits = new Vector3(-360, 360, 0);
    public Vector2 speed_of_bird = new Vector2(3.5f, 5.0f);
    public bool is_static;
    public float speed_of_chasing = 4;

    public void off_text()
    {
        if (is_tut_level)
        {
            take_cover_text.SetActive(false);
        }
    }
}
