/*
 * On any collision, destroys the coin and credits the tagged game controller.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	
	void OnCollisionEnter(Collision collision) {
		DestroyObject (this.gameObject);

		var controller = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
		controller.AddCoin ();
	}
}
