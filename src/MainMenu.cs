using UnityEngine;

/// <summary>
/// Start and Update are empty, so this class adds no behaviour of its own.
/// </summary>
public class MainMenu : GameStateObject {
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

}
