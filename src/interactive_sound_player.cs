/*
 * Plays the barrel-shot clip through the object's own AudioSource on request.
 */
using UnityEngine;

public class interactive_sound_player : MonoBehaviour {

	public AudioClip barrel_shot;

	public void barrel_shot_sound()
	{
		GetComponent<AudioSource>().PlayOneShot(barrel_shot);
	}
}
