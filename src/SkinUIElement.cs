/*
 * Shows one skin entry in the shop and relays its clicks: its place among siblings is the skin
 * index, which picks the store price shown and the skin bought, and its skin type picks which
 * purchaser or skin manager call is made.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinUIElement : MonoBehaviour {

	public SkinType type;
	int idx;
	Purchaser purchaser;
	SkinManager skinm;
	Text price;																// 表示文字物体..
	Text inGamePrice;

	// Use this for initialization
	void Start () {
		purchaser = GameManager.instance.purchase;
		skinm = UIManager.instance.transform.GetComponent<SkinManager> ();
		// OnEnable runs before Start, so the label is normally already found here.
		if (inGamePrice != null) {
			inGamePrice.text = GameManager.instance.skinm.skinPrice.ToString ();
		}
	}

	void OnEnable(){
		if (price == null) {
			price = transform.Find ("Button/Panel/Text").GetComponent<Text> ();
		}

		if (inGamePrice == null) {
			inGamePrice = transform.Find ("Button/InGamePrice/Text").GetComponent<Text> ();
		}
		// 观察这里代码可知，按顺序来设配饰layout下的Layout-Button的...
		idx = transform.GetSiblingIndex ();
		// Children at index 0 and 1 keep their label text; from index 2 on the purchaser supplies
		// the price, so the fourth child asks for index 3.
		if (idx > 1) {
			price.text = GameManager.instance.purchase.GetProductPrice (type, idx);
		}
	}

	public void BuySkin (){
		switch (type) {
		case SkinType.TRUNK:
			BuyTrunkSkin ();
			break;
		case SkinType.BUD:
			BuyBudSkin ();
			break;
		default:
			Debug.Log ("must set skinUIType first");
			break;
		}
	}

	private void BuyTrunkSkin(){
		purchaser.BuyTrunkSkin (idx);
	}

	private void BuyBudSkin(){
		purchaser.BuyBudSkin (idx);
	}

	public void OnSkinToggle(bool tSkinBool){
		if (skinm == null) {
			skinm = UIManager.instance.transform.GetComponent<SkinManager> ();
		}
		switch (type) {
		case SkinType.TRUNK:
			skinm.OnTreeSkinToggle (tSkinBool);
			break;
		case SkinType.BUD:
			skinm.OnBudSkinToggle (tSkinBool);
			break;
		default:
			Debug.Log ("must set skinUIType first");
			break;
		}
	}
}
