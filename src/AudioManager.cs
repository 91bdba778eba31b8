/*
 * Plays a one-shot sound clip at a world position through Unity's AudioSource.
 */
using UnityEngine;

public class AudioManager {

	public static void PlaySound(AudioClip clip, Vector3 position) {
		AudioSource.PlayClipAtPoint(clip, position);
	}
}
