/*
 * On enable, sets the x and y scale from the game level: each level below enrgyShrinkMaxLv adds
 * enrgyStartSize / enrgyShrinkMaxLv on top of 0.5 plus enrgyMinSize. Disabling restores unit
 * scale.
 */
using UnityEngine;

public class Energy : MonoBehaviour {

	public int energy;
	private int eMaxLv;
	private float size;
	private int lv;
	private Vector3 scale = Vector3.one;

	void OnEnable(){
		eMaxLv = GameManager.instance.em.enrgyShrinkMaxLv;
		lv = GameManager.instance.level;
		if (lv < eMaxLv) {
			size = (eMaxLv - lv) * (GameManager.instance.em.enrgyStartSize / eMaxLv);
		} else {
			size = 0f;
		}
		size += .5f;
		size += GameManager.instance.em.enrgyMinSize;


		scale.x = size;
		scale.y = size;
		transform.localScale = scale;
	}
	void OnDisable(){
		transform.localScale = Vector3.one;
	}
}
