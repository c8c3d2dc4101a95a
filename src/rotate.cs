/*
 * Spins its object about local z at 720 degrees a second.
 */
using UnityEngine;

public class rotate : MonoBehaviour {

	public float degrees_per_second = 720;

	void Update()
	{
		transform.Rotate(new Vector3(0, 0, degrees_per_second * Time.deltaTime));
	}
}
