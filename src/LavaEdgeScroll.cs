using UnityEngine;

public class LavaEdgeScroll : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	private float offset;
	
	// Update is called once per frame
	void Update ()
	{
		// Scrolls the texture sideways at half a unit per second, and the offset keeps growing.
		offset += Time.deltaTime * 0.5f;
		renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
	}
}
