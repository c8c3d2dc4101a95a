/*
 * Holds the kill count in a static field shared across scenes.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static int soldier_killed;
}
