/*
 * Places a parallax layer each frame, shifting it from its starting x by the global scroll offset
 * scaled by depth, and lowering it as the viking climbs.
 */
using UnityEngine;

public class ScrollingElement : MonoBehaviour {

	public Viking		viking;
	public float		y_level;
	public float depth = 1;
	public bool destroy = false;

	private float initialXPos;

	void Start () 
	{
		initialXPos = transform.position.x;
	}

	void Update () 
	{
		if (viking)
		{
			float depthDirection = 1;

			// Layers at depth 1 or less move against the scroll, for example depth 0.5 at half
			// rate.
			if (depth <= 1.0f)
				depthDirection = -depthDirection;
				
			transform.position = new Vector3(	initialXPos + GameConfig.paralaxOffsetX * depth * depthDirection,
												y_level - (viking.heightCurrent) * 0.125f*depth,
												transform.position.z);
		}
		if(destroy) {
			if(transform.position.y < - 10) {
				Destroy(gameObject);
			}
		}
	}
}
