/*
 * Disables the Animator when SetSize is called, so it stops animating this object.
 */
using UnityEngine;

public class Bauble : MonoBehaviour {

	public Animator anim;

	public void SetSize(){
		anim.enabled = false;
	}
}
