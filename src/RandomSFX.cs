/*
 * Plays one clip picked at random from SFXlist at start.
 */
using UnityEngine;

public class RandomSFX : MonoBehaviour
{
	public AudioClip[] SFXlist;

	void Start() {
		audio.clip = SFXlist[Random.Range(0, SFXlist.Length)];
		audio.Play();
	}
}
