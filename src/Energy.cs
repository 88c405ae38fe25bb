using UnityEngine;

public class Energy : MonoBehaviour {

	public int energy;
	private int eMaxLv;
	private float fRand;
	private int lv;
	private Vector3 scale = Vector3.one;

	void OnEnable(){
		eMaxLv = GameManager.instance.em.enrgyShrinkMaxLv;
		lv = GameManager.instance.level;
		if (lv < eMaxLv) {
			// Size shrinks linearly to zero at eMaxLv. With max 10, start size 2 and level 4 this
			// gives 1.2, plus 0.5 and the minimum.
			fRand = (eMaxLv - lv) * (GameManager.instance.em.enrgyStartSize / (float)eMaxLv);
		} else {
			fRand = 0f;
		}
		fRand += .5f;
		fRand += GameManager.instance.em.enrgyMinSize;


		scale.x = fRand;
		scale.y = fRand;
		transform.localScale = scale;
	}
	void OnDisable(){
		// Restores unit scale. OnEnable recomputes the size each time.
		transform.localScale = Vector3.one;
	}
}
