/*
 * Drives the skin shop screen. Start caches each toggle's child lock overlay and assigns its
 * sprites. Buy and random-draw methods set ownership flags in GameManager's trunkCollect and
 * budCollect lists. RefreshSkinLock then redraws overlays, the selected toggle and the owned count
 * from those lists, so toggles, sprites, overlays and lists all share one skin index. Random draws
 * and the per-type availability checks skip indices 0 and 1. Start must run before any buy or
 * refresh, since those use the cached overlay arrays.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinManager : MonoBehaviour {

	public enum BudSkin { SKIN8_BLOOM = 8 }

	GameManager gm;
	public Toggle[] trunkSkinToggle;
	public Sprite[] trunkSkinImage;
	/// <summary>
	/// Child objects named "Button" under each toggle, filled in Start; an active overlay means the
	/// skin is not owned.
	/// </summary>
	private GameObject[] trunkSkinLckScrn;

	public Toggle[] budSkinToggle;
	public Sprite[] budSkinImage;
	private GameObject[] budSkinLckScrn;

	public Button[] collectibleButton;
	public Sprite[] collectibleImage;
	private GameObject[] collectibleLckScrn;
	public Sprite[] collectibleRarity;

	public Text dMsg;
	public Text skinCountText;
	public int skinPrice = 100;
	public int rewardQty = 10;
	public int duplicateReward = 10;
	int ridx;
	int collectCount;
	bool testBool;
	int tempTrunkSkinIdx;

	void Start(){

		gm = GameManager.instance;

		// Overlay arrays take their length from the toggle and button arrays, and the later sprite
		// loops read the image arrays by the same index, so each sprite array needs at least as
		// many entries as its toggle array.
		trunkSkinLckScrn = new GameObject[trunkSkinToggle.Length];
		for (int i = 0; i < trunkSkinLckScrn.Length; i++){
			trunkSkinLckScrn[i] = trunkSkinToggle[i].transform.Find ("Button").gameObject;
		}
		budSkinLckScrn = new GameObject[budSkinToggle.Length];
		for (int i = 0; i < budSkinLckScrn.Length; i++){
			budSkinLckScrn[i] = budSkinToggle[i].transform.Find ("Button").gameObject;
		}
		collectibleLckScrn = new GameObject[collectibleButton.Length];
		for (int i = 0; i < collectibleLckScrn.Length; i++){
			collectibleLckScrn[i] = collectibleButton[i].transform.Find ("Button").gameObject;
		}

		for (int i = 0; i < trunkSkinLckScrn.Length; i++)
			trunkSkinLckScrn[i].transform.Find("Panel/Text").GetComponent<Text>().text = "Offline";
		for (int i = 0; i < budSkinLckScrn.Length; i++)
			budSkinLckScrn[i].transform.Find("Panel/Text").GetComponent<Text>().text = "Offline";


		for (int i = 0; i < trunkSkinToggle.Length; i++){
			trunkSkinToggle[i].transform.Find ("Toggle").GetComponent<Image> ().sprite = trunkSkinImage [i];
			trunkSkinToggle[i].transform.Find ("Toggle/Check").GetComponent<Image> ().sprite = trunkSkinImage [i];
		}
		for (int i = 0; i < budSkinToggle.Length; i++){
			budSkinToggle[i].transform.Find ("Toggle").GetComponent<Image> ().sprite = budSkinImage [i];
			budSkinToggle[i].transform.Find ("Toggle/Check").GetComponent<Image> ().sprite = budSkinImage [i];
		}
		for (int i = 0; i < collectibleButton.Length; i++){
			collectibleButton[i].transform.Find ("Image").GetComponent<Image> ().sprite = collectibleImage [i];
			// The rarity sprite comes from casting the collectible's cRarity enum to int, so
			// collectibleRarity must follow that enum's order.
			collectibleButton[i].transform.Find ("Rarity").GetComponent<Image> ().sprite = collectibleRarity[(int)gm.cllcm.collectibles [i].cRarity];
		}
	}

	public void OnTreeSkinToggle(bool isOn){
		
		// Toggle callbacks fire on both on and off; only on is handled. The choice waits in
		// tempTrunkSkinIdx and reaches GameManager only when ConfirmSkinIdx runs. If several
		// toggles report isOn, the highest index wins.
		if (isOn){
			for (int i = 0; i < trunkSkinToggle.Length; i++){
				if (trunkSkinToggle [i].isOn) {
					tempTrunkSkinIdx = i;
				}
			}
			AudioManager.instance.PlayUI();
		}
	}

	public void ConfirmSkinIdx(){
		gm.selectTrunkSkin = tempTrunkSkinIdx;
	}

	public void CheckBuyTrunkSkin(int idx){
		if (gm.gem >= skinPrice) {
			UIManager.instance.ShowSkinGet (SkinType.TRUNK, idx);
			BuySkin (SkinType.TRUNK, idx);
		} else {
			Notice.instance.ShowGemLack ();
		}
	}

	public void OnBudSkinToggle(bool isOn){
		if (isOn){
			for (int i = 0; i < budSkinToggle.Length; i++){
				if (budSkinToggle [i].isOn) {
					// Unlike trunk skins, a bud choice is written to GameManager and applied to
					// the bud at once.
					gm.selectBudSkin = i;
					Bud.instance.SetBud ();
				}
			}
			AudioManager.instance.PlayUI();
		}
	}

	public void CheckBuyBudSkin(int idx){
		if (gm.gem >= skinPrice) {
			UIManager.instance.ShowSkinGet (SkinType.BUD, idx);
			BuySkin (SkinType.BUD, idx);
		} else {
			Notice.instance.ShowGemLack ();
		}
	}

	void SkinChangeDelay(){
		// CancelInvoke with no arguments cancels every pending Invoke on this component.
		CancelInvoke ();
	}

	/// <summary>
	/// Draws an unowned skin, marks it owned and charges skinPrice like a normal buy, but skips
	/// RefreshSkinLock, and returns the drawn index to the caller.
	/// </summary>
	public int BuyRandSkin(SkinType skinT){
		ridx = GetRandomAvailableIdx(skinT);
		BuySkin (skinT, ridx, true);
		return ridx;
	}

	int GetRandomAvailableIdx(SkinType skinT){
		int idx = 0;
		bool checkBool = false;

		int s_cnt = 0;
		switch (skinT) {
		case SkinType.TRUNK:
			s_cnt = gm.trunkCollect.Count;
			break;
		case SkinType.BUD:
			s_cnt = gm.budCollect.Count;
			break;
		}

			// Random.Range with int arguments excludes the upper bound, so with 8 entries the
			// draws fall in 2 to 7. The loop ends only on an unowned index, so one must exist in
			// that range, which CheckSkinAvailable reports.
			do {
			idx = Random.Range(2, s_cnt);

			switch (skinT) {
			case SkinType.TRUNK:
				checkBool = gm.trunkCollect [idx];
				break;
			case SkinType.BUD:
				checkBool = gm.budCollect [idx];
				break;
			}
			} while (checkBool);
		return idx;
	}

	/// <summary>
	/// Marks the skin owned, hides its overlay and selects it. Gems are deducted here with no
	/// balance check; the CheckBuy methods check the balance before calling.
	/// </summary>
	void BuySkin(SkinType skinT, int idx, bool isRandBuy = false){
		switch (skinT) {
		case SkinType.TRUNK:
				gm.trunkCollect [idx] = true;
				trunkSkinLckScrn [idx].SetActive (false);
				gm.selectTrunkSkin = idx;
				// Trunk indices below 6 report achievement idx + 5: index 2 gives 7, index 5 gives
				// 10.
				if (idx < 6) {
					GPGSManager.instance.DoAchievement (idx - 2 + 7);
				}

			break;
		case SkinType.BUD:
				gm.budCollect [idx] = true;
				budSkinLckScrn [idx].SetActive (false);
				gm.selectBudSkin = idx;
				Bud.instance.SetBud ();
				// This sum reduces to idx + 7: index 2 gives 9, index 5 gives 12.
				if (idx < 6) {
					GPGSManager.instance.DoAchievement (idx - 2 + 4 - 2 + 7);
				}

			break;
		}
		gm.gem -= skinPrice;

		if (!isRandBuy)
			RefreshSkinLock (skinT);
	}

	/// <summary>
	/// Stops at the first unowned entry from index 2 on; a list with fewer than three entries
	/// returns false.
	/// </summary>
	public bool CheckSkinAvailable(SkinType skinT){
		bool b = false;

		switch (skinT) {
		case SkinType.TRUNK: collectCount = gm.trunkCollect.Count; break;
		case SkinType.BUD: collectCount = gm.budCollect.Count; break;
		}

		for (int i = 2; i < collectCount; i++) {
			switch (skinT) {
			case SkinType.TRUNK: 
				testBool = gm.trunkCollect [i];
				break;
			case SkinType.BUD: 
				testBool = gm.budCollect [i];
				break;
			}
			if (!testBool) {
				b = true;
				break;
			}
		}

		return b;
	}

	/// <summary>
	/// Unlike CheckSkinAvailable, this scans both lists from index 0.
	/// </summary>
	public bool CheckAnySkinAvailable(){
		for(int i= 0; i < gm.trunkCollect.Count; i++) {
			testBool = gm.trunkCollect [i];
			if (!testBool) {
				return true;
			}
		}
		for(int i= 0; i < gm.budCollect.Count; i++) {
			testBool = gm.budCollect [i];
			if (!testBool) {
				return true;
			}
		}

		return false;
	}

	public void RefreshSkinLock(SkinType skinT){
		
		bool checkBool = true;
		int max = 0;
		int unlockCount = 0;

		bool isUnlock;

		switch (skinT) {
		case SkinType.TRUNK:
			max = trunkSkinLckScrn.Length;
			for (int i = 0; i < max; i++) {
				// Each loop reads the collect list up to the overlay count, so that list must be
				// at least as long as the overlay array.
				isUnlock = gm.trunkCollect [i] == checkBool;
				trunkSkinLckScrn [i].SetActive (!isUnlock);
				if (isUnlock)	unlockCount++;
			}
			// When GameManager reports a random selection, toggle 0 is switched on; otherwise the
			// toggle matching the saved index, from 1 up, is.
			if (gm.CheckSelectedRandomSkin (SkinType.TRUNK)) {
				trunkSkinToggle [0].isOn = true;
			} else {
				for (int i = 1; i < trunkSkinToggle.Length; i++) {
					if (gm.selectTrunkSkin == i)
						trunkSkinToggle [i].isOn = true;
				}
			}
			break;
		case SkinType.BUD:
			max = budSkinLckScrn.Length;
			for (int i = 0; i < max; i++) {
				isUnlock = gm.budCollect [i] == checkBool;
				budSkinLckScrn [i].SetActive (!isUnlock);
				if (isUnlock)	unlockCount++;
			}
			if (gm.CheckSelectedRandomSkin (SkinType.BUD)) {
				budSkinToggle [0].isOn = true;
			} else {
				for (int i = 1; i < budSkinToggle.Length; i++) {
					if (gm.selectBudSkin == i)
						budSkinToggle [i].isOn = true;
				}
			}
			break;
		case SkinType.COLLECTIBLE:
			max = collectibleLckScrn.Length;
			for (int i = 0; i < max; i++) {
				isUnlock = gm.collCollect [i] == checkBool;
				collectibleLckScrn [i].SetActive (!isUnlock);
				if (isUnlock)
					unlockCount++;
			}

			break;
		}

		// For example, 3 owned of 10 overlays shows "3/10".
		skinCountText.text = string.Format ("{0}/{1}", unlockCount, max);

	}

	/// <summary>
	/// Pads each collect list with false up to its toggle count, so 6 entries and 8 toggles adds 2;
	/// longer lists are left unchanged.
	/// </summary>
	void ValidateCollect(){
		if (gm.trunkCollect.Count != trunkSkinToggle.Length){
			int tDeficit = trunkSkinToggle.Length - gm.trunkCollect.Count;
			if (tDeficit > 0) {
				//We want to ADD entries for skins that don't yet exist
				for(int i = 0; i < tDeficit; i++) {
					gm.trunkCollect.Add (false);
				}
			}
		}

		if (gm.budCollect.Count != budSkinToggle.Length){
			int bDeficit = budSkinToggle.Length - gm.budCollect.Count;
			if (bDeficit > 0) {
				//We want to ADD entries for skins that don't yet exist
				for(int i = 0; i < bDeficit; i++) {
					gm.budCollect.Add (false);
				}
			}
		}
	}

	public void SkinGacha(){

		bool isTrunkSkinAvailable, isBudSkinAvailable;

		CheckPossibleState(out isTrunkSkinAvailable, out isBudSkinAvailable);

		// If only one type has an unowned skin, that type is used; if both do, a coin flip picks
		// one; if neither, the else branch still calls RandBudSkinGet.
		if (isTrunkSkinAvailable && isBudSkinAvailable) {
			isTrunkSkinAvailable = (Random.value < 0.5f) ? true : false;
			isBudSkinAvailable = !isTrunkSkinAvailable;
		}

		if (isTrunkSkinAvailable)
			UIManager.instance.RandTrunkSkinGet ();
		else
			UIManager.instance.RandBudSkinGet ();
	}

	void CheckPossibleState(out bool isTrunkAvailable, out bool isBudAvailable){
		isTrunkAvailable = CheckSkinAvailable (SkinType.TRUNK);
		isBudAvailable = CheckSkinAvailable (SkinType.BUD);
	}

	/// <summary>
	/// Previews a random unowned skin without buying it, filling sprite, localized name, price,
	/// type and index, and returns whether any skin is unowned. Every out must be set before
	/// return, so they get defaults first; on false they stay null, empty, TRUNK and 0.
	/// </summary>
	public bool GetRandomSkinAD(out Sprite s, out string n, out string p, out SkinType sT, out int i){
		s = null;
		n = p = string.Empty;
		sT = SkinType.TRUNK;
		i = 0;

		bool hasAvailableSkin = CheckAnySkinAvailable ();

		if (hasAvailableSkin) {
			bool isTrunkSkinAvailable, isBudSkinAvailable;

			CheckPossibleState(out isTrunkSkinAvailable, out isBudSkinAvailable);

			if (isTrunkSkinAvailable && isBudSkinAvailable) {
				isTrunkSkinAvailable = (Random.value < 0.5f) ? true : false;
				isBudSkinAvailable = !isTrunkSkinAvailable;
			}
			if (isTrunkSkinAvailable){
				sT = SkinType.TRUNK;
				i = GetRandomAvailableIdx (sT);
				s = trunkSkinImage [i];
			}
			else {
				sT = SkinType.BUD;
				i = GetRandomAvailableIdx (sT);
				s = budSkinImage [i];
			}

			n = LanguageManager.instance.GetSkinName (sT, i);
			p = GameManager.instance.purchase.GetProductPrice (sT, i);
		}

		return hasAvailableSkin;
	}
}
