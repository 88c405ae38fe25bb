/*
 * A "Marker" entering this trigger fails the grow and shakes the camera, unless GameManager
 * already has GameOver pending.
 */
using UnityEngine;

public class EnergyFailArea : MonoBehaviour {
	void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.CompareTag ("Marker")) {
			if (!GameManager.instance.IsInvoking ("GameOver")) {
				GameManager.instance.FailGrow (false);
				GameManager.instance.camTargetFocus.SetShaking (2, .2f);
			}
		}
	}
}
