/*
 * Weaves upward on a sine path, facing its direction of travel, and clears itself at y 20;
 * touching the viking hurts it and kills this monster.
 */
using UnityEngine;

public class Monster_Baneling : Monster {
	private float startX;
	private float dX;

	// Use this for initialization
	public override void Start ()
	{
		base.Start();
		anim = GetComponent<Animator>();
		startX = transform.position.x;
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		if (transform.position.y < 20) {
			float last = transform.position.x;
			// x = 6 * sin(y + startX), so x follows height alone and startX shifts the phase;
			// base.Update is skipped, so no gravity.
			transform.position = new Vector3(Mathf.Sin(transform.position.y + startX) * 6, transform.position.y, transform.position.z);
			transform.Translate(Vector3.up * Time.deltaTime * 1.5f);
			dX = last - transform.position.x;
		} else {
			Clear();
		}

		// Positive dX means it moved left; the scale sign mirrors the sprite.
		if (dX > 0) {
			transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		} else {
			transform.localScale = new Vector3(-0.7f, 0.7f, 0.7f);
		}
	}

	public override void Die ()
	{
		base.Die();
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.layer == LayerMask.NameToLayer("Viking")) {
			viking.Hurt(1);
			Die();
		}
	}
}
