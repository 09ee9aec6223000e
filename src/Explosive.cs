/*
 * Explode turns one set of objects on and another off, skipping null arrays and entries.
 */
using UnityEngine;

public class Explosive : MonoBehaviour {

	public GameObject[] EnableOnExplosive;
	public GameObject[] DisableOnExplosive;

	public void Explode () {
		if (EnableOnExplosive != null) {
			foreach (var objectToActivate in EnableOnExplosive) {
				if (objectToActivate != null) {
					objectToActivate.SetActive (true);
				}
			}
		}

		// Enabling runs first, so an object listed in both arrays ends up inactive.
		if (DisableOnExplosive != null) {
			foreach (var objectToDeactivate in DisableOnExplosive) {
				if (objectToDeactivate != null) {
					objectToDeactivate.SetActive (false);
				}
			}
		}
	}
}
