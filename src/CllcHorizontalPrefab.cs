/*
 * Slides the object along local x at speed and destroys it once |x| passes its starting |x| plus
 * one; Start also enlarges it by up to randScaleRange.
 */
using UnityEngine;

public class CllcHorizontalPrefab : MonoBehaviour {
	public float speed;
	public float randScaleRange;
	private float limitVal;
	
	void Start () {
		limitVal = transform.localPosition.x;
		// For example, starting at x = -5 gives a limit of -6, so the object is removed past |x| =
		// 6.
		limitVal = limitVal > 0f ? limitVal+1f : limitVal-1f;

		transform.localScale *= 1f + Random.Range (0f, randScaleRange);
	}

	void Update () {
		transform.localPosition = transform.localPosition + new Vector3(Time.deltaTime * speed, 0, 0);
		if (Mathf.Abs (transform.localPosition.x) > Mathf.Abs (limitVal)) {
			Destroy (gameObject);
		}
	}
}
