/*
 * Marks a component with one of three TYPE values, COIN0 by default.
 */
using UnityEngine;

public class PickUp : MonoBehaviour {

	public enum TYPE {
		COIN0,
		COIN1,
		COIN2
	}

	public TYPE type;
}
