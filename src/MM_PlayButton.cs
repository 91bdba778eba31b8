using UnityEngine;

public class MM_PlayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnClick() {
		// Loads the scene at build index 1.
		Application.LoadLevel(1);
	}
}
