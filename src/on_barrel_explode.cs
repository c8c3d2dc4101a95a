/*
 * Turns a damaged barrel or truck into an explosion that spreads to nearby enemies. TakeDamage
 * calls explode_barrel, which spawns particles and sound and then runs check_and_strike a frame
 * later to message every enemy soldier, and for trucks a linked barrel and nearby trucks, before
 * destroying the object.
 */
using UnityEngine;
using System.Collections;

public class on_barrel_explode : HealthManager
{

	public GameObject near_barrel;
	public GameObject explosion_particles;
	public bool is_truck;
	public bool is_tut_level;
	float max_explode_distance = 14;
	float min_explode_distance = 14;
	
	public override void TakeDamage(Vector3 location, Vector3 direction, float damage)
	{
		explode_barrel();
		// In the tutorial the explosion also advances the wave and the highlighted objective.
		if(is_tut_level)
        {
			GameObject.FindGameObjectWithTag("env").SendMessage("enable_next_wave");
			GameObject.FindGameObjectWithTag("ingamegui").SendMessage("HighlightNextObjective");
		}
	}
	
	public void explode_barrel()
	{
		// Particles appear 1.1 units along world z from the barrel.
		Vector3 pos = new Vector3(transform.position.x, transform.position.y, transform.position.z + 1.1f);
		Instantiate(explosion_particles, pos, Quaternion.Euler(-90,0,0));
		if(GameObject.FindGameObjectWithTag("interactive_sound") != null)
		{

			GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("barrel_shot_sound");
		}
		StartCoroutine(check_and_strike());
	}
	
	
	IEnumerator check_and_strike()
	{
		yield return null;
		GameObject[] objs = GameObject.FindGameObjectsWithTag("enemy_soldier");
		foreach(GameObject obj in objs)
		{
			if(obj != null)
			{
				float dist =Vector3.Distance(obj.transform.position,transform.position);
				// A soldier at 10 units gets die_with_barrel_explosion; one at 20 gets neither
				// message.
				if(dist < min_explode_distance && obj != null)
				{
					obj.SendMessage("die_with_barrel_explosion");
				}
				else if(dist < max_explode_distance && obj != null)
				{
					obj.SendMessage("damage_is",50f);
				}				
				// Every enemy soldier in the scene, however far away, is told to start shooting;
				// those without that handler are skipped without error.
				obj.SendMessage("start_shooting",SendMessageOptions.DontRequireReceiver);
				
			}
		}
		if(GameObject.FindGameObjectWithTag("interactive_sound") != null)
		{
			GameObject.FindGameObjectWithTag("interactive_sound").SendMessage("barrel_shot_sound");
		}
		if(GameObject.FindGameObjectWithTag("ingame_music") != null)
		{
			GameObject.FindGameObjectWithTag("ingame_music").SendMessage("change_music",2);
		}
		if(is_truck)
		{
			if(near_barrel != null)
			{
				// A linked barrel explodes too, so one hit can chain through several barrels and
				// trucks.
				near_barrel.SendMessage("explode_barrel");
			}
			GameObject[] objects = GameObject.FindGameObjectsWithTag("truck");
			foreach(GameObject obj in objects)	
			{
				if(obj != null)
				{
					float dist =Vector3.Distance(obj.transform.position,transform.position);
					if(dist < min_explode_distance && obj != null)
					{
						obj.SendMessage("stop_truck");
					}
					else if(dist < max_explode_distance && obj != null)
					{
						obj.SendMessage("stop_truck",50f);
					}
				}
			}
			GameObject.FindGameObjectWithTag("env").SendMessage("enable_next_wave_and_call_enemy",SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
}
