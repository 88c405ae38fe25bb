/*
 * Spawns randomly chosen prefabs at this object's child points, parents each clone to the main
 * camera and registers it with GameManager's collectible manager. Start primes a countdown with
 * lastTime, and Update spawns whenever it runs out. With isSingleInstance the spawner fires once
 * and destroys itself. With isCountSet it waits lastTime before the first spawn and stops after
 * spawnCount. Otherwise it spawns at Start, repeats every intervalBase plus up to intervalRange
 * seconds, and is destroyed after lastTime.
 */
using UnityEngine;

public class CllcHorizontalMover : MonoBehaviour {
	public int spawnCount = 1;
	public GameObject[] prefabs;
	public bool isSingleInstance;
	public bool isCountSet;
	public float lastTime;
	public float intervalBase;
	public float intervalRange;
	private float tTime;
	private int tCount;

	public float spawnRange;
	private Transform[] spawnPoints;

	private bool isForwardLayer;

	private int rIdx;
	private Transform tTr;
	private Vector3 tVtr;

	void Start () {
		tTime = lastTime;
		tCount = 0;
		spawnPoints = GetComponentsInChildren<Transform> ();
		if (!isCountSet) {
			Spawn ();
		}
		if (!isSingleInstance && !isCountSet) {
			Destroy (gameObject, lastTime);
		}
	}

	void Update () {
		tTime -= Time.deltaTime;
		if (tTime < 0f) {
			Spawn ();
		}
	}

	private void Spawn() {
		// Index 0 is skipped so that this object's own transform, which GetComponentsInChildren
		// also returns, is not used; the int Range excludes its upper bound.
		tTr = spawnPoints [Random.Range(1,spawnPoints.Length)];
		isForwardLayer = tTr.localPosition.z < 100f;

		tVtr = tTr.localPosition;
		tVtr.y += Random.Range (0f, spawnRange);

		rIdx = Random.Range (0, prefabs.Length);

		GameObject clone = Instantiate (prefabs[rIdx], tVtr, transform.rotation) as GameObject;
		clone.transform.SetParent (Camera.main.transform);
		// The position is set again after parenting, so that tVtr is read relative to the camera.
		clone.transform.localPosition = tVtr;
		clone.transform.localRotation = prefabs[rIdx].transform.rotation;

		if (!isForwardLayer) {
			clone.transform.localScale *= 0.8f;
			clone.GetComponent<CllcHorizontalPrefab> ().speed *= 0.8f;
		}


		if (isSingleInstance) {
			Destroy (gameObject, 0.1f);
		}
		if (isCountSet) {
			tCount++;
			if (tCount >= spawnCount) {
				Destroy (gameObject, 0.1f);
			}
		}
		ResetInterval (isSingleInstance);

		GameManager.instance.cllcm.AddSceneCollectible (clone);
	}
	void ResetInterval(bool isSingleInstance){
		if (!isSingleInstance) {
			tTime = intervalBase + Random.Range (0f, intervalRange);
		} else {
			tTime = lastTime;
		}
	}
}
