using UnityEngine;

//The base of the levels' state objects
public class GameStateObject : MonoBehaviour {
}
