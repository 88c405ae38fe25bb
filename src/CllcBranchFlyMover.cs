/*
 * Flies the prefab child from its starting local position to landingPoint, keeps it landed for
 * landingTime seconds, then flies it back and destroys this object. ChangeBranchFlySeq starts each
 * phase by setting its endpoints, start time, facing and the Animator's "Landed" flag. Update
 * moves the prefab only during FLY_IN and FLY_OUT and advances the phase on arrival. The return
 * flight is started by an Invoke of DelayFly, which OnDestroy cancels if it is still pending.
 */
using UnityEngine;

public class CllcBranchFlyMover : MonoBehaviour {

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
			// Motion is linear at constant speed: with speed 2 and a 4-unit journey, fracJourney
			// reaches 0.5 after one second.
			float distCovered = (Time.time - startTime) * speed;
			float fracJourney = distCovered / journeyLength;

			prefab.transform.localPosition = Vector3.Lerp (startPos, endPos, fracJourney);
			// Arrival is the first frame whose fraction exceeds 1, and Lerp clamps, so the prefab
			// is exactly at endPos then.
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
			prefab.transform.localRotation = transform.rotation;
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
