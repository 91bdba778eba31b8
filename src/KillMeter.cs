/*
 * Keeps one static counter, starting at zero, that AddKillCount raises by one.
 */
using UnityEngine;

public class KillMeter : MonoBehaviour {

	public static int killCount;

	public static void AddKillCount() {
		killCount++;
	}
}
