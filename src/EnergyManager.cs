/*
 * Spawns one energy target at a time on a ring around the origin, and tests whether a ray from the
 * center toward the marker hits it. SetUpEnergy clears the previous target, then places a pooled
 * object at a new angle that is at least a margin away from lastAngle. CheckHit scores the hit and
 * reports clean matches. lastAngle is shared state: PassCurrentAngle or the previous SetUpEnergy
 * call sets it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnergyManager : MonoBehaviour {

	public GameObject				hitEffect;					// hit effect at impact point
	public GameObject[]				energys;
	[HideInInspector]public ObjectPool[]				energyPools;

	[HideInInspector]public Count						energyCount = new Count(1, 3);

	List<Animator>			enegyList = new List<Animator>();

	float					differ;
	Vector3					vtr2;
	Vector3					tPos;
	Vector3 				hitPos;
	int						choiceIdx;
	public int				enrgyShrinkMaxLv;
	public float			enrgyMinSize;
	public float			enrgyStartSize;
	float 					lastAngle;
	public bool				initialBudRot;

	void Start(){
		// Each pool holds twice energyCount.maximum objects, which is 6 with the default Count(1,
		// 3).
		energyPools = GameManager.instance.InitPools(energys, transform, energyCount.maximum * 2);
		for (int i = 0; i < energyPools.Length; i++) 
			energyPools[i].willGlow = true;
		lastAngle = 0;
	}

	public void PassCurrentAngle(float degree){
		// Stored as given; SetUpEnergy converts lastAngle with Rad2Deg, so it is used as radians.
		lastAngle = degree;
	}


	public void SetUpEnergy(bool wasCleanHit = false)
	{
		float 					marginAngle = 60;



		int level = GameManager.instance.level;
		if (level < 1) 
		{
			// Before level 1 the gap is measured from the Bud's current world facing: its Y euler angle
			// is converted to radians, the unit lastAngle is kept in.
			lastAngle = Mathf.Deg2Rad * Bud.instance.transform.rotation.eulerAngles.y;
			marginAngle = 90;
		}
			
		ClearEnergy();

		float degree;

		// Redraws until the shortest gap to lastAngle is at least marginAngle degrees. With
		// lastAngle 0 and a margin of 60, 6 rad (about 344°, a gap of 16°) is rejected and 2 rad
		// (about 115°) is kept.
		do 
			degree = Random.Range(0, 2 * Mathf.PI);
		while (Mathf.Abs(Mathf.DeltaAngle(degree * Mathf.Rad2Deg, lastAngle * Mathf.Rad2Deg)) < marginAngle);
		lastAngle = degree;

		// Sine on x and cosine on z measure the angle from +Z toward +X, the same sense as a Y
		// rotation, giving a ring of radius 3.5.
		vtr2.x = Mathf.Sin(degree);
		vtr2.z = Mathf.Cos(degree);
		vtr2 *= 3.5f;
		vtr2.y = GameManager.instance.level + 0.5f;

		choiceIdx = 0;

		GameObject energy = energys[choiceIdx];


		GameObject target = energyPools[choiceIdx].GetPooledObject(energy);
		target.transform.position = vtr2;
		// On clockwise turns the target is yawed 180 degrees further.
		if (Bud.instance.isCWTurn) target.transform.rotation = Quaternion.Euler(0f,degree * Mathf.Rad2Deg + 180, 0f);
		else target.transform.rotation = Quaternion.Euler(0f,degree * Mathf.Rad2Deg, 0f);
		// Tracked so ClearEnergy can trigger the Disappear animation.
		enegyList.Add(target.GetComponent<Animator>());
	}

	public Vector3 CheckHit(float cleanMatchMargin, out bool isCleanMatch, out int point)
	{
		isCleanMatch = false;
		point = 0;
		hitPos = Vector3.zero;

		RaycastHit				hit;

		Vector3					vtr1 = GameManager.instance.marker.transform.position;
		Vector3 				origin = new Vector3(0, vtr1.y, 0);

		vtr1.y = 0;

		// Horizontal ray of length 10, cast from the central axis at marker height toward the
		// marker; only the Energy layer counts.
		if (Physics.Raycast(origin, vtr1, out hit, 10, (1 << LayerMask.NameToLayer("Energy")))){
			if (hit.transform != null){

				tPos = hit.collider.gameObject.transform.position;
				tPos.y = 0;
				// Both vectors are flat, so differ is the yaw gap in degrees.
				differ = Vector3.Angle(tPos, vtr1);

				tPos = hit.collider.gameObject.transform.position;

				if (differ < cleanMatchMargin) {
					isCleanMatch = true;
					GameManager.instance.ShowCleanHitEffect(tPos);
				}
				hitPos = tPos;

				Instantiate(hitEffect, hit.point, hitEffect.transform.rotation);

				Energy en = hit.collider.GetComponent<Energy>();
				if (en != null)
					point = en.energy;
			}

		} 

		// Returns Vector3.zero when nothing is hit; point stays 0 without an Energy component.
		return hitPos;
	}

	public void ClearEnergy(){
		for (int i = 0; i < enegyList.Count; i++)
			enegyList[i].SetTrigger("Disappear");

		enegyList.Clear();

	}




}
