using UnityEngine;

public class Shadow : MonoBehaviour {
	
	public SpriteRenderer shadowCaster;
	SpriteRenderer sprite;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer>();
		// The parent must carry a SpriteRenderer, or Update will fail.
		shadowCaster = transform.parent.gameObject.GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		// Copy each frame so the shadow follows the caster's animation.
		sprite.sprite = shadowCaster.sprite;
		sprite.color = new Color(0f, 0f, 0f, 0.4f);
		transform.position = new Vector3(transform.position.x, transform.position.y, -0.1f);
	}
}
