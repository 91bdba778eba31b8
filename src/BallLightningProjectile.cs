using UnityEngine;

//The electroball's shot: it flies at the viking and hurts him when it reaches him
public class BallLightningProjectile : MonoBehaviour {

	public Viking viking;
	public float speed = 5;

	// Update is called once per frame
	void Update () {
		transform.position = Vector3.MoveTowards(transform.position, viking.transform.position, speed * Time.deltaTime);
	}

	void OnCollisionEnter2D(Collision2D collision) {
		if (collision.gameObject.layer == LayerMask.NameToLayer("Viking")) {
			viking.Hurt(1);
			Destroy(gameObject);
		}
	}
}
