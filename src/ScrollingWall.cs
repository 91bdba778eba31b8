using UnityEngine;

public class ScrollingWall : MonoBehaviour {

	public Viking		viking;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Scroll the texture, not the transform, so the wall stays in place.
		if (viking)
			renderer.material.SetTextureOffset("_MainTex", new Vector2(GameConfig.paralaxOffsetX * 0.08f, viking.heightCurrent * 0.02f));
	}
}
