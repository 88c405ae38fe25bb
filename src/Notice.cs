/*
 * Shared popup controller that shows one notice panel at a time (error, gem shortage, hint, free
 * skin, package offer). It fills the panel with localized text or sprites and fires an Animator
 * trigger to present it. Awake caches child Text and Image components by fixed hierarchy paths.
 * Every Show method goes through TogglePanel, so the panel shown before is hidden first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; a later instance removes its own component.
    /// </summary>
    public static Notice instance;

    public GameObject ErrorPanel;
    public GameObject GemPanel;
    public GameObject HintPanel;
    public GameObject FreeSkinPanel;
    public GameObject PackagePanel;

    private Text errorMsg;
    private Animator noticeAnim;
    private Text hintTitle;
    private Text hintTitleDesc;
    private GameObject tSkinPanel;
    private Text tSkinText;
    private GameObject bSkinPanel;
    private Text bSkinText;
    private Text lvText;
    private Text fSkinText;
    private Image fSkinImage;

    private Text packageText;
    private PackageElement[] packageElements;

    private GameObject currentPanel;
    private void Awake() {
        if(instance == null) {
            instance = this;
        } else if(instance != this){
            Destroy(this);
        }

        noticeAnim = GetComponent<Animator>();

        // These Find paths must match the panels' child hierarchy, because a missing child makes
        // the chained GetComponent call throw.
        errorMsg = ErrorPanel.transform.Find("Text").GetComponent<Text>();

        hintTitle = HintPanel.transform.Find("Image/Title/Text").GetComponent<Text>();
        hintTitleDesc = HintPanel.transform.Find("Image/Desc").GetComponent<Text>();
        tSkinPanel = HintPanel.transform.Find("Image/TrunkTerm").gameObject;
        tSkinText = tSkinPanel.transform.Find("Text").GetComponent<Text>();
        bSkinPanel = HintPanel.transform.Find("Image/BudTerm").gameObject;
        bSkinText = bSkinPanel.transform.Find("Text").GetComponent<Text>();
        lvText = HintPanel.transform.Find("Image/LevelTerm/Text").GetComponent<Text>();

        fSkinText = FreeSkinPanel.transform.Find("back/Body/Desc").GetComponent<Text>();
        fSkinImage = FreeSkinPanel.transform.Find("back/Body/Image").GetComponent<Image>();

        packageText = PackagePanel.transform.Find("back/Title").GetComponent<Text>();
        // Passing true also collects inactive elements, which matters because PackageElement
        // deactivates itself when it is given no sprite.
        packageElements = PackagePanel.transform.Find("back/Body").GetComponentsInChildren<PackageElement>(true);
    }

    public void ShowError(int errorCode) {
        TogglePanel(ErrorPanel);
        ErrorPanel.SetActive(true);
        noticeAnim.SetTrigger("Error");
        errorMsg.text = LanguageManager.instance.GetErrorMsg(errorCode);
    }

    public void ShowGemLack() {
        TogglePanel(GemPanel);
        noticeAnim.SetTrigger("Error");
    }

    /// <summary>
    /// Tracks a single open panel; showing the same panel again hides it and then shows it again at
    /// once.
    /// </summary>
    private void TogglePanel(GameObject panel) {
        if(currentPanel != null) {
            currentPanel.SetActive(false);
        }

        panel.SetActive(true);
        currentPanel = panel;
    }

    public void ShowFreeSkin(int treeSkinIdx) {
        TogglePanel(FreeSkinPanel);
        fSkinText.text = LanguageManager.instance.GetSkinName(SkinType.TRUNK, treeSkinIdx);
        fSkinImage.sprite = GameManager.instance.skinm.trunkSkinImage[treeSkinIdx];
        noticeAnim.SetTrigger("Error");
    }

    public void ShowPurchasePackage(int packageIdx) {
        TogglePanel(PackagePanel);
        // The popup title uses packageADText entry 3, while PackageAD.Start uses entries 0-2 for
        // its own labels.
        packageText.text = LanguageManager.instance.packageADText(3);
        PackageAD.instance.InitPackage(ref packageElements, packageIdx);
        noticeAnim.SetTrigger("Hint");
    }

    public void ShowHint(int idx) {
        Collectible selectedCollectible = GameManager.instance.cllcm.collectibles[idx];

        TogglePanel(HintPanel);

        noticeAnim.SetTrigger("Hint");
        hintTitle.text = LanguageManager.instance.GetCollectibleHintTitle(true);
        hintTitleDesc.text = LanguageManager.instance.GetCollectibleHintTitle(false);

        // The trunk and bud requirement rows appear only when the collectible has a term other
        // than None.
        bool hasTermTrunk = selectedCollectible.trunkSkinTerms != CollectibleTerms.None;
        tSkinPanel.SetActive(hasTermTrunk);
        if ( hasTermTrunk) {
            tSkinText.text = LanguageManager.instance.GetSkinName(
                SkinType.TRUNK, selectedCollectible.trunkSkinTerms);
        }

        bool hasTermBud = selectedCollectible.budSkinTerms != CollectibleTerms.None;
        bSkinPanel.SetActive(hasTermBud);
        if ( hasTermBud) {
            bSkinText.text = LanguageManager.instance.GetSkinName(
                SkinType.BUD, selectedCollectible.budSkinTerms);
        }

        // 0 and 10000 mean an open end and print blank: minLv 0 with maxLv 5 gives " ~ 5", and
        // minLv 3 with maxLv 10000 gives "3 ~ ".
        lvText.text = string.Format("{0} ~ {1}",
            selectedCollectible.minLv == 0 ? string.Empty : selectedCollectible.minLv.ToString(),
            selectedCollectible.maxLv == 10000 ? string.Empty : selectedCollectible.maxLv.ToString());

        AudioManager.instance.PlayUI();
    }

    public void ShowHint(string msg) {
        TogglePanel(HintPanel);
        noticeAnim.SetTrigger("Hint");
        // This variant uses a fixed English title rather than a LanguageManager string.
        hintTitle.text = "Message";
        hintTitleDesc.text = msg;
        AudioManager.instance.PlayUI();
    }
}
