using UnityEngine;

//The number on a score pop
public class BonusDigits : MonoBehaviour {

	public int number;

	public void SetNumber(int n) {
		number = n;
	}
}
