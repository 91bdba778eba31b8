using UnityEngine;

//The state object of the game level
public class GameScene : GameStateObject {
}
