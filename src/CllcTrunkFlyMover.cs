/*
 * Moves the prefab child out to landingPoint, holds it there for landingTime seconds with the
 * Animator's "Landed" flag on, then returns it to where it began and destroys this object. The
 * phases run FLY_IN, LANDING, FLY_OUT. ChangeBranchFlySeq sets up each phase, and Update
 * interpolates the position during the two flight phases. DelayFly, scheduled by Invoke on
 * landing, starts the return, and OnDestroy cancels it if it is still pending.
 */
using UnityEngine;

public class CllcTrunkFlyMover : MonoBehaviour {

	public GameObject prefab;
	public float speed = 1f;
	private Animator prefabAnim;
	public float landingTime;
	private float tTime;

	public Vector3 landingPoint;
	private Vector3 orgPos;
	private Vector3 startPos;
	private Vector3 endPos;
	private Vector3 heading;
	private float startTime;
	private float journeyLength;

	private CllcBranchFlySeq BFlySeq{
		get{
			return _BFlySeq;
		}
	}
	private CllcBranchFlySeq _BFlySeq;

	void Start() {
		prefabAnim = prefab.GetComponent<Animator> ();
		orgPos = prefab.transform.localPosition;
		ChangeBranchFlySeq (CllcBranchFlySeq.FLY_IN);
	}

	void Update() {
		switch (BFlySeq) {
		case CllcBranchFlySeq.FLY_IN:
		case CllcBranchFlySeq.FLY_OUT:
			// The fraction is elapsed seconds times speed over the path length. For example, speed
			// 1 over 3 units gives 1/3 per second, so the prefab arrives after about three
			// seconds.
			float distCovered = (Time.time - startTime) * speed;
			float fracJourney = distCovered / journeyLength;

			prefab.transform.localPosition = Vector3.Lerp (startPos, endPos, fracJourney);
			if (fracJourney > 1f) {
				switch (BFlySeq) {
				case CllcBranchFlySeq.FLY_IN:
					ChangeBranchFlySeq (CllcBranchFlySeq.LANDING);
					break;
				case CllcBranchFlySeq.FLY_OUT:
					Destroy (gameObject);
					break;
				default:
					break;
				}
			}
			break;
		default:
			break;
		}
	}

	void ChangeBranchFlySeq(CllcBranchFlySeq seq){
		_BFlySeq = seq;
		switch(seq){
		case CllcBranchFlySeq.LANDING:
			prefabAnim.SetBool ("Landed", true);
			Invoke ("DelayFly", landingTime);
			// Unlike the flight phases, landing copies this object's world rotation onto the
			// prefab's world rotation.
			prefab.transform.rotation = transform.rotation;
			break;
		case CllcBranchFlySeq.FLY_IN:
		case CllcBranchFlySeq.FLY_OUT:
			startTime = Time.time;

			switch (seq) {
			case CllcBranchFlySeq.FLY_IN:
				startPos = orgPos;
				endPos = landingPoint;
				break;
			case CllcBranchFlySeq.FLY_OUT:
				prefabAnim.SetBool ("Landed", false);
				startPos = landingPoint;
				endPos = orgPos;
				break;
			default:
				break;
			}

			journeyLength = Vector3.Distance (startPos, endPos);
			heading = endPos - startPos;
			// Each flight turns the prefab's forward axis along its path.
			prefab.transform.localRotation = Quaternion.LookRotation (heading);
			break;
		}
	}
	void DelayFly(){
		if (this != null) {
			ChangeBranchFlySeq (CllcBranchFlySeq.FLY_OUT);
		}
	}

	private void OnDestroy(){
		if (IsInvoking ("DelayFly")) {
			CancelInvoke ("DelayFly");
		}
	}
}
