/*
 * Singleton MonoBehaviour that drives the game's UI: menus, pause and resume, sound toggles, the
 * Android back button, screenshot sharing, reward and result panels, and the end-of-game info
 * panel. It reads and writes shared state on GameManager, such as gState, gem, the collection
 * lists and the skin manager, and calls AudioManager, LanguageManager, TimeManager, AdManager and
 * the Supersonic agent. Awake resolves the instance and child objects; Start caches
 * GameManager.instance, which most later methods depend on. After each game, DoEndGameEvent uses
 * tryCount modulo 5 to decide, through GemInfoControl, which single info subpanel appears and
 * whether an interstitial is loaded or shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake to the first instance; any later duplicate destroys its own GameObject.
	/// </summary>
	public static UIManager instance;
	GameManager gm;
	NativeShare ns;

	// UI Control
	public Toggle menuSoundToggle;
	public Toggle menuTutorialToggle;
	public Toggle pauseSoundToggle;
	bool isPause;
	bool isCapture;

	public Animator mainAnim;

	public GameObject pausePanel;
	public GameObject resumePanel;

	public Toggle TreeToggle;
	public GameObject TreeScroll;
	public Toggle budToggle;
	public GameObject VectorScroll;
	public Toggle collectToggle;
	public GameObject collectScroll;

	public GameObject skinPanel; //setting UIPanel
	public GameObject menuPanel; //setting UIPanel
	public GameObject exitPanel;
	public GameObject creditPanel;

	//On Game UI Button
	public Button pauseButton;
	public Button buttonShare;
	public Button buttonCapture;
	private GameObject btPauseGO;
	private GameObject gemPanel;
	/// <summary>
	/// Set for the whole of a Capture coroutine, so the share buttons cannot start a second capture
	/// while one is running.
	/// </summary>
	bool isProcessing;
	public GameObject watermark;

	public Toggle rtTextToggle;
	public Text commentText;

	// Lv notice
	public Text lvNoticeText;
	Animator lvNoticeAnim;

	// Get New Skin
	GameObject activeGemInfoPanel;
	public GameObject GemInfoPanel;
	//randgem
	public GameObject sharePanel;
	public RawImage sharePanelScreenShotPreview;
	/// <summary>
	/// Kept so GemInfoControl can stop a preview capture that is still running before it starts a
	/// new one.
	/// </summary>
	IEnumerator previewRoutine;
	/// <summary>
	/// Owned here. CapturePreview replaces it and destroys the previous texture.
	/// </summary>
	Texture2D previewTexture;
	public GameObject rewardVideoPanel;
	public Text rewardVideoText;
	public GameObject rewardVideoButton;
	public Text rewardGemCountText;
	//use gem
	public GameObject newTreePanel;
	public Text newTreeText;
	public Text useGemCountText;
	//free gift
	public GameObject freeGiftPanel;
	public Text freeGiftText; 
	public Text freeGiftTimeText; 
	public GameObject freeGiftGemImg;
	public GameObject freeGiftButton;
	bool _canGetFreeGift;
	/// <summary>
	/// Setting this switches the free gift panel between the claim button (true) and the countdown
	/// text with gem image (false). Every assignment of false also calls TimeManager's
	/// ActivateTimer.
	/// </summary>
	public bool canGetFreeGift {
		get {
			return _canGetFreeGift;
		}
		set {
			_canGetFreeGift = value;
			freeGiftButton.SetActive(_canGetFreeGift);
			freeGiftTimeText.gameObject.SetActive(!_canGetFreeGift);
			freeGiftGemImg.SetActive(!_canGetFreeGift);
			if (!_canGetFreeGift)
				TimeManager.instance.ActivateTimer();
		}
	}
	//purchase
	public GameObject skinADPanel;
	public Image skinADIcon;
	public Text skinADNameText;
	public Text skinADPriceText;
	public Button skinADBuyButton;
	public GameObject noAdButton;
	public GameObject endPanelRateButton;
	//reward result menu
	Menu currentMenu;
	/// <summary>
	/// Found as the "BuyResult" child in Awake. Its getPresent flag lets EscapeControl know that a
	/// reward result is on screen.
	/// </summary>
	Menu resultMenu;
	public GameObject confetti;
	public Image resultImage;
	public Sprite gemSprite;
	public Color gemColor;
	public Text resultText;
	public GameObject buySkinButton;
	public Text buySkinText;
	public Text duplicateRewardText;
	//reward collectible menu
	public GameObject cllcPanel;
	public Text cllcNewTxt;
	public Text cllcNameTxt;
	public Image cllcIcon;
	public Image cllcRarity;
	//Combo
	public GameObject comboGO;
	public Text crntBestComboText;
	public GameObject allBestComboImg;
	public GameObject crntBestComboImg;
	public Text totalBestComboText;
    
	//Free Skin
	public bool canTryFreeSkin;
	/// <summary>
	/// Read once and then cleared by CheckFreeSkinOngoing.
	/// </summary>
	public bool reserveFreeSkin;
	public GameObject freeSkinGO;
	public Text freeSkinTitle;
	public Text freeSkinName;
	public Image freeSkinImage;
	public Text freeSkinBTText;
	public int tempSelectedSkinIdx; //사용자가 선택한바로 그 스킨의 인덱스.

	//ad package
	public PackageAD packageAD;

	//menu/result panel
	public GameObject andriodAchievement;
	public GameObject andriodLeaderBoardAtStart;
	public GameObject androidMenuButtonAtEnd;

	public GameObject iosLeaderBoardAtStart;
	public GameObject iosLeaderBoardAtEnd;

	//NativePopup
	public GameObject rate;
	
	public GameObject flash;

	//Language
	public Text menuLanguageText;

    public Text debugMsg;
    public GameObject ratePanel;
    /// <summary>
    /// When true, the next DoEndGameEvent that lands on case 4 skips the interstitial and resets
    /// this flag to false.
    /// </summary>
    public bool isPassInterstitial;

	void Awake(){
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy (gameObject);
		// The paths are relative to this object. A missing child makes Find return null, and the
		// .gameObject access then throws.
		btPauseGO = transform.Find("RuntimePanel/BT_Pause").gameObject;
		gemPanel = transform.Find("GemPanel").gameObject;
		resultMenu = transform.Find("BuyResult").GetComponent<Menu>();

		lvNoticeAnim = lvNoticeText.GetComponent<Animator>();

		canTryFreeSkin = true;
		//initial android menu position shift due to null
		andriodAchievement.SetActive(true);
		andriodLeaderBoardAtStart.SetActive(true);
		androidMenuButtonAtEnd.SetActive(true);
	}

	// Use this for initialization
	void Start () {
		gm = GameManager.instance;
		//android share
		ns = GetComponent<NativeShare> ();
		//#2 Toggle UI
		SetTutoToggle ();

		// The toggle shows as on exactly when no "isSoundOn" key has been stored.
		menuSoundToggle.isOn = (!PlayerPrefs.HasKey("isSoundOn"));
		rewardVideoText.text = string.Format("+{0}", gm.skinm.rewardQty);
		buySkinText.text = string.Format("-{0}", gm.skinm.skinPrice);
		InitGemInfoPanel();

	}

	public void IntroAni(){
		mainAnim.SetTrigger ("Intro");
	}

	void OnApplicationPause(bool pauseStatus){
        if (gm == null)
            return;

        // Sending the app to the background during play pauses the game. Coming back while paused
        // hides the pause panel and shows the resume panel instead of resuming straight away. The
        // null check covers a pause event that arrives before Start has cached gm.
        if (pauseStatus && gm.gState == GameState.RUNTIME){
			gm.gState = GameState.PAUSE;
        }
		else if(!pauseStatus && gm.gState == GameState.PAUSE){
			pausePanel.SetActive(false);
			ResumGame();
		}
        
	}

	public void TogglePanel(GameObject go)
	{
		go.SetActive(!go.activeSelf);
		AudioManager.instance.PlayUI();
	}

	public void TogglePausePanel(GameObject go){
		// Reads the panel's state before it changes: an inactive panel means the game is being
		// paused. Closing the panel does not set gState here.
		isPause = !go.activeSelf;
		if (isPause) {
			gm.gState = GameState.PAUSE;
		} else {
			ResumGame ();
		}
	}

	public void ResumGame(){
		// Only shows the resume panel; gState is not changed here.
		resumePanel.SetActive (true);
	}

	public void ToggleCapturePanel(GameObject go)
	{
		// Leaving capture mode always sets gState to END.
		isCapture = !go.activeSelf;
		if(isCapture){
			gm.gState = GameState.CAPTURE;
		}
		else{
			gm.gState = GameState.END;
		}
		AudioManager.instance.PlayUI();
	}
	//Capture
	public void ShareCapture(){
		if(!isProcessing)
			StartCoroutine(Capture());
	}

	//Capture
	public IEnumerator Capture()
	{
		// Hides the pause button, gem panel and the panel for the current state, and shows the
		// watermark. It then waits for the end of the frame, so NativeShare captures the screen in
		// that state, before restoring everything.
		isProcessing = true;
		buttonShare.enabled = false;
		btPauseGO.SetActive(false);
		gemPanel.SetActive(false);
		// Only END and CAPTURE have a panel to hide; in any other state neither panel is touched.
		if(gm.gState == GameState.END)
			gm.endPanel.SetActive(false);
		else if(gm.gState == GameState.CAPTURE)
			gm.capturePanel.SetActive(false);
		watermark.SetActive(true);

		yield return new WaitForEndOfFrame();
		
		ns.ButtonShare();

		yield return new WaitForEndOfFrame();
		// The UI is restored whether or not sharing reports success.
		{
			buttonShare.enabled = true;
			btPauseGO.SetActive(true);
			gemPanel.SetActive(true);
			if(gm.gState == GameState.END)
				gm.endPanel.SetActive(true);
			else if(gm.gState == GameState.CAPTURE)
				gm.capturePanel.SetActive(true);
			watermark.SetActive(false);
		}
		
		isProcessing = false;

	}

	//Capture
	public void ShareCapture_FaceBook(){
		if(!isProcessing)
			StartCoroutine(Capture(ShareType.FACEBOOK));
	}

	//Capture
	public void ShareCapture_Twitter(){
		if(!isProcessing)
			StartCoroutine(Capture(ShareType.TWITTER));
	}

	public void ShareCapture_Instagram(){
		if(!isProcessing)
			StartCoroutine(Capture(ShareType.INSTAGRAM));
	}
	//Capture
	public IEnumerator Capture(ShareType st)
	{
		// Same hide, capture and restore sequence as Capture(), but it hands the chosen ShareType
		// to NewShareButton.
		isProcessing = true;
		buttonShare.enabled = false;
		btPauseGO.SetActive(false);
		gemPanel.SetActive(false);
		if(gm.gState == GameState.END)
			gm.endPanel.SetActive(false);
		else if(gm.gState == GameState.CAPTURE)
			gm.capturePanel.SetActive(false);
		watermark.SetActive(true);

        yield return new WaitForEndOfFrame();
		
		ns.NewShareButton(st);

		yield return new WaitForEndOfFrame();
		{
			buttonShare.enabled = true;
			btPauseGO.SetActive(true);
			gemPanel.SetActive(true);
			if(gm.gState == GameState.END)
				gm.endPanel.SetActive(true);
			else if(gm.gState == GameState.CAPTURE)
				gm.capturePanel.SetActive(true);
			watermark.SetActive(false);
		}
        isProcessing = false;

	}

	//#2 SetUI
	public void ToggleMenuSound(bool bSoundIsOn){//isOn 반대로 자료 저장함 데이터 전송 전 마져주거나 새로 출력
		// The two sound toggles mirror each other. This one updates the pause toggle only on the
		// start screen, and TogglePauseSound updates it only outside the start screen.
		// AudioManager always receives the inverted value.
		if (gm.gState == GameState.START) {
			pauseSoundToggle.isOn = bSoundIsOn;
		}
		AudioManager.instance.OnSoundToggle (!bSoundIsOn);
	
	}

	//#2
	public void TogglePauseSound(bool bSoundIsOn){//isOn 반대로 자료 저장함 데이터 전송 전 마져주거나 새로 출력
		if (gm.gState != GameState.START) {
			menuSoundToggle.isOn = bSoundIsOn;
		}
		AudioManager.instance.OnSoundToggle (!bSoundIsOn);
		AudioManager.instance.PlayUI();
	}

	public void SetTutoToggle(){
	}
	//Out
	public void ToggleTutorial(bool isTutorialOn){
	}

	public void ToggleRuntimeText(){ 
		bool isOn = rtTextToggle.isOn;
		if (isOn) {
			gm.runtimeTextPanel.SetActive (true);
		} else {
			gm.runtimeTextPanel.SetActive (false);
		}
	}

//	#4 Level NoticePanel
	//lv notic begin
	public void ShowLvNotice(int nextLv)
	{
		// The animation is triggered for every value. A value of -1 asks for the new-collectible
		// notice (true) and -2 for the duplicate notice (false). Any other negative value leaves
		// the text unchanged.
		lvNoticeAnim.SetTrigger("LvNotice");
		if (nextLv < 0) {
			if (nextLv == -1) {
				lvNoticeText.text = LanguageManager.instance.GetCollectibleNotice(nextLv == -1);
              
			}
			else if (nextLv == -2) {
				lvNoticeText.text = LanguageManager.instance.GetCollectibleNotice(nextLv == -1);
			}
		} else {
			lvNoticeText.text = LanguageManager.instance.GetLvNotice(nextLv);
		}

	}

	//#3 Skin List (Trunk, Bud, Ground)
	public void ToggleSkinScroll()
	{
		// Each scroll view follows its toggle, and skin locks are refreshed only for the scroll
		// views being shown.
		TreeScroll.SetActive(TreeToggle.isOn);

		if (TreeToggle.isOn) {
			gm.skinm.RefreshSkinLock (SkinType.TRUNK);
		}

		VectorScroll.SetActive(budToggle.isOn);
		if (budToggle.isOn) {
			gm.skinm.RefreshSkinLock (SkinType.BUD);
		}

		collectScroll.SetActive(collectToggle.isOn);
		if (collectToggle.isOn) {
			gm.skinm.RefreshSkinLock (SkinType.COLLECTIBLE);
		}

		AudioManager.instance.PlayUI();
	}

	//Show Market Page
	public void ShowMarket(){ 
		Application.OpenURL("http://play.google.com/store/apps/details?id="+Application.bundleIdentifier);
	}
	//Show the studio's Facebook page
	public void ShowFacebookPage(){ 
		Application.OpenURL("https://www.facebook.com/examplegames");
	}

	//Show the studio page
	public void ShowStudioPage(){ 
		Application.OpenURL("https://www.facebook.com/examplestudio/");
	}

	//Out
	public void ConfirmQuit(){ 
		Application.Quit();
	}

	/// <summary>
	/// Closes the innermost open panel first. On the start screen with nothing open, it opens the
	/// exit panel. During play it does nothing. On the end screen with nothing open and the block
	/// panel hidden, it restarts the scene.
	/// </summary>
	public void EscapeControl(GameState gState){ //Android System Back Button control
		switch(gState){
		case GameState.START:
			if(skinPanel.activeSelf){
				if(resultMenu.getPresent){ //into gem shop menu
					// Passing -1 takes ShowGetGem's empty-present path, which clears getPresent
					// and returns to the main menu.
					ShowGetGem(-1);
				}
				else{ //Out
					skinPanel.SetActive(false);
				}
			}
			else if(menuPanel.activeSelf){
				//#2 when back with credit panel offing
				if(creditPanel.activeSelf){
					creditPanel.SetActive(false);
				}
				else
					menuPanel.SetActive(false);
			}
			else if(exitPanel.activeSelf){
				exitPanel.SetActive(false);
			}
			else{
				exitPanel.SetActive(true);
			}
			break;

		case GameState.RUNTIME:       // RUNTIME or not need, twice taps catching reversion
			break;

		case GameState.PAUSE:
			if(exitPanel.activeSelf){
				exitPanel.SetActive(false);
			}
			else{
				ResumGame();
			}
			break;

		case GameState.END:
			if(exitPanel.activeSelf){
				exitPanel.SetActive(false);
			}
			else if(menuPanel.activeSelf){
				//#2 when back with credit panel offing
				if(creditPanel.activeSelf){
					creditPanel.SetActive(false);
				}
				else
					menuPanel.SetActive(false);
			}
			else if(!gm.blockPanel.activeSelf){
				gm.InitialiseScene();
			}
			break;
		}
	}

	/// <summary>
	/// Shows the menu.
	/// </summary>
	/// <param name="menu">Menu.</param>
	public void ShowMenu(Menu menu)
	{
		// Passing the menu that is already current closes it and then reopens it.
		if(currentMenu != null)
			currentMenu.isOpen = false;

		currentMenu = menu;
		currentMenu.isOpen = true;
	}

	//present
	public void ShowGetGem(int gemCount){
		if (GemInfoPanel.activeSelf) {
			GemInfoPanel.SetActive (false);
		}

		// Any negative count is treated as no present.
		if (gemCount < 0) { //empty present
			resultMenu.getPresent = false;
			confetti.SetActive(false);
			gm.ToMainMenu();
			duplicateRewardText.gameObject.SetActive(false);
			return;
		}

		resultMenu.getPresent = true;
		resultImage.sprite = gemSprite;
		resultImage.color = gemColor;
		confetti.SetActive(true);
		resultText.text = string.Format("+ {0}", gemCount); //"GemGet"
		// Gems are added straight to the shared total. For example, 10 gems plus a gemCount of 5
		// gives 15.
		gm.gem += gemCount;
		buySkinButton.SetActive(false);
		AudioManager.instance.PlayGetSomething();
	}

	//Trunks - Check Runtime Presnet
	public void RandTrunkSkinGet(){
		// The returned index goes straight into trunkSkinImage in ShowSkinGet, so it must be a
		// valid index.
		int getSkindIdx = gm.skinm.BuyRandSkin(SkinType.TRUNK);
		ShowSkinGet(SkinType.TRUNK, getSkindIdx);
	}

	//Buds - Check Runtime Presnet
	public void RandBudSkinGet(){
		int getSkindIdx = gm.skinm.BuyRandSkin(SkinType.BUD);
		ShowSkinGet(SkinType.BUD, getSkindIdx);
	}

	public void ShowSkinGet(SkinType skinT, int idx){
		resultMenu.getPresent = true;
		resultMenu.GetSkinAnim();
		// Any other SkinType leaves the previous text and sprite in place; only the color, button
		// and confetti are updated.
		switch(skinT)
		{
		case SkinType.TRUNK:
			resultText.text = string.Format("{0}", LanguageManager.instance.GetSkinName(SkinType.TRUNK, idx));
			resultImage.sprite = gm.skinm.trunkSkinImage[idx];
			break;
		case SkinType.BUD:
			resultText.text = string.Format("{0}", LanguageManager.instance.GetSkinName(SkinType.BUD, idx));
			resultImage.sprite = gm.skinm.budSkinImage[idx];
			break;
		}
		resultImage.color = Color.white;
		buySkinButton.SetActive(false);
		confetti.SetActive(true);
		AudioManager.instance.PlayGetSomething();
	}

	//Collectible - Check Runtime Presnet
	public void ShowCollectibleGet(int id, string cllcName, Sprite img, Sprite rarity)
	{
		cllcPanel.SetActive(true);
		cllcNameTxt.text = cllcName;
		cllcIcon.sprite = img;
		cllcRarity.sprite = rarity;
		//dup collectible
		if(!gm.collCollect[id])
		{
			// The first time a collectible is found, it is marked collected and the -1 notice is
			// shown.
			cllcNewTxt.enabled = true;
			gm.collCollect[id] = true;
			ShowLvNotice(-1);
		}
		else
		{
			// A duplicate collectible is converted into 1 gem and shows the -2 notice.
			cllcNewTxt.enabled = false;
			gm.gem += 1;
			ShowLvNotice(-2);
		}

	}
	///////
	public void SetComboText(int TotalBest, int crntBest){
		// Combos below 2 hide the combo display. For example, crntBest = 3 shows "X3".
		if(crntBest < 2){
			comboGO.SetActive(false);
			return;
		}
		comboGO.SetActive(true);
		crntBestComboImg.gameObject.SetActive(true);
		
		crntBestComboText.text = string.Format("X{0}", crntBest);
		return;
	}
	/// ////
	public void SetNoAdButton(bool noAdPurchased){
		// The no-ads button and the end-screen rate button are never shown together.
		noAdButton.SetActive(!noAdPurchased);
		endPanelRateButton.SetActive(noAdPurchased);
	}

	public void ShowFreeTrial(){
		//#1Check trunk skin install who all purchased?
		bool mixFlag = false;
		// mixFlag ends up true if at least one trunk skin is not yet collected.
		for(int i=0; i < gm.trunkCollect.Count; i++){
			if(gm.trunkCollect[i] == false){
				mixFlag = true;
			}
		}
		if(mixFlag){//ok trunk skin can trial
			int tryTreeIdx;
			//pick random until trunkCollect[i] == false;
			bool sure = true;
			// Keeps drawing until it hits an uncollected skin. The loop ends because mixFlag
			// guarantees one exists, and Random.Range with int arguments excludes the upper bound,
			// so every index is valid.
			do{
				tryTreeIdx = Random.Range(0, gm.trunkCollect.Count);
				sure = gm.trunkCollect[tryTreeIdx];
			}while(sure);
			//free trial skin panel on
			freeSkinGO.SetActive(true);
			//change text
			freeSkinTitle.text = string.Format("{0}",LanguageManager.instance.GetFreeSkinTrialTitle(0));
			freeSkinBTText.text = string.Format("{0}",LanguageManager.instance.GetFreeSkinTrialTitle(1));
			freeSkinName.text = string.Format("{0}", LanguageManager.instance.GetSkinName(SkinType.TRUNK, tryTreeIdx));
			freeSkinImage.sprite = gm.skinm.trunkSkinImage[tryTreeIdx];
			// Records the chosen index; the trial starts only when its video rewards it
			// (VideoScript), and the next Outro ends it.
			canTryFreeSkin = false;
			tempSelectedSkinIdx = tryTreeIdx;
		}
	}

	/// <summary>
	/// Returns true only once for each reservation, because it clears reserveFreeSkin as it reads
	/// it.
	/// </summary>
	public bool CheckFreeSkinOngoing(){
		if(reserveFreeSkin){
			reserveFreeSkin = false;
			return true;
		}
		else { //free trial skin - purchase or close, need update skin installing.
			return false;
		}

	}

	//Get New Skin or Gem, 
	//_1st DoTry PursuingObject Present trigger
	//_2nd AdContitionA = Available rewardVideo
	//_3rd AdContitionB = purchased
	//_4th AdContitionC = freeTrialSkinPresence
	//_5th DoTry PursuingObject_2nd : Share, (+rewardGem) RandomSkin(to FirstPlayer)
	public void DoEndGameEvent(bool isBeatBest){
		// For example, tryCount 8 gives 3, which loads an interstitial and shows the rate panel.
		// tryCount 9 gives 4, which asks AdManager to show the interstitial. A multiple of 5 gives
		// 0, which triggers no ad action.
		int tryCountBy5 = gm.tryCount % 5;
		GemInfoControl (tryCountBy5, isBeatBest);
        bool showRatePanel = false;
        switch (tryCountBy5) {
            case 1:
                break;
            case 2:
                break;

            case 3:
                AdManager.instance.CheckInterstitial();
				showRatePanel = true;
                break;

            case 4:
                if(isPassInterstitial == false)
                    AdManager.instance.ShowInterstitial();
                else
                    isPassInterstitial = false;
                break;
        }   
        // The rate panel is visible only on case 3; every other result hides it.
        ratePanel.SetActive(showRatePanel);
	}

	void InitGemInfoPanel(){
		useGemCountText.text = gm.skinm.skinPrice.ToString();
		rewardGemCountText.text = string.Format("+{0}", gm.skinm.rewardQty);
		GemInfoTextRefresh();
		RectTransform rt = sharePanelScreenShotPreview.GetComponent<RectTransform>();
		// Sizes the preview to the screen's aspect ratio at its current height. For example, a
		// 1080×1920 screen with a 400-unit-high preview gives a width of 225.
		float aspectRatio = (float)Screen.width/Screen.height;
		rt.sizeDelta = new Vector2(rt.rect.height * aspectRatio, rt.rect.height);
	}

	public void GemInfoTextRefresh(){
		newTreeText.text = LanguageManager.instance.GetGemInfoPanelText(0);
		freeGiftText.text = LanguageManager.instance.GetGemInfoPanelText(1);
		
	}

	void GemInfoControl(int idx, bool isBeatBest){
		// When this ends up true, the whole GemInfoPanel is hidden instead of showing a subpanel.
		bool willSetNull = false;
		//gem
		GemInfoPanel.SetActive(true);
		// Hides the subpanel from the previous call so only one is visible. On the first call
		// there is none, so the panel texts are initialised instead.
		if(activeGemInfoPanel != null)
			activeGemInfoPanel.SetActive(false);
		else
		{
			InitGemInfoPanel();
		}

		//confirm
		int skinCost = gm.skinm.skinPrice;
		bool isMoreThanSkinCost = gm.gem >= skinCost;
		// True when the "isFirstRun" key exists; the share panel is offered only while that key is
		// absent.
		bool isFirstRun = PlayerPrefs.HasKey("isFirstRun");
		bool existAvailableSkin = gm.skinm.CheckAnySkinAvailable();


		//FB, BeatBest, Life Count
		if (isMoreThanSkinCost && existAvailableSkin){
			activeGemInfoPanel = newTreePanel;
			useGemCountText.text = skinCost.ToString();
		}
		else if ((isBeatBest || gm.isReserveShareCapture) && isFirstRun == false)
		{
			activeGemInfoPanel = sharePanel;
			activeGemInfoPanel.SetActive(true);
			// Stops any preview capture still running before starting another one.
			if (previewRoutine != null)
				StopCoroutine(previewRoutine);
			previewRoutine = CapturePreview();
			StartCoroutine(previewRoutine);
			gm.isReserveShareCapture = false;
		}
		else {
			bool isRVReady = Supersonic.Agent.isRewardedVideoAvailable();
         
			switch(idx)
			{
			case 1:
			case 3: //ruby
				activeGemInfoPanel = rewardVideoPanel;
				string txt;
				// For example, 30 gems against a cost of 100 shows "30/100", and 120 gems shows
				// "120".
				if(gm.gem >= skinCost){
					txt = gm.gem.ToString();
				}
				else{
					txt = string.Format("{0}/{1}", gm.gem, skinCost);
				}
				rewardVideoText.text = txt;

				isRVReady = Supersonic.Agent.isRewardedVideoAvailable();
				rewardVideoButton.SetActive(isRVReady);
					break;

			case 2: //Free gift
				// The free gift is offered only while a rewarded video is available; otherwise the
				// whole panel is hidden.
				if(isRVReady) //is rewardReady
				{
					activeGemInfoPanel = freeGiftPanel;
					canGetFreeGift = TimeManager.instance.CheckFreeGiftTime();
				}
				else{
					willSetNull = true;
				}
				break;
			case 4: //Skin AD
				// The skin offer appears only when CheckPurchaser passes and GetRandomSkinAD
				// supplies a skin.
				if(gm.purchase.CheckPurchaser())
				{
					Sprite spr;
					string name;
					string price;
					SkinType sT;
					int iidx;

					//get RanTrunk skin
					bool giveSkinAD = gm.skinm.GetRandomSkinAD(out spr, out name, out price, out sT, out iidx);
					if(!giveSkinAD){
						willSetNull = true;
					}
					else
					{
						activeGemInfoPanel = skinADPanel;
						MakeRandomSkin(spr, name, price, sT, iidx);
					}
				}
				else{
					willSetNull = true;
				}
				break;
			// Covers idx 0 (every fifth try) when neither earlier branch applied.
			default:
				willSetNull = true;
				break;
			}
		}
		if(willSetNull){
			//or close or noNeedPannel
			GemInfoPanel.SetActive(false);
		}
		else
		{
			// Every branch that leaves willSetNull false has already assigned activeGemInfoPanel.
			activeGemInfoPanel.SetActive(true);
		}
	}

	void MakeRandomSkin(Sprite spr, string name, string price, SkinType sT, int iidx){
		//set text

		skinADIcon.sprite = spr;
		skinADNameText.text = name;
		skinADPriceText.text = price;
        switch (sT){
            case SkinType.TRUNK:
                // Old listeners are cleared so repeated offers do not stack purchases. The lambda
                // captures iidx, so the button buys the skin that was offered.
                skinADBuyButton.onClick.RemoveAllListeners();
                skinADBuyButton.onClick.AddListener(() => gm.purchase.BuyTrunkSkin(iidx));
                break;
            case SkinType.BUD:
                skinADBuyButton.onClick.RemoveAllListeners();
                skinADBuyButton.onClick.AddListener(() => gm.purchase.BuyBudSkin(iidx));
                break;
            default:
                skinADBuyButton.onClick.RemoveAllListeners();
                break;
        }
	}

	/// <summary>
	/// The package panel is toggled only when ValidatePackage accepts package 0.
	/// </summary>
	public void ShowPackageAD(){
		//first one for early bird
		if(!packageAD.ValidatePackage(0))
		{
			return;
		}
		TogglePanel(packageAD.gameObject);
	}

    public void FreeGiftReward() {
        // Grants rewardQty gems through the normal present path, then records the time the gift
        // was given.
        ShowGetGem(GameManager.instance.skinm.rewardQty);
        TimeManager.instance.UpdateFreeGiteGivenTime();
    }

    public void UpdateFreeGiftTime(string txt)
    {
        freeGiftTimeText.text = txt;
    }

	/// <summary>
	/// Must wait until the frame is rendered, because ReadPixels reads the current framebuffer. A
	/// new texture is created on every call, and the one of the call before is destroyed.
	/// </summary>
	IEnumerator CapturePreview(){
		yield return new WaitForEndOfFrame();
		// Create a texture the size of the screen, RGB24 format
		int width = Screen.width;
		int height = Screen.height;
		// Sized from the screen at capture time, with no mipmaps. RGB24 stores no alpha channel.
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();
		if (previewTexture != null)
			Destroy(previewTexture);
		previewTexture = tex;
		sharePanelScreenShotPreview.texture = tex;
		flash.SetActive(true);
		AudioManager.instance.PlayScreenCapture();
	}

	/* language */
	public void InitLanguageText(){
		menuLanguageText.text = LanguageManager.instance.GetLanguageName();
	}

	public void CycleLanguageButton(){
		// The string returned by CycleLanguage is shown on the button as it is.
		string nextLang = LanguageManager.instance.CycleLanguage();
		menuLanguageText.text = nextLang;
		AudioManager.instance.PlayUI();
	}

}
