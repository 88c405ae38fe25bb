/*
 * One slot of the package panel: it shows a skin sprite and name, or deactivates its GameObject
 * when given no sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class PackageElement : MonoBehaviour
{
    private Image skinImage;
    private Text skinName;

    private void Awake() {
        skinImage = transform.Find("Image").GetComponent<Image>();
        skinName = transform.Find("Desc").GetComponent<Text>();
    }

    public void ShowPackageElement(Sprite img = null, string desc = null) {
        if(img == null ) {
            gameObject.SetActive(false);
        } else {
            skinImage.sprite = img;
            skinName.text = desc;
        }
    }
}
