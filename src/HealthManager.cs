/*
 * Common base that lets Program and the tests damage the barrel or the turret alike.
 */
using UnityEngine;

public abstract class HealthManager : MonoBehaviour {

	public abstract void TakeDamage(Vector3 location, Vector3 direction, float damage);
}
