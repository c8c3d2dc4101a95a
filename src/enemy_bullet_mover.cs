/*
 * Moves a bullet straight to its target at speed units per second and destroys it on arrival.
 */
using UnityEngine;

public class enemy_bullet_mover : MonoBehaviour {

	public Vector3 target;
	public float speed = 20;

	void Update()
	{
		transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (Vector3.Distance(transform.position, target) == 0)
		{
			Destroy(gameObject);
		}
	}
}
