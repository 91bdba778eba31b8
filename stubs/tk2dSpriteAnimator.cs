// Stand-in for 2D Toolkit's tk2dSpriteAnimator (a Unity asset): it only records that it plays.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour {
	public bool Playing;

	public void Play() {
		Playing = true;
	}
}
