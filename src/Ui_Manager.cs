/*
 * Drives the game's menus: Start restores saved settings, builds the army grids and panels, then
 * wires every button and toggle to a handler in AddListeners as its last step. Opening and closing
 * a screen runs a named coroutine that marks the GUI state as Between, waits 0.4 seconds, swaps
 * canvases and sets the new state; the back key reads that state through Android_BackButton. Store
 * callbacks flow back in through the Unlock and SetInAppPrice methods, which update the shared
 * Players_SetUp entries, save lock flags to PlayerPrefs and refresh labels. In multiplayer,
 * isPlayerReady and isEnemyReady gate the match start, which fires only once both are set, and
 * closing the army screen clears them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public partial class Ui_Manager : MonoBehaviour {

	public enum EventResultTroop { None, AddTroop, RemoveTroop, FailAddTroop }

	// Screens
	public Main_Gui main_Gui;
	public Shop_Gui shop_Gui;
	public SetUpArmy_Gui setUpArmy_Gui;
	public Game_Gui game_Gui;
	public InApp_Gui inApp_Gui;
	public Settings_Gui settings_Gui;
	public LevelStats_Gui levelStats_Gui;
	public GameOver_Gui gameOver_Gui;
	public Pause_Gui pause_Gui;
	public Message_Gui message_Gui;
	public Animation_Gui animation_Gui;
	public Vip_Gui vip_Gui;
	public Loading_Gui loading_Gui;
	public RateInfo_Gui rateInfo_Gui;
	public ToastCustom_Gui toastCustom_Gui;
	public MultiplayerConnect_Gui multiplayerConnect_Gui;
	public CanvasScaler canvasScaler;

	// Managers
	public Level_Manager level_Manager;
	public Audio_Manager audio_Manager;
	public AudioBattleManager audioBattleManager;
	public GameController gc;
	public PlayerPrefs_Players playerPrefs_Players;
	public Shop_Manager shop_Manager;
	public InAppManager inAppManager;
	public PackagesManager packagesManager;
	public Admob_Manager admob_Manager;
	public UnityAds_Manager unityAds_Manager;
	public FeaturesManager featuresManager;
	public ConnectionScreen connectionScreen;
	public MultiplayerController multiplayerController;

	// the open and close time of the army grids
	public float time = 0.25f;

	// Interstitials: after roundsAds rounds or timeBetweenInterstitial seconds, delay after the game over
	public WaitForSeconds delay = new WaitForSeconds(1f);
	public int roundsCounter;
	public int roundsAds = 3;
	public float lastTimeInterstitial;
	public float timeBetweenInterstitial = 180f;

	public bool isVIPEnabled;
	public bool isPlayerReady;
	public bool isEnemyReady;
	public bool multiplayerStarted;
	public string playerName;
	public string enemyName;

	public Custom_CameraType currentCamera;
	public Custom_CameraType lastCamera;

	// daily multiplayer reward
	DateTime referenceTime;
	DateTime currentDate;
	TimeSpan difference;

	List<Image> ResultImages = new List<Image>();
	List<RectTransform> PlayerChildRects = new List<RectTransform>();
	List<RectTransform> EnemyChildRects = new List<RectTransform>();
	// the kind of change of the stroke under way; a slot's release sets it back to None
	public EventResultTroop previousResult;
	// the value of each army of a custom battle
	int blueArmyGoldCustom;
	int redArmyGoldCustom;

	/// <summary>
	/// Order matters here: InitToggles sets the toggles' isOn before AddListeners runs last, so no
	/// onValueChanged handler fires yet, which is why HandleSound and HandleMusic are called by
	/// hand right after to apply the saved settings. The player's four quadrant grids are built
	/// before the enemy's, each after its select-quad buttons.
	/// </summary>
	void Start()
	{
		Loading ();
		InitToggles ();
		HandleSound (settings_Gui.sound_Toggle.isOn);
		HandleMusic (settings_Gui.music_Toggle.isOn);
		InitValues ();
		InitSelectQuadButtons ();
		InitButtonsArmy (setUpArmy_Gui.BackTopButtonsRect.gameObject, QuadID.BackTop);
		InitButtonsArmy (setUpArmy_Gui.BackBottomButtonsRect.gameObject, QuadID.BackBottom);
		InitButtonsArmy (setUpArmy_Gui.FrontTopButtonsRect.gameObject, QuadID.FrontTop);
		InitButtonsArmy (setUpArmy_Gui.FrontBottomButtonsRect.gameObject, QuadID.FrontBottom);
		InitEnemySelectQuadButtons ();
		InitEnemyButtonsArmy (setUpArmy_Gui.EnemyBackTopButtonsRect.gameObject, QuadID.BackTop);
		InitEnemyButtonsArmy (setUpArmy_Gui.EnemyBackBottomButtonsRect.gameObject, QuadID.BackBottom);
		InitEnemyButtonsArmy (setUpArmy_Gui.EnemyFrontTopButtonsRect.gameObject, QuadID.FrontTop);
		InitEnemyButtonsArmy (setUpArmy_Gui.EnemyFrontBottomButtonsRect.gameObject, QuadID.FrontBottom);
		LevelStats_Initialize ();
		InitUserName ();
		SetDateTimeVariables ();
		// The reward panels get true when difference spans under 24 hours; for example 23.5 hours
		// passes true and exactly 24 passes false.
		SetRewardPanels (difference.TotalHours < 24);
		SetStarImages ();
		SetDailyRewardPanels ();
		InitCameras ();
		SetStateRestoreBtn ();
		SetConsumablesTexts ();
		ResetAdButtons ();
		level_Manager.SetTargetLevel ();
		SetWhichGuiIsOpen (WhichGuiIsOpen.CanQuit);
		AddListeners ();
	}

	/// <summary>
	/// Escape is also the Android back key, so each frame checks for it and leaves the reaction to
	/// Android_BackButton.
	/// </summary>
	void Update()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			Android_BackButton ();
	}

	/// <summary>
	/// Each listener is added once, at the end of Start; calling this again would add a second copy
	/// of every handler, so a click would run its action twice.
	/// </summary>
	void AddListeners()
	{
		// Both play buttons set gameMode before OpenSetUpArmy, because SetUpArmyPanel reads it
		// after the 0.4 second delay to choose which UI group to show.
		main_Gui.levels_Btn.onClick.AddListener (() => { level_Manager.gameMode = GameMode.StoryMode; OpenSetUpArmy (); });
		main_Gui.custom_Btn.onClick.AddListener (() => { level_Manager.gameMode = GameMode.Custom; OpenSetUpArmy (); });
		main_Gui.multiplayer_Btn.onClick.AddListener (CheckCanPlayMultiplayer);
		main_Gui.shop_Btn.onClick.AddListener (OpenShop);
		main_Gui.settings_Btn.onClick.AddListener (OpenSettings);
		main_Gui.inApp_Btn.onClick.AddListener (OpenInAppGui);
		main_Gui.vip_Btn.onClick.AddListener (OpenVip);
		main_Gui.achievements_Btn.onClick.AddListener (ShowAchievements);
		main_Gui.leaderboards_Btn.onClick.AddListener (ShowLeaderboards);
		main_Gui.rate_Btn.onClick.AddListener (Rate);
		main_Gui.restorePurchases_Btn.onClick.AddListener (RestorePurchases);

		setUpArmy_Gui.back_Btn.onClick.AddListener (CloseSetUpArmy);
		// The lock panel check follows each start and level change so the locked overlay always
		// matches the level now selected.
		setUpArmy_Gui.startGame_Btn.onClick.AddListener (() => { CheckCanStartGame (); CheckCanOpenLockPanel (); });
		setUpArmy_Gui.resetArmy_Btn.onClick.AddListener (ResetArmies);
		setUpArmy_Gui.nextLevel_Btn.onClick.AddListener (() => { NextLevel (); CheckCanOpenLockPanel (); });
		setUpArmy_Gui.previousLevel_Btn.onClick.AddListener (() => { PreviousLevel (); CheckCanOpenLockPanel (); });
		setUpArmy_Gui.lockedPlay_Btn.onClick.AddListener (() => { PlayFirstIncompleteLevel (); CheckCanOpenLockPanel (); });
		setUpArmy_Gui.closeToggles_Btn.onClick.AddListener (BeginPlayerCloseToggles);
		setUpArmy_Gui.closeEnemyToggles_Btn.onClick.AddListener (BeginEnemyCloseToggles);
		setUpArmy_Gui.MyArmy_Toggle.onValueChanged.AddListener (MyArmy);
		setUpArmy_Gui.MyArmyMulti_Toggle.onValueChanged.AddListener (MyArmy);
		setUpArmy_Gui.EnemyArmy_Toggle.onValueChanged.AddListener (EnemyArmy);
		setUpArmy_Gui.EnemyArmyMulti_Toggle.onValueChanged.AddListener (EnemyArmy);
		setUpArmy_Gui.ClassicArmy_Toggle.onValueChanged.AddListener (ClassicArmy);
		setUpArmy_Gui.LegendaryArmy_Toggle.onValueChanged.AddListener (LegendaryArmy);
		// The ad buttons only record which one was pressed in Last_AdButton; AdLogic reads it to
		// decide what to grant.
		setUpArmy_Gui.bonusGold_Btn.onClick.AddListener (() => { Last_AdButton = LastPressed_AdButton.BonusGold; AdLogic (); });
		setUpArmy_Gui.bonusArmy_Btn.onClick.AddListener (() => { Last_AdButton = LastPressed_AdButton.BonusArmy; AdLogic (); });
		setUpArmy_Gui.changeLevelDesign_Btn.onClick.AddListener (level_Manager.ChangeLevelDesign);

		game_Gui.cameraSwitch_Btn.onClick.AddListener (NextCamera);
		game_Gui.pause_Btn.onClick.AddListener (Pause);
		pause_Gui.resume_Btn.onClick.AddListener (Resume);
		pause_Gui.mainMenu_Btn.onClick.AddListener (MainMenu);
		gameOver_Gui.restart_Btn.onClick.AddListener (Restart);
		gameOver_Gui.mainMenu_Btn.onClick.AddListener (MainMenu);
		gameOver_Gui.consumables_Btn.onClick.AddListener (() => { Last_AdButton = LastPressed_AdButton.EarnConsumableGameOver; AdLogic (); });

		shop_Gui.back_Btn.onClick.AddListener (CloseShop);
		shop_Gui.facebookReward_Btn.onClick.AddListener (() => { LinkFacebook (); LinkFacebookReward (); });
		shop_Gui.twitterReward_Btn.onClick.AddListener (() => { LinkTwitter (); LinkTwitterReward (); });
		shop_Gui.guardInApp_Btn.onClick.AddListener (PurchaseGuard);
		shop_Gui.fireDragonInApp_Btn.onClick.AddListener (PurchaseFireDragon);
		shop_Gui.mageInApp_Btn.onClick.AddListener (PurchaseMage);
		shop_Gui.riderInApp_Btn.onClick.AddListener (PurchaseRider);
		shop_Gui.iceDragonInApp_Btn.onClick.AddListener (PurchaseIceDragon);

		inApp_Gui.back_Btn.onClick.AddListener (CloseInAppGui);
		inApp_Gui.gempack_2500.onClick.AddListener (PurchaseGempack_2500);
		inApp_Gui.gempack_7000.onClick.AddListener (PurchaseGempack_7000);
		inApp_Gui.gempack_15000.onClick.AddListener (PurchaseGempack_15000);
		inApp_Gui.noAds_Btn.onClick.AddListener (PurchaseNoAds);
		inApp_Gui.unlock_Guard.onClick.AddListener (PurchaseGuard);
		inApp_Gui.unlock_FireDragon.onClick.AddListener (PurchaseFireDragon);
		inApp_Gui.unlock_Mage.onClick.AddListener (PurchaseMage);
		inApp_Gui.unlock_Rider.onClick.AddListener (PurchaseRider);
		inApp_Gui.unlock_IceDragon.onClick.AddListener (PurchaseIceDragon);
		inApp_Gui.unlockCombo_GuardFireDragon.onClick.AddListener (Purchase_Combo_Guard_FireDragon);
		inApp_Gui.unlockCombo_MageIceDragon.onClick.AddListener (Purchase_Combo_Mage_IceDragon);
		inApp_Gui.unlockCombo_GuardFireDragonMageIceDragon.onClick.AddListener (Purchase_Combo_Guard_FireDragon_Mage_IceDragon);
		inApp_Gui.unlockCombo_GuardFireDragonMageIceDragonRider.onClick.AddListener (Purchase_Combo_Guard_FireDragon_Mage_IceDragon_Rider);

		settings_Gui.back_Btn.onClick.AddListener (CloseSettings);
		settings_Gui.sound_Toggle.onValueChanged.AddListener (HandleSound);
		settings_Gui.music_Toggle.onValueChanged.AddListener (HandleMusic);
		settings_Gui.settings_Btn.onClick.AddListener (SettingPanel);
		settings_Gui.tutorial_Btn.onClick.AddListener (TutorialPanel);
		settings_Gui.levelStats_Btn.onClick.AddListener (LevelstatsPanel);
		settings_Gui.privacyPolicy_Btn.onClick.AddListener (OpenPrivacyPolicy);
		settings_Gui.termsOfUse_Btn.onClick.AddListener (OpenTermsOfUse);
		settings_Gui.facebook_Btn.onClick.AddListener (LinkFacebook);
		settings_Gui.twitter_Btn.onClick.AddListener (LinkTwitter);

		vip_Gui.close_Btn.onClick.AddListener (CloseVip);
		vip_Gui.subscribe_Btn.onClick.AddListener (inAppManager.PurchaseSubscription);
		message_Gui.ok_Btn.onClick.AddListener (CloseMessage);
		rateInfo_Gui.close_Btn.onClick.AddListener (CloseRateInfoPanel);

		multiplayerConnect_Gui.back_Btn.onClick.AddListener (CloseMultiplayerConnect);
		multiplayerConnect_Gui.ready_Btn.onClick.AddListener (() => { SetUserName (); ReadyPressed (); });
		multiplayerConnect_Gui.cancel_Btn.onClick.AddListener (CancelPressed);
		multiplayerConnect_Gui.dailyReward_Btn.onClick.AddListener (GetDailyReward);
	}

	/// <summary>
	/// Loads the saved gem count once and writes the same string to the main, shop and multiplayer
	/// labels, so all three stay in step after any change.
	/// </summary>
	public void SetConsumablesTexts()
	{
		string gems = "" + PlayerPrefs_Saves.LoadConsumables ();
		main_Gui.consumables_Txt.text = gems;
		shop_Gui.consumables_Txt.text = gems;
		multiplayerConnect_Gui.consumables_Txt.text = gems;
	}

	void SetMultiplayWinsText()
	{
		multiplayerConnect_Gui.multiplayerWins_Txt.text = "" + PlayerPrefs_Saves.LoadMultiplayerWins ();
	}

	/////////////////////////// CAMERAS + JOYSTICKS ///////////////////////////
	void ResetJoysticks()
	{
		game_Gui.cameraBest_JoystickMove.Reset ();
		game_Gui.cameraBest_JoystickRotate.Reset ();
		game_Gui.cameraFreelook_Joystick.Reset ();
		game_Gui.cameraInputs_Joystick.Reset ();
		game_Gui.cameraTopDown_Joystick.Reset ();
	}

	/// <summary>
	/// Called once from Start; ResetCameras is the per-session counterpart used when the army
	/// screen opens.
	/// </summary>
	void InitCameras()
	{
		game_Gui.cameraBest.InitValues ();
		game_Gui.cameraFreelook.InitValues ();
		game_Gui.cameraInputs.InitValues ();
		game_Gui.cameraTopDown.InitValues ();
	}

	void ResetCameras()
	{
		game_Gui.cameraBest.Reset ();
		game_Gui.cameraFreelook.Reset ();
		game_Gui.cameraInputs.Reset ();
		game_Gui.cameraTopDown.Reset ();
	}
    /////////////////////////// CAMERAS + JOYSTICKS ///////////////////////////

    public void RestorePurchases()
    {
        // Restoring is only passed to the store manager on iOS; on any other store the button does
        // nothing.
        if (packagesManager.whichStore == App_Stores.IOS)
        {
            inAppManager.RestorePurchases();
        }
    }

    /// <summary>
    /// The restore button is shown only for the iOS store, matching the check in RestorePurchases.
    /// </summary>
    public void SetStateRestoreBtn()
    {
        if (packagesManager.whichStore == App_Stores.IOS)
        {
            main_Gui.restorePurchases_Btn.gameObject.SetActive(true);
        }
        else
        {
            main_Gui.restorePurchases_Btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Saves that ads may not be shown and flushes PlayerPrefs at once, then turns on both bonus
    /// options in the level manager.
    /// </summary>
    public void UnlockNoAds(bool playSound)
    {
        PlayerPrefs_Saves.SaveCanShowAds (false);
		PlayerPrefs.Save ();

		level_Manager.SetBonusGold (true);
		level_Manager.SetBonusArmy (true);

		if(playSound)
			audio_Manager.PlayerBuy ();
    }

	// Unlock Bosses
	public void UnlockAllPlayers(bool playSound)
	{
		for (int index = 0; index < playerPrefs_Players.Players_SetUp.Length; index++) {
			playerPrefs_Players.Players_SetUp [index].status = "unlocked";
			playerPrefs_Players.Players_SetUp [index].bossToggle.interactable = true;
			playerPrefs_Players.Players_SetUp [index].lock_Panel.SetActive (false);
		}

		PlayerPrefs_Saves.SaveLockedPlayers (false);
		PlayerPrefs.Save ();

		if(playSound)
			audio_Manager.PlayerBuy ();
	}

	/// <summary>
	/// Unlocks the first Players_SetUp entry whose columnName is "Guard" and hides its shop button;
	/// if none matches, only the buy panel closes and the flag is still saved. PlayerPrefs.Save
	/// flushes the flag right away, so the unlock outlives a crash or kill.
	/// </summary>
	public void UnlockGuard(bool playSound)
	{
		string playerName = "Guard";

		for (int index = 0; index < playerPrefs_Players.Players_SetUp.Length; index++) {
			if (playerPrefs_Players.Players_SetUp [index].columnName == playerName) {
				playerPrefs_Players.Players_SetUp [index].status = "unlocked";
				playerPrefs_Players.Players_SetUp [index].bossToggle.interactable = true;
				playerPrefs_Players.Players_SetUp [index].lock_Panel.SetActive (false);

				playerPrefs_Players.Players_SetUp [index].bossInAppShop.gameObject.SetActive (false);
				break;
			}
		}

		shop_Gui.buyPanel.SetActive (false);

		PlayerPrefs_Saves.SaveLockedGuard (false);
		PlayerPrefs.Save ();

		if(playSound)
			audio_Manager.PlayerBuy ();
	}

	/// <summary>
	/// Same steps as UnlockGuard for the entry named "FireDragon", with its own saved flag.
	/// </summary>
	public void UnlockFireDragon(bool playSound)
	{
		string playerName = "FireDragon";

		for (int index = 0; index < playerPrefs_Players.Players_SetUp.Length; index++) {
			if (playerPrefs_Players.Players_SetUp [index].columnName == playerName) {
				playerPrefs_Players.Players_SetUp [index].status = "unlocked";
				playerPrefs_Players.Players_SetUp [index].bossToggle.interactable = true;
				playerPrefs_Players.Players_SetUp [index].lock_Panel.SetActive (false);

				playerPrefs_Players.Players_SetUp [index].bossInAppShop.gameObject.SetActive (false);
				break;
			}
		}

		shop_Gui.buyPanel.SetActive (false);

		PlayerPrefs_Saves.SaveLockedFireDragon (false);
		PlayerPrefs.Save ();

		if(playSound)
		audio_Manager.PlayerBuy ();
	}

	/// <summary>
	/// Same steps as UnlockGuard for the entry named "Mage", with its own saved flag.
	/// </summary>
	public void UnlockMage(bool playSound)
	{
		string playerName = "Mage";

		for (int index = 0; index < playerPrefs_Players.Players_SetUp.Length; index++) {
			if (playerPrefs_Players.Players_SetUp [index].columnName == playerName) {
				playerPrefs_Players.Players_SetUp [index].status = "unlocked";
				playerPrefs_Players.Players_SetUp [index].bossToggle.interactable = true;
				playerPrefs_Players.Players_SetUp [index].lock_Panel.SetActive (false);

				playerPrefs_Players.Players_SetUp [index].bossInAppShop.gameObject.SetActive (false);
				break;
			}
		}

		shop_Gui.buyPanel.SetActive (false);

		PlayerPrefs_Saves.SaveLockedMage (false);
		PlayerPrefs.Save ();

		if(playSound)
		audio_Manager.PlayerBuy ();
	}

	/// <summary>
	/// Same steps as UnlockGuard for the entry named "Rider", with its own saved flag.
	/// </summary>
	public void UnlockRider(bool playSound)
	{
		string playerName = "Rider";

		for (int index = 0; index < playerPrefs_Players.Players_SetUp.Length; index++) {
			if (playerPrefs_Players.Players_SetUp [index].columnName == playerName) {
				playerPrefs_Players.Players_SetUp [index].status = "unlocked";
				playerPrefs_Players.Players_SetUp [index].bossToggle.interactable = true;
				playerPrefs_Players.Players_SetUp [index].lock_Panel.SetActive (false);

				playerPrefs_Players.Players_SetUp [index].bossInAppShop.gameObject.SetActive (false);
				break;
			}
		}

		shop_Gui.buyPanel.SetActive (false);

		PlayerPrefs_Saves.SaveLockedRider (false);
		PlayerPrefs.Save ();

		if(playSound)
		audio_Manager.PlayerBuy ();
	}

	/// <summary>
	/// Same steps as UnlockGuard for the entry named "IceDragon", with its own saved flag.
	/// </summary>
	public void UnlockIceDragon(bool playSound)
	{
		string playerName = "IceDragon";

		for (int index = 0; index < playerPrefs_Players.Players_SetUp.Length; index++) {
			if (playerPrefs_Players.Players_SetUp [index].columnName == playerName) {
				playerPrefs_Players.Players_SetUp [index].status = "unlocked";
				playerPrefs_Players.Players_SetUp [index].bossToggle.interactable = true;
				playerPrefs_Players.Players_SetUp [index].lock_Panel.SetActive (false);

				playerPrefs_Players.Players_SetUp [index].bossInAppShop.gameObject.SetActive (false);
				break;
			}
		}

		shop_Gui.buyPanel.SetActive (false);

		PlayerPrefs_Saves.SaveLockedIceDragon (false);
		PlayerPrefs.Save ();

		if(playSound)
		audio_Manager.PlayerBuy ();
	}

	/// <summary>
	/// Each single unlock is called with false, so a combo plays the buy sound at most once, here,
	/// rather than once per unit.
	/// </summary>
	public void Unlock_Guard_FireDragon(bool playSound)
	{
		UnlockGuard (false);
		UnlockFireDragon (false);

		if(playSound)
			audio_Manager.PlayerBuy ();
	}

	public void Unlock_Mage_IceDragon(bool playSound)
	{
		UnlockMage (false);
		UnlockIceDragon (false);

		if(playSound)
		audio_Manager.PlayerBuy ();
	}

	/// <summary>
	/// The four unlocks run one after another; each saves and flushes its own flag, so
	/// PlayerPrefs.Save runs four times.
	/// </summary>
	public void Unlock_Guard_FireDragon_Mage_IceDragon(bool playSound)
	{
		UnlockGuard (false);
		UnlockFireDragon (false);
		UnlockMage (false);
		UnlockIceDragon (false);

		if(playSound)
		audio_Manager.PlayerBuy ();
	}

	public void Unlock_Guard_FireDragon_Mage_IceDragon_Rider(bool playSound)
	{
		UnlockGuard (false);
		UnlockFireDragon (false);
		UnlockMage (false);
		UnlockRider (false);
		UnlockIceDragon (false);

		if(playSound)
		audio_Manager.PlayerBuy ();
	}

	// Unlock Flags
	public void UnlockGems(int amount, bool playSound)
	{
		PlayerPrefs_Saves.SaveConsumables (amount);
		PlayerPrefs.Save ();

		if(playSound)
			audio_Manager.PlayerBuy ();
	}

	// On Click Events
	public void PurchaseGempack_2500()
	{
		inAppManager.PurchaseGempack_2500 ();
	}

	public void PurchaseGempack_7000()
	{
		inAppManager.PurchaseGempack_7000 ();
	}

	public void PurchaseGempack_15000()
	{
		inAppManager.PurchaseGempack_15000 ();
	}

	public void PurchaseNoAds()
	{
		inAppManager.PurchaseNoAds ();
	}

	public void PurchaseGuard()
	{
		inAppManager.Purchase_Guard ();
	}

	public void PurchaseFireDragon()
	{
        inAppManager.Purchase_FireDragon ();
	}

	public void PurchaseMage()
	{
        inAppManager.Purchase_Mage ();
	}

	public void PurchaseRider()
	{
        inAppManager.Purchase_Rider ();
	}

	public void PurchaseIceDragon()
	{
        inAppManager.Purchase_IceDragon ();
	}

	/// <summary>
	/// Frees the Guard in the scene like UnlockGuard, but saves no lock flag, so the unlock stays
	/// only on the scene objects; EnableVIP reapplies it each time VIP turns on.
	/// </summary>
	public void UnlockGuardSubscription(bool playSound)
	{
		string playerName = "Guard";

		for (int index = 0; index < playerPrefs_Players.Players_SetUp.Length; index++) {
			if (playerPrefs_Players.Players_SetUp [index].columnName == playerName) {
				playerPrefs_Players.Players_SetUp [index].status = "unlocked";
				playerPrefs_Players.Players_SetUp [index].bossToggle.interactable = true;
				playerPrefs_Players.Players_SetUp [index].lock_Panel.SetActive (false);

				playerPrefs_Players.Players_SetUp [index].bossInAppShop.gameObject.SetActive (false);
				break;
			}
		}

		shop_Gui.buyPanel.SetActive (false);

		if(playSound)
			audio_Manager.PlayerBuy ();
	}

	/// <summary>
	/// The IceDragon counterpart of UnlockGuardSubscription, also without a saved flag.
	/// </summary>
	public void UnlockIceDragonSubscription(bool playSound)
	{
		string playerName = "IceDragon";

		for (int index = 0; index < playerPrefs_Players.Players_SetUp.Length; index++) {
			if (playerPrefs_Players.Players_SetUp [index].columnName == playerName) {
				playerPrefs_Players.Players_SetUp [index].status = "unlocked";
				playerPrefs_Players.Players_SetUp [index].bossToggle.interactable = true;
				playerPrefs_Players.Players_SetUp [index].lock_Panel.SetActive (false);

				playerPrefs_Players.Players_SetUp [index].bossInAppShop.gameObject.SetActive (false);
				break;
			}
		}

		shop_Gui.buyPanel.SetActive (false);

		if(playSound)
			audio_Manager.PlayerBuy ();
	}

	// Combo Packs On Click Events
	public void Purchase_Combo_Guard_FireDragon()
	{
        inAppManager.PurchaseCombo_Guard_FireDragon ();
	}

	public void Purchase_Combo_Mage_IceDragon()
	{
        inAppManager.PurchaseCombo_Mage_IceDragon ();
	}

	public void Purchase_Combo_Guard_FireDragon_Mage_IceDragon()
	{
        inAppManager.PurchaseCombo_Guard_FireDragon_Mage_IceDragon ();
	}

	public void Purchase_Combo_Guard_FireDragon_Mage_IceDragon_Rider()
	{
        inAppManager.PurchaseCombo_Guard_FireDragon_Mage_IceDragon_Rider ();
	}

	// InApps Those On Shop
	public void SetInAppPrice_Gempack_2500(string price)
	{
        inApp_Gui.gempack_2500.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_Gempack_7000(string price)
	{
        inApp_Gui.gempack_7000.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_Gempack_15000(string price)
	{
        inApp_Gui.gempack_15000.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_NoAds(string price)
	{
        inApp_Gui.noAds_Btn.GetComponentInChildren<Text> ().text = price;
	}

	/// <summary>
	/// The single-unit prices go to two buttons, one in the shop and one in the in-app screen, so
	/// both show the same figure.
	/// </summary>
	public void SetInAppPrice_Guard(string price)
	{
        shop_Gui.guardInApp_Btn.GetComponentInChildren<Text> ().text = price;
		inApp_Gui.unlock_Guard.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_FireDragon(string price)
	{
        shop_Gui.fireDragonInApp_Btn.GetComponentInChildren<Text> ().text = price;
		inApp_Gui.unlock_FireDragon.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_Mage(string price)
	{
        shop_Gui.mageInApp_Btn.GetComponentInChildren<Text> ().text = price;
		inApp_Gui.unlock_Mage.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_IceDragon(string price)
	{
        shop_Gui.iceDragonInApp_Btn.GetComponentInChildren<Text> ().text = price;
		inApp_Gui.unlock_IceDragon.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_Rider(string price)
	{
        shop_Gui.riderInApp_Btn.GetComponentInChildren<Text> ().text = price;
		inApp_Gui.unlock_Rider.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_Combo_GuardFireDragon(string price)
	{
        inApp_Gui.unlockCombo_GuardFireDragon.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_Combo_MageIceDragon(string price)
	{
        inApp_Gui.unlockCombo_MageIceDragon.GetComponentInChildren<Text> ().text = price;
	}

	public void SetInAppPrice_Combo_GuardFireDragonMageIceDragon(string price)
	{
        inApp_Gui.unlockCombo_GuardFireDragonMageIceDragon.GetComponentInChildren<Text> ().text = price;
	} 

	public void SetInAppPrice_Combo_GuardFireDragonMageIceDragonRider(string price)
	{
        inApp_Gui.unlockCombo_GuardFireDragonMageIceDragonRider.GetComponentInChildren<Text> ().text = price;
	} 

	/// <summary>
	/// The isVIPEnabled guard makes a repeat call do nothing until DisableVIP clears it, so gems
	/// are granted at most once per enable.
	/// </summary>
	public void EnableVIP()
	{
		if (isVIPEnabled)
			return;
		isVIPEnabled = true;

		// Get Date
		DateTime lastCollectDate = System.DateTime.Now.ToUniversalTime ();
		if (packagesManager.whichStore == App_Stores.IOS) {
			lastCollectDate = PlayerPrefs_Saves.LoadSubscriptionAppleExpirationDate ();
		}

		DateTime purchaseDate = PlayerPrefs_Saves.LoadSubscriptionPurchaseDate ();

		DateTime nowDate = System.DateTime.Now.ToUniversalTime ();

		// Get Days to calculate gems
		int nDaysToGems = ((DateTime.Compare(lastCollectDate,nowDate) > 0? nowDate : lastCollectDate) - purchaseDate).Days + 1;

		// Substract old value
		nDaysToGems -= PlayerPrefs_Saves.LoadSubscriptionCollectedDays ();

		// Get gems to unlock
		int gems = nDaysToGems * 200;

		// Save new value
		PlayerPrefs_Saves.SaveSubscriptionCollectedDays (PlayerPrefs_Saves.LoadSubscriptionCollectedDays() + nDaysToGems);
		PlayerPrefs.Save ();

		// Unlock Flags
		UnlockGems (gems, false);
		UnlockGuardSubscription (false);
		UnlockIceDragonSubscription (false);

		// Close VIP
		CloseVip();
	}

	/// <summary>
	/// Only clears the flag; gems and units granted by EnableVIP stay.
	/// </summary>
	public void DisableVIP()
	{
		if (!isVIPEnabled)
			return;
		isVIPEnabled = false;
	}

	// Cross Promotion and Linking
	public void LinkFacebookReward()
	{
		shop_Gui.facebookReward_Btn.gameObject.SetActive (false);

		// Save consumables
		PlayerPrefs_Saves.SaveConsumables (shop_Gui.rewardSocialMedia);

		// Reward Isn't Active Anymore
		PlayerPrefs_Saves.SaveFacebookReward (false);

		PlayerPrefs.Save ();

		// Show Message
		Invoke("SetConsumablesTexts", 0.5f);

		// The interstitial call goes through a native Java class and only runs on Android.
		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaClass ads = new AndroidJavaClass("com.crazy.craft.Ads"))
				ads.CallStatic ("showInterstitial", "intervalloading");
	}

	public void LinkFacebook()
	{
        Application.OpenURL ("https://www.facebook.com/examplegamestudio/");
	}

	/// <summary>
	/// The Twitter counterpart of LinkFacebookReward, with its own saved flag.
	/// </summary>
	public void LinkTwitterReward()
	{
		shop_Gui.twitterReward_Btn.gameObject.SetActive (false);

		// Save consumables
		PlayerPrefs_Saves.SaveConsumables (shop_Gui.rewardSocialMedia);

		// Reward Isn't Active Anymore
		PlayerPrefs_Saves.SaveTwitterReward (false);

		PlayerPrefs.Save ();

		// Show Message
		Invoke("SetConsumablesTexts", 0.5f);

		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaClass ads = new AndroidJavaClass("com.crazy.craft.Ads"))
				ads.CallStatic ("showInterstitial", "intervalloading");
	}

	public void LinkTwitter()
	{
        Application.OpenURL ("https://twitter.com/examplegamestudio/");
	}

	// Others
	void ShowAchievements()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) {
			featuresManager.alManager.ShowAchievements ();
		} else {
			MessagePopUp ();
		}
	}

	void ShowLeaderboards()
	{
		if (packagesManager.whichStore == App_Stores.Google || packagesManager.whichStore == App_Stores.IOS) {
			featuresManager.alManager.ShowLeaderboards ();
		} else {
			MessagePopUp ();
		}
	}

	/// <summary>
	/// Opens the store page built from the app's own identifier.
	/// </summary>
	public void Rate()
	{
        Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	public void OpenRatePopUp(int Level)
	{
	}
    
	/// <summary>
	/// Reuses the rate info panel as a generic title-and-message popup.
	/// </summary>
	public void MessagePopUp()
	{
		string title = "Not Available !";
		string message = "Coming Soon !";

		OpenRateInfoPanel (title, message);
	}

	// Multiplayer
	public void OpenConnectScreen()
	{
		multiplayerConnect_Gui.loadingPanel.SetActive (true);
	}

	public void CloseConnectScreen()
	{
		multiplayerConnect_Gui.loadingPanel.SetActive (false);
	}

	/// <summary>
	/// Shows a fixed two-line popup through the same rate info panel.
	/// </summary>
	public void UpdateRequiredPopUp()
	{
		string title = "连接失败!";
		string message = "功能开发中，敬请期待！";

		OpenRateInfoPanel (title, message);
	}

	public void ServerDownPopUp()
	{
		string title = "Server is down";
		string message = "The server is down for maintenance.\nPlease try again later.";

		OpenRateInfoPanel (title, message);
	}

	public void UnknownErrorPopUp()
	{
		string title = "Unknown error";
		string message = "Please check your internet connection or try again later.";

		OpenRateInfoPanel (title, message);
	}

	public void OpenPrivacyPolicy()
	{
        Application.OpenURL ("https://gamestudio.example/index.php/privacy-policy");
	}

	public void OpenTermsOfUse()
	{
        Application.OpenURL ("https://gamestudio.example/terms-of-use");
	}

	/// <summary>
	/// The ring fills as the countdown falls from 80: time 80 gives (80 - 80) / 80 = 0, time 20
	/// gives 60 / 80 = 0.75 and time 0 gives 1.
	/// </summary>
	public void MultiplayerSetTime(int time)
	{
		setUpArmy_Gui.timer_Txt.text = "" + time;
		setUpArmy_Gui.timer_Img.fillAmount = (1f * 80 - time) / (1f * 80);
		// When the countdown hits zero, both sides are forced ready, so the match starts even if a
		// player never pressed ready; a message still open gives way to the battle.
		if (time == 0) {
			message_Gui.SetCanvas (false);
			MultiplayerPlayerReady ();
			MultiplayerEnemyReady ();
		}
	}

	/// <summary>
	/// Clears the opponent's army buttons and gold, so the enemy side starts over from empty.
	/// </summary>
	public void MultiplayerEnemyClearArmy()
	{
		level_Manager.ResetEnemyButtons ();
		level_Manager.ResetEnemyGoldMultiplayer ();
	}

	/// <summary>
	/// Marks the opponent ready once; a repeat call returns early, so the start coroutine can't be
	/// launched twice from this side.
	/// </summary>
	public void MultiplayerEnemyReady()
	{
		if (isEnemyReady)
			return;
		isEnemyReady = true;
		setUpArmy_Gui.EnemyReadyMulti.SetActive (true);

		setUpArmy_Gui.enemyNameBG.sprite = setUpArmy_Gui.readyBG;

		// Whichever side turns ready second starts the match; the first only waits.
		if (isPlayerReady) {
			StartCoroutine ("MultiplayerStartGame");
		}
	}

	/// <summary>
	/// Locks the player's army before setting the flag and sending Ready, so the army the opponent
	/// is told about can no longer change.
	/// </summary>
	public void MultiplayerPlayerReady()
	{
		if (isPlayerReady)
			return;

		ReadyMultiplayer ();

		isPlayerReady = true;
		setUpArmy_Gui.PlayerReadyMulti.SetActive (true);
		multiplayerController.Send_Ready ();

		setUpArmy_Gui.playerNameBG.sprite = setUpArmy_Gui.readyBG;
		if (isEnemyReady) {
			StartCoroutine ("MultiplayerStartGame");
		}
	}

	/// <summary>
	/// Started by name so CloseSetUpArmy can cancel it with StopCoroutine during its one-second
	/// wait.
	/// </summary>
	public IEnumerator MultiplayerStartGame()
	{
		yield return new WaitForSeconds (1f);
		FreeRoam ();
	}

	/// <summary>
	/// multiplayerStarted is set before StartGame so code reached from StartGame sees a multiplayer
	/// match already running.
	/// </summary>
	void FreeRoam()
	{
		multiplayerStarted = true;
		StartGame ();
	}

	/// <summary>
	/// Hides the army picker, disables the buttons group, start and reset, and snaps the toggles
	/// shut without animation.
	/// </summary>
	void ReadyMultiplayer()
	{
		setUpArmy_Gui.ArmyButtonManager.gameObject.SetActive (false);
		setUpArmy_Gui.ButtonsGroup.interactable = false;

		setUpArmy_Gui.startGame_Btn.interactable = false;
		setUpArmy_Gui.resetArmy_Btn.interactable = false;

		ClosePlayerTogglesInstantly ();
	}

	/// <summary>
	/// Undoes ReadyMultiplayer and hides both ready badges; SetUpArmyPanel calls it each time the
	/// screen is set up.
	/// </summary>
	void ResetReadyMultiplayer()
	{
		setUpArmy_Gui.ArmyButtonManager.gameObject.SetActive (true);
		setUpArmy_Gui.ButtonsGroup.interactable = true;

		setUpArmy_Gui.startGame_Btn.interactable = true;
		setUpArmy_Gui.resetArmy_Btn.interactable = true;

		setUpArmy_Gui.PlayerReadyMulti.SetActive (false);
		setUpArmy_Gui.EnemyReadyMulti.SetActive (false);
	}

	// Set Up Army Animations
	void OpenSetUpArmy()
	{
		StopCoroutine ("OpenSetUpArmy_CR");
		StartCoroutine ("OpenSetUpArmy_CR");

		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaClass ads = new AndroidJavaClass("com.crazy.craft.Ads"))
				ads.CallStatic ("showInterstitial", "intervalArmy");
	}

	/// <summary>
	/// In multiplayer, a match start still waiting its one second is cancelled, so leaving the
	/// screen can't begin a battle.
	/// </summary>
	void CloseSetUpArmy()
	{
		if (level_Manager.gameMode == GameMode.Multiplayer) {
			StopCoroutine ("MultiplayerStartGame");
		}

		StopCoroutine ("CloseSetUpArmy_CR");
		StartCoroutine ("CloseSetUpArmy_CR");
	}

	/// <summary>
	/// Between during the 0.4 second wait marks the GUI as changing screens, and only after the
	/// swap is the army screen state set.
	/// </summary>
	IEnumerator OpenSetUpArmy_CR()
	{
		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		yield return new WaitForSeconds (0.4f);
		main_Gui.SetCanvas (false);
		SetUpArmyPanel ();
		OpenSetUpArmyPanel ();
		CheckCanOpenLockPanel ();
		SetWhichGuiIsOpen (WhichGuiIsOpen.SetUpArmy_Gui);
	}

	/// <summary>
	/// Clearing the level design to None happens before the main canvas returns, so no arena stays
	/// set on the menu.
	/// </summary>
	IEnumerator CloseSetUpArmy_CR()
	{
		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		yield return new WaitForSeconds (0.4f);
		CloseSetUpArmyPanel ();
		level_Manager.SetLevelDesign (LevelDesign.None);
		main_Gui.SetCanvas (true);
		SetWhichGuiIsOpen (WhichGuiIsOpen.CanQuit);
	}

	// Set Up Army Panel
	void SetUpArmyPanel()
	{
		if (level_Manager.gameMode == GameMode.StoryMode) {
			setUpArmy_Gui.PlayLevels_UIs.SetActive (true);
			setUpArmy_Gui.PlayCustom_UIs.SetActive (false);
			setUpArmy_Gui.PlayMultiplayer_UIs.SetActive (false);

			setUpArmy_Gui.back_Btn.interactable = true;
			setUpArmy_Gui.changeLevelDesign_Btn.interactable = false;

			level_Manager.SetTargetLevel ();
			level_Manager.GetAvailableValues ();
			level_Manager.SetLevelDesign (level_Manager.LevelsValues [level_Manager.levelIndex].design);

			SetLevelButtons ();
		} else if (level_Manager.gameMode == GameMode.Custom) {
			setUpArmy_Gui.PlayLevels_UIs.SetActive (false);
			setUpArmy_Gui.PlayCustom_UIs.SetActive (true);
			setUpArmy_Gui.PlayMultiplayer_UIs.SetActive (false);

			setUpArmy_Gui.back_Btn.interactable = true;
			setUpArmy_Gui.changeLevelDesign_Btn.interactable = true;

			setUpArmy_Gui.EnemyArmyButtonManager.gameObject.SetActive (true);
			setUpArmy_Gui.EnemyButtonsGroup.interactable = true;

			level_Manager.SetLevelDesign (level_Manager.customDesign);

			ResetBlueArmyGoldCustom ();
			ResetRedArmyGoldCustom ();
		} else if (level_Manager.gameMode == GameMode.Multiplayer) {
			setUpArmy_Gui.PlayLevels_UIs.SetActive (false);
			setUpArmy_Gui.PlayCustom_UIs.SetActive (false);
			setUpArmy_Gui.PlayMultiplayer_UIs.SetActive (true);

			setUpArmy_Gui.back_Btn.interactable = false;
			setUpArmy_Gui.changeLevelDesign_Btn.interactable = true;

			setUpArmy_Gui.EnemyArmyButtonManager.gameObject.SetActive (false);
			setUpArmy_Gui.EnemyButtonsGroup.interactable = false;

			level_Manager.SetLevelDesign (level_Manager.multiplayerDesign);

			multiplayerConnect_Gui.SetCanvas (false);
		}

		// These resets run for every mode, so leftover custom or ready state from the last session
		// never carries over.
		ResetCustomMode ();
		ResetReadyMultiplayer ();
		SetAvailableTexts ();
	}

	/// <summary>
	/// With the threshold at zero, any count of zero or more passes, so the connect screen opens
	/// and the multiplayer gold resets.
	/// </summary>
	void CheckCanPlayMultiplayer()
	{
		int currentCompletedLevels = level_Manager.CountCompletedLevels ();
		int totalLevelsNeed = 0;
		if (currentCompletedLevels >= totalLevelsNeed) {
			level_Manager.gameMode = GameMode.Multiplayer;
			OpenMultiplayerConnect ();
			level_Manager.ResetGoldMultiplayer ();
		}
	}

	///////////////////////////// SETTINGS PANEL /////////////////////////////
	void InitToggles()
	{
		if (PlayerPrefs_Settings.LoadSoundSetUp ()) {
			settings_Gui.sound_Toggle.isOn = true;
			settings_Gui.sound_Toggle.GetComponent<Image> ().sprite = settings_Gui.soundIsOn;
		} else {
			settings_Gui.sound_Toggle.isOn = false;
			settings_Gui.sound_Toggle.GetComponent<Image> ().sprite = settings_Gui.soundIsOff;
		}

		//	music
		if (PlayerPrefs_Settings.LoadMusicSetUp ()) {
			settings_Gui.music_Toggle.isOn = true;
			settings_Gui.music_Toggle.GetComponent<Image> ().sprite = settings_Gui.musicIsOn;
		} else {
			settings_Gui.music_Toggle.isOn = false;
			settings_Gui.music_Toggle.GetComponent<Image> ().sprite = settings_Gui.musicIsOff;
		}
	}

	/// <summary>
	/// Turning music off sets its volume to 0 instead of stopping it, and turning it on restores
	/// audio_Manager.backgroundMusicVolume; the choice is saved either way.
	/// </summary>
	void HandleMusic(bool status)
	{
		if (status) {
			audio_Manager.SetBackGroundMusicVolume (audio_Manager.backgroundMusicVolume);
			settings_Gui.music_Toggle.GetComponent<Image> ().sprite = settings_Gui.musicIsOn;
			PlayerPrefs_Settings.SaveMusicSetUp (true);
		} else {
			audio_Manager.SetBackGroundMusicVolume (0);
			settings_Gui.music_Toggle.GetComponent<Image> ().sprite = settings_Gui.musicIsOff;
			PlayerPrefs_Settings.SaveMusicSetUp (false);
		}
	}

	/// <summary>
	/// Sound uses the audio listener volume, 1 or 0, so it mutes every sound at once, separately
	/// from the music setting.
	/// </summary>
	void HandleSound(bool status)
	{
		if (status) {
			audio_Manager.SetAudioListenerVolume (1);
			settings_Gui.sound_Toggle.GetComponent<Image> ().sprite = settings_Gui.soundIsOn;
			PlayerPrefs_Settings.SaveSoundSetUp (true);
		} else {
			audio_Manager.SetAudioListenerVolume (0f);
			settings_Gui.sound_Toggle.GetComponent<Image> ().sprite = settings_Gui.soundIsOff;
			PlayerPrefs_Settings.SaveSoundSetUp (false);
		}
	}

	/// <summary>
	/// On iOS the cross-promotion button is always hidden, whatever state is passed in.
	/// </summary>
	public void SetCrossPromotionState(bool state)
	{
		if (packagesManager.whichStore == App_Stores.IOS) {
			state = false;
		}

		main_Gui.crossPromotion_Btn.gameObject.SetActive (state);
	}

	// Settings Animations
	void OpenSettings()
	{
		SetLevelsStats ();

		StopCoroutine ("OpenSettings_CR");
		StartCoroutine ("OpenSettings_CR");

		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaClass ads = new AndroidJavaClass("com.crazy.craft.Ads"))
				ads.CallStatic ("showInterstitial", "intervalsetting");
	}

	/// <summary>
	/// The settings screen always opens on its settings tab, because ResetSettingsPanels runs
	/// before the canvas is shown.
	/// </summary>
	IEnumerator OpenSettings_CR()
	{
		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		yield return new WaitForSeconds (0.4f);
		ResetSettingsPanels ();
		main_Gui.SetCanvas (false);
		settings_Gui.SetCanvas (true);
		SetWhichGuiIsOpen (WhichGuiIsOpen.Settings_Gui);
	}

	void CloseSettings()
	{
		StopCoroutine ("CloseSettings_CR");
		StartCoroutine ("CloseSettings_CR");
	}

	IEnumerator CloseSettings_CR()
	{
		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		yield return new WaitForSeconds (0.4f);
		settings_Gui.SetCanvas (false);
		main_Gui.SetCanvas (true);
		SetWhichGuiIsOpen (WhichGuiIsOpen.CanQuit);
	}

	// Panels
	void ResetSettingsPanels()
	{
		settings_Gui.SetSettingsContent (true);
		settings_Gui.SetTutorialContent (false);
		settings_Gui.SetLevelStatsContent (false);
	}

	void SettingPanel()
	{
		settings_Gui.SetSettingsContent (true);
		settings_Gui.SetTutorialContent (false);
		settings_Gui.SetLevelStatsContent (false);
	}

	void TutorialPanel()
	{
		settings_Gui.SetSettingsContent (false);
		settings_Gui.SetTutorialContent (true);
		settings_Gui.SetLevelStatsContent (false);
	}

	void LevelstatsPanel()
	{
		settings_Gui.SetSettingsContent (false);
		settings_Gui.SetTutorialContent (false);
		settings_Gui.SetLevelStatsContent (true);
	}

	///////////////////////////// INAPP GUI /////////////////////////////
	// Inapp Animations
	void OpenInAppGui()
	{
		StopCoroutine ("OpenInAppGui_CR");
		StartCoroutine ("OpenInAppGui_CR");
	}

	void CloseInAppGui()
	{
		StopCoroutine ("CloseInAppGui_CR");
		StartCoroutine ("CloseInAppGui_CR");
	}

	IEnumerator OpenInAppGui_CR()
	{
		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		yield return new WaitForSeconds (0.4f);
		main_Gui.SetCanvas (false);
		inApp_Gui.SetCanvas (true);
		SetWhichGuiIsOpen (WhichGuiIsOpen.InApp_Gui);
	}

	IEnumerator CloseInAppGui_CR()
	{
		SetWhichGuiIsOpen (WhichGuiIsOpen.Between);
		yield return new WaitForSeconds (0.4f);
		inApp_Gui.SetCanvas (false);
		main_Gui.SetCanvas (true);
		SetWhichGuiIsOpen (WhichGuiIsOpen.CanQuit);
	}

	///////////////////////////// SETUP ARMY /////////////////////////////
	void InitValues()
	{
		setUpArmy_Gui.SizeButtons = setUpArmy_Gui.ButtonsRect.rect.size;
		setUpArmy_Gui.SelectQuadButtons.SetActive (true);
	}

	/// <summary>
	/// Ads are cached and rewarded video checked each time the army screen opens; the view then
	/// moves to the Best camera, and every camera is reset.
	/// </summary>
	void OpenSetUpArmyPanel()
	{
		CacheAds ();
		IsRewardedVideo_Available ();
		setUpArmy_Gui.SetCanvas (true);
		ChangeCamera (Custom_CameraType.Best);
		ResetCameras ();
	}

	/// <summary>
	/// Leaving multiplayer restores both name backgrounds, clears the ready and started flags,
	/// disconnects and closes any open message, so the next connection starts clean.
	/// </summary>
	void CloseSetUpArmyPanel()
	{
		setUpArmy_Gui.SetCanvas (false);

		if (level_Manager.gameMode == GameMode.Multiplayer) {
			setUpArmy_Gui.playerNameBG.sprite = setUpArmy_Gui.normalBlueBG;
			setUpArmy_Gui.enemyNameBG.sprite = setUpArmy_Gui.normalRedBG;

			isPlayerReady = false;
			isEnemyReady = false;
			multiplayerStarted = false;

			connectionScreen.Disconnect ();
			CloseMessage ();
		}
	}
}
