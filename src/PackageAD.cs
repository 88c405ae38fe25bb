/*
 * Fills the package-offer panel. Start sets its localized labels and fills its own slots, and
 * Notice calls InitPackage to fill the popup's slots. ValidatePackage reports whether the package
 * still has anything left to grant.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackageAD : MonoBehaviour {
    public static PackageAD instance;

    public Text HeadTitle;
    public Text packageNameText;
    public Text packageDesc;

    public Sprite noadIcon;
    private PackageElement[] packageElements;

    private void Awake() {
        if(instance == null) {
            instance = this;
        } else if(instance != this){
            Destroy(this);
        }
    }

    private void Start() {
        HeadTitle.text = LanguageManager.instance.packageADText(0);
        packageNameText.text = LanguageManager.instance.packageADText(1);
        packageDesc.text = LanguageManager.instance.packageADText(2);
        packageElements = transform.Find("back/Body/SkinImages").GetComponentsInChildren<PackageElement>();

        InitPackage(ref packageElements, 0);
    }

    /// <summary>
    /// The slot layout is fixed by position. Slots 0-3 show trunk skins 2-5, slot 4 shows bud skin
    /// 3, and slot 5 shows the no-ad icon with no text. Any later slot gets a null sprite, which
    /// makes PackageElement hide it.
    /// </summary>
    public void InitPackage(ref PackageElement[] pe, int idx) {
        for(int i = 0; i < pe.Length; i++) {
            Sprite skinSprite = null;
            string skinDesc = null;
            int tIdx = 0;

            switch(i) {
                case 0:
                case 1:
                case 2:
                case 3:
                    tIdx = i+2;
                    skinSprite = GameManager.instance.skinm.trunkSkinImage[tIdx];
                    skinDesc = LanguageManager.instance.GetSkinName(SkinType.TRUNK, tIdx);
                    break;
                case 4:
                    tIdx = 3;
                    skinSprite = GameManager.instance.skinm.budSkinImage[tIdx];
                    skinDesc = LanguageManager.instance.GetSkinName(SkinType.BUD, tIdx);
                    break;
                case 5:
                    skinSprite = noadIcon;
                    skinDesc = string.Empty;
                    break;
                default:
                    break;
            }
            pe[i].ShowPackageElement(skinSprite, skinDesc);
        }
    }

    /// <summary>
    /// Returns true while any of the six items InitPackage displays (trunk skins 2-5, bud skin 3,
    /// ad removal) is unowned, and false only once all six are owned.
    /// </summary>
    public bool ValidatePackage(int idx) {
        if(!GameManager.instance.trunkCollect[2]) { return true; }
        if(!GameManager.instance.trunkCollect[3]) { return true; }
        if(!GameManager.instance.trunkCollect[4]) { return true; }
        if(!GameManager.instance.trunkCollect[5]) { return true; }
        if(!GameManager.instance.budCollect[3]) { return true; }
        if(!GameManager.instance.noAdPurchased) { return true; }

        return false;
    }
}
