using UnityEngine;

public class HealthBar : MonoBehaviour {

	//The fraction of health left, shown by the bar's width
	public float Health {
		set { transform.localScale = new Vector3(value, transform.localScale.y, transform.localScale.z); }
	}
}
