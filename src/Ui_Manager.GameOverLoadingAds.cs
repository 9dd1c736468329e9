/*
 * Builds the level-progress grid and drives the end-of-battle flow for story, custom and
 * multiplayer modes: saving progress, choosing result art, granting consumables and fading between
 * canvases. It also runs the start-up loading pass, the Android back-button routing and the
 * rewarded and interstitial ad gating. The whichGuiIsOpen state is set by the open and close
 * methods here and read by Android_BackButton to decide what Back does. SetGameOver stores the
 * battle result in level_Manager, and Restart_GameMode later reads it to load either the next
 * level or the same one. Last_AdButton tells RewardedCompleted which reward a finished rewarded ad
 * pays out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class Ui_Manager : MonoBehaviour
{
    #region level_stats
    /// <summary>
    /// Sizes the scroll content and places one tile per level in a two-column grid. Each tile is
    /// cloned from the img1_Row1 template and added to ResultImages in level order, so
    /// SetLevelsStats can index the list by level.
    /// </summary>
    void LevelStats_Initialize()
    {
        // get percentage
        float _matchPer = canvasScaler.matchWidthOrHeight; // this should be the value of the panel
        // Scale factor for the level tiles, built from the canvas scaler's match value: the width
        // ratio weighs 1 - match and the height ratio match. Example: reference 1080x1920, screen
        // 540x960, match 0.5 gives 0.5^0.5 * 0.5^0.5 = 0.5, so tiles are drawn at half their set size.
        float uiMatch = Mathf.Pow(Screen.width / canvasScaler.referenceResolution.x, 1 - _matchPer) * Mathf.Pow(Screen.height / canvasScaler.referenceResolution.y, _matchPer);

        // Only the length of LevelsValues is used here. With no levels, no tiles are created and
        // the content keeps the viewport height.
        int levelAmount = level_Manager.LevelsValues.Length;
        Vector2 svSize = levelStats_Gui.scrollView.rect.size;
        // The per-tile x switch below only handles remainders 0 and 1, so the layout depends on
        // this being 2.
        int columns = 2;
        float scrollHeight = 2 * Mathf.Abs(levelStats_Gui.imgY); // 2 times to roll a littel bit down in the beggining

        // get the exact number of rows
        int tempLineNumber = levelAmount;
        // The result is the number of row gaps, which is rows minus one. For 5 levels, 5 / 2 = 2
        // and 5 % 2 = 1, giving 2 gaps for 3 rows. For 4 levels, 4 / 2 = 2, then the decrement
        // below gives 1 gap for 2 rows.
        tempLineNumber = tempLineNumber / columns;
        if (levelAmount % columns == 0)
        {
            tempLineNumber--;
        }

        // calculate the size
        for (int i = 0; i < tempLineNumber; i++)
        {
            scrollHeight += levelStats_Gui.imgDiffY;
        }

        // check least
        if (scrollHeight <= svSize.y)
        {
            // The content is never shorter than the viewport, so a short list fills the visible
            // area.
            scrollHeight = svSize.y;
        }

        // set new size of the Scroll Height View
        levelStats_Gui.scrollView.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, svSize.x);
        levelStats_Gui.scrollView.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, scrollHeight);

        // create and set each image - based on the row 
        int counter = 0;
        // The tile's x is picked from i % columns: even indices go to img1PosX and odd ones to
        // img2PosX.
        float tempX = 0; // 1 or 2
        float tempY = levelStats_Gui.imgY;
        for (int i = 0; i < levelAmount; i++)
        {
            // first image of column or second
            if (i % columns == 0)
            {
                tempX = levelStats_Gui.img1PosX;
            }
            else if (i % columns == 1)
            {
                tempX = levelStats_Gui.img2PosX;
            }

            // The counter counts tiles placed in the current row. When it reaches columns, y steps
            // down by imgDiffY. For i = 0, 1 the tiles sit at imgY; for i = 2, 3 they sit at imgY
            // - imgDiffY.
            if (counter == columns)
            {
                tempY -= levelStats_Gui.imgDiffY;
                counter = 0;
            }

            // The clone is reparented with worldPositionStays true, but its localPosition is set
            // explicitly further down, so the final place comes from tempX and tempY.
            GameObject tempImg = GameObject.Instantiate(levelStats_Gui.img1_Row1.gameObject);
            tempImg.transform.SetParent(levelStats_Gui.scrollView.transform, true);
            tempImg.SetActive(true);
            tempImg.name = "Image " + i;

            // set references
            Image tempImage = tempImg.transform.GetComponent<Image>();
            Text tempText = tempImg.transform.GetChild(0).GetComponent<Text>();
            // List position equals level index here, and SetLevelsStats relies on that order.
            ResultImages.Add(tempImage);
            tempText.text = "关卡 " + (i + 1);

            // set pos and size of the img
            RectTransform tempRect = tempImg.GetComponent<RectTransform>();
            tempRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, levelStats_Gui.img_Size.x * uiMatch);
            tempRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, levelStats_Gui.img_Size.y * uiMatch);
            tempRect.localPosition = new Vector3(tempX, tempY, 0);

            counter++;

        }

    }

    /// <summary>
    /// Marks tiles as done or not done from the saved completion count. It needs
    /// LevelStats_Initialize to have filled ResultImages with at least as many entries as there are
    /// levels.
    /// </summary>
    void SetLevelsStats()
    {
        int levelAmount = level_Manager.LevelsValues.Length;
        // change images 
        int tempCompleted = PlayerPrefs_Saves.LoadLevelsCompleted();
        for (int i = 0; i < levelAmount; i++)
        {
            // The saved value is a count of levels, not an index. With 3 saved, tiles 0, 1 and 2
            // get the completed sprite and the rest get the incompleted one.
            if (i < tempCompleted)   // completed
            {
                ResultImages[i].sprite = levelStats_Gui.completed;
            }
            else // incomplated
            {
                ResultImages[i].sprite = levelStats_Gui.incompleted;
            }
        }
    }
    #endregion

    #region GameOver

    /// <summary>
    /// Only story mode saves progress here; custom and multiplayer return early. On a story victory
    /// it stores levelIndex + 1. For example, winning level index 2 saves 3, which SetLevelsStats
    /// reads as levels 0 to 2 done.
    /// </summary>
    public void SaveGameOver(BattleResult tempResult)
    {
        if (level_Manager.gameMode == GameMode.Custom)
        {
            return; 
        }

        if (level_Manager.gameMode == GameMode.Multiplayer)
        {
            return;
        }

        // in Story Mode - SinglePlayer

        if (tempResult == BattleResult.Victory) // victory
        {
            // save levels
            PlayerPrefs_Saves.SaveLevelsCompleted(level_Manager.levelIndex + 1);  //如果通关index+=1
        }

    }

    /// <summary>
    /// Fills the game-over panel for the finished battle. It first clears the round's state: stops
    /// battle audio, turns off both bonuses, resets and recaches ad buttons, and counts the round
    /// toward an interstitial. Then it picks the button art, title and result image for the current
    /// mode.
    /// </summary>
    public void SetGameOver(BattleResult tempResult)
    {
		// Outside an Android player this native static call is skipped entirely.
		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaObject PluginInstance=new AndroidJavaClass("com.crazy.craft.Ads"))
				PluginInstance.CallStatic("showInterstitial","intervallevelclear");

        // this goes here because e add can close the game.
        audioBattleManager.StopAudio_Battle();
        // Bonuses bought with a rewarded ad last only one battle; ResetAdButtons below makes their
        // buttons usable again.
        level_Manager.SetBonusGold(false);
        level_Manager.SetBonusArmy(false);
        ResetAdButtons();
        CacheAds();
        Interstitial_AdLogic();
        IsRewardedVideo_Available();
        // Restart_GameMode reads this stored result to decide whether story mode moves on or
        // repeats the level.
        level_Manager.battleResult = tempResult;

        // variables
        int levelIndex = level_Manager.levelIndex;

        // In story mode the title is one-based (levelIndex + 1), while the analytics events below
        // send the zero-based levelIndex.
        if (level_Manager.gameMode == GameMode.StoryMode)
        { // Game mode YEAH!

            // buttons
            gameOver_Gui.restart_Btn.image.sprite = gameOver_Gui.continue_image;
            gameOver_Gui.share_Btn.gameObject.SetActive(false);

            // text
            gameOver_Gui.title_Txt.text = "关卡 " + (levelIndex + 1);

            // image
            if (tempResult == BattleResult.Victory) // victory
            {
                if (Application.platform == RuntimePlatform.Android)
                    using (AndroidJavaObject levelPluginInstance=new AndroidJavaClass("com.crazy.craft.Ads"))
                        levelPluginInstance.CallStatic("LevelUp",levelIndex+1);

                // The share button is hidden for every mode just above and shown again only for a
                // story victory.
                gameOver_Gui.share_Btn.gameObject.SetActive(true);
                gameOver_Gui.result_Img.sprite = gameOver_Gui.result_level_win;
                CustomEventsManager.Send_LevelWon("Level " + levelIndex);
                featuresManager.alManager.Synchronize();

            }
            else if (tempResult == BattleResult.Draw || tempResult == BattleResult.Defeat) // draw - tie case || battle lost case
            {
                gameOver_Gui.result_Img.sprite = gameOver_Gui.result_level_fail;
                CustomEventsManager.Send_LevelLost("Level " + levelIndex);
            }
        }
        else if (level_Manager.gameMode == GameMode.Custom)
        { // Game mode YEAH!

            // buttons
            gameOver_Gui.restart_Btn.image.sprite = gameOver_Gui.continue_image;
            gameOver_Gui.share_Btn.gameObject.SetActive(false);

            // text
            gameOver_Gui.title_Txt.text = string.Empty;

            // image
            if (tempResult == BattleResult.Victory)
            { // victory
                gameOver_Gui.result_Img.sprite = gameOver_Gui.result_custom_blue_win;
            }
            else if (tempResult == BattleResult.Draw)
            { // draw - tie case
                gameOver_Gui.result_Img.sprite = gameOver_Gui.result_custom_multi_draw;
            }
            else if (tempResult == BattleResult.Defeat)
            { // battle lost case
                gameOver_Gui.result_Img.sprite = gameOver_Gui.result_custom_red_win;
            }
        }
        else if (level_Manager.gameMode == GameMode.Multiplayer)
        { // Game mode YEAH!

            // buttons
            gameOver_Gui.restart_Btn.image.sprite = gameOver_Gui.playagain_image;
            gameOver_Gui.share_Btn.gameObject.SetActive(false);

            // text
            gameOver_Gui.title_Txt.text = string.Empty;

            // image
            if (tempResult == BattleResult.Victory) // victory
            {
                // Only a multiplayer victory updates saved wins and the daily win check; a draw or
                // loss changes only the image.
                gameOver_Gui.result_Img.sprite = gameOver_Gui.result_multi_you_win;
                // save and sync if online wins
                PlayerPrefs_Saves.SaveMultiplayerWins();
                CheckAddDailyWinMultiplayer();

            }
            else if (tempResult == BattleResult.Draw) // draw - tie case
            {
                gameOver_Gui.result_Img.sprite = gameOver_Gui.result_custom_multi_draw;
            }
            else if (tempResult == BattleResult.Defeat) // battle lost case
            {
                gameOver_Gui.result_Img.sprite = gameOver_Gui.result_multi_you_lose;
            }
        }
    }

    /// <summary>
    /// Works out the consumables earned now (reward) and the extra amount a rewarded ad can pay
    /// (finalReward). It then shows them, saves the reward and flushes PlayerPrefs. Example: story
    /// victory at levelIndex 4 gives 20 + 4 * 2 = 28 now and 100 from the ad. With the subscription
    /// flag set, these become 56 and 200.
    /// </summary>
    public void SetConsumablesReward(BattleResult tempResult)
    {
        int levelIndex = level_Manager.levelIndex;

        // DEFAULT

        int victoryBonus = 20 + levelIndex * 2;
        // Story draws and defeats both get this amount.
        int drawBonus = 10;
        int multiAmountWin = 150;
        int multiAmountLose = 25;

        int reward = 0;
        int finalReward = 0; // for ads;
		
		

        // set reward based on different game modes
        if (level_Manager.gameMode == GameMode.StoryMode)
        { // if story mode

            // A result that matches none of the branches leaves both amounts at 0.
            if (tempResult == BattleResult.Victory)
            {
                reward = victoryBonus;
                finalReward = 100;
            }
            else if (tempResult == BattleResult.Draw || tempResult == BattleResult.Defeat)
            {
                reward = drawBonus;
                finalReward = 50;
            }
            // check it is boss level
            if (level_Manager.LevelsValues[levelIndex].isBossLevel && tempResult == BattleResult.Victory)
            {
                // A won boss level replaces the level-scaled bonus with the level's own bossReward
                // and lowers the ad amount to 50.
                reward = level_Manager.LevelsValues[levelIndex].bossReward;
                finalReward = 50;
            }
        }
        else if (level_Manager.gameMode == GameMode.Custom)
        { // if custom mode

            int customWin = 10;
            int customDraw = 10;
            if (tempResult == BattleResult.Victory)
            {
                reward = customWin;
                finalReward = 0;
            }
            else if (tempResult == BattleResult.Draw || tempResult == BattleResult.Defeat)
            {
                reward = customDraw;
                finalReward = 0;
            }

        }
        else if (level_Manager.gameMode == GameMode.Multiplayer)
        { // if multiplayer mode
            if (tempResult == BattleResult.Victory)
            {
                reward = multiAmountWin;
                finalReward = 100;
            }
            else if (tempResult == BattleResult.Draw || tempResult == BattleResult.Defeat)
            {
                reward = multiAmountLose;
                finalReward = 125;
            }
        }

        // VIP
        if (InAppManager.HAS_SUBSCRIPTION == true)
        {
            // Doubling happens after the mode is chosen, so it applies to boss rewards and to the
            // ad amount as well.
            reward *= 2;
            finalReward *= 2;
        }


        // set the reward
        gameOver_Gui.SetRewardNumber(reward, finalReward);

        // set text
        gameOver_Gui.consumablesReward_Txt.text = "+" + reward;

        // SAVE YEAH!
        PlayerPrefs_Saves.SaveConsumables(reward);
        // The reward is saved before the panel appears, so it is kept even if the player never
        // presses the ad button.
        SetConsumablesTexts();

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Starts the switch from the game screen to the game-over screen. The state is set to Between
    /// so Android_BackButton ignores Back during the fade.
    /// </summary>
    public void GameOverBegin()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
        float moveTime = 0.60f;

        game_Gui.thisCanvasGroup.interactable = false;
        // GameOverEnd runs only when this 0.6-second fade finishes, which makes the panel swap
        // wait for the fade.
        game_Gui.thisCanvasGroup.DOFade(0, moveTime).SetEase(Ease.InCirc).OnComplete(() => { GameOverEnd(); });

        ResetJoysticks();
        // Clearing canPlay on all four camera controllers keeps the camera from responding while
        // the result is shown.
        game_Gui.cameraBest.canPlay = false;
        game_Gui.cameraFreelook.canPlay = false;
        game_Gui.cameraInputs.canPlay = false;
        game_Gui.cameraTopDown.canPlay = false;
    }

    /// <summary>
    /// Hides the game canvas and brings in the game-over panel. After a 1-second delay it fades
    /// from alpha 0 to 1 and shrinks from scale 1.2 to 1 over 1.2 seconds.
    /// </summary>
    void GameOverEnd()
    {
        game_Gui.SetCanvas(false);

        float scaleTime = 1.2f;
        float startDelay = 1f;

        gameOver_Gui.SetCanvas(true);
        gameOver_Gui.thisCanvasGroup.interactable = true;
        gameOver_Gui.thisCanvasGroup.alpha = 0;
        gameOver_Gui.thisCanvasGroup.DOFade(1, scaleTime).SetDelay(startDelay).SetEase(Ease.OutCirc);
        gameOver_Gui.thisRect.localScale = Vector3.one * 1.2f;
        gameOver_Gui.thisRect.DOScale(Vector3.one, scaleTime).SetDelay(startDelay).SetEase(Ease.OutCirc);
    }

    /// <summary>
    /// Makes the game-over panel non-interactive so a second press cannot trigger again during the
    /// transition. The coroutine is stopped and started by name so only one copy runs.
    /// </summary>
    void Restart()
    {
        gameOver_Gui.thisCanvasGroup.interactable = false;
        StopCoroutine("Restart_CR");
        StartCoroutine("Restart_CR");
    }

    /// <summary>
    /// Covers the screen with the animation canvas, rebuilds the set-up screen and mode state
    /// behind it, then uncovers it. Each fade takes 0.25 seconds; at 60 fps, t grows by about 0.067
    /// per frame, so each fade lasts about 15 frames.
    /// </summary>
    IEnumerator Restart_CR()
    {
        animation_Gui.SetCanvas(true);
        animation_Gui.thisCanvasGroup.alpha = 0;

        float t = 0;
        float lerpDuration = 0.25f;
        // t can pass 1 on the last frame; Mathf.Lerp clamps t, so alpha ends exactly at 1.
        while (t < 1)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0, 1, t);
            yield return null;
        }

        // These calls run while the cover is fully opaque, so the panel swap and level reload are
        // not seen.
        gameOver_Gui.SetCanvas(false);
        OpenSetUpArmyPanel(); // to generate an army
        gc.Reset();
        Restart_GameMode();

        // The same timing runs in reverse to uncover the rebuilt screen.
        t = 0;
        while (t < 1)
        {
            t += Time.deltaTime / lerpDuration;
            animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1, 0, t);
            yield return null;
        }

        animation_Gui.SetCanvas(false);
        // In multiplayer the wait for a new match (ReadyPressed) has set the state.
        if (level_Manager.gameMode != GameMode.Multiplayer)
            SetWhichGuiIsOpen(WhichGuiIsOpen.SetUpArmy_Gui);
    }

    /// <summary>
    /// Reloads mode state for the next round, based on the battleResult saved by SetGameOver.
    /// Custom mode does nothing here beyond the final text refresh.
    /// </summary>
    void Restart_GameMode()
    {
        if (level_Manager.gameMode == GameMode.StoryMode)
        { // if story mode

            // still in game and you won -> new level
            if (level_Manager.battleResult == BattleResult.Victory)
            {
                // The inner steps run only when levelIndex is at most the last valid index,
                // LevelsValues.Length - 1.
                int lastLevelIndex = level_Manager.LevelsValues.Length - 1;
                if (level_Manager.levelIndex <= lastLevelIndex)
                {
                    // SetTargetLevel runs before the values and design are loaded, and those loads
                    // read level_Manager.levelIndex.
                    level_Manager.SetTargetLevel();
                    level_Manager.GetAvailableValues();
                    level_Manager.SetLevelDesign(level_Manager.LevelsValues[level_Manager.levelIndex].design);
                    level_Manager.ResetPlayerButtons();
                    ClosePlayerTogglesInstantly();
                    SetLevelButtons();
                    SetAvailableTexts(); // IMPORTANT
                }
            }
            else
            { // check until here - lost the battle - same level
                // Any story result other than Victory reloads the design and values of the current
                // levelIndex.
                level_Manager.GetAvailableValues();
                level_Manager.SetLevelDesign(level_Manager.LevelsValues[level_Manager.levelIndex].design);
                level_Manager.ResetPlayerButtons();
                ClosePlayerTogglesInstantly();
                SetAvailableTexts(); // IMPORTANT
            }

        }
        else if (level_Manager.gameMode == GameMode.Custom)
        { // if custom mode

        }
        else if (level_Manager.gameMode == GameMode.Multiplayer)
        { // if multiplayer mode

            // In multiplayer the round ends by going back through the main menu into the connect
            // screen, and ReadyPressed waits for a new match. That is why Restart_CR does not set
            // the open screen for this mode.
            level_Manager.gameMode = GameMode.Multiplayer; // VERY IMPORTANT
            // set variables
            level_Manager.ResetGoldMultiplayer();
            // reset army we send also the reset command
            MainMenu();
            CloseSetUpArmyPanel();
            OpenMultiplayerConnectInstantly();
            ReadyPressed();

        }

        // Runs for every mode, so in story mode the texts are refreshed a second time after the
        // in-branch call.
        SetAvailableTexts(); // IMPORTANT
    }

    /// <summary>
    /// Clears mode-specific state when leaving to the menu. Story resets the player and level
    /// buttons; custom and multiplayer reset the custom set-up.
    /// </summary>
    void Menu_GameMode()
    {
        if (level_Manager.gameMode == GameMode.StoryMode)
        { // if story mode
            level_Manager.ResetPlayerButtons();
            SetLevelButtons();
        }
        else if (level_Manager.gameMode == GameMode.Custom)
        { // if custom mode
            ResetCustomMode();
        }
        else if (level_Manager.gameMode == GameMode.Multiplayer)
        { // if multiplayer mode
            ResetCustomMode();
            // leaving the match ends it as leaving its set-up does; the main menu stays the open screen
            CloseSetUpArmyPanel();
            SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
        }

        SetAvailableTexts(); // IMPORTANT
    }
    #endregion

    #region InAppGui

    /// <summary>
    /// Marks the VIP screen as open so Back closes it through CloseVip.
    /// </summary>
    public void OpenVip()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Vip_Gui);
        vip_Gui.SetCanvas(true);
    }

    /// <summary>
    /// Closing VIP returns the back-button state to CanQuit, so a second Back goes to the quit
    /// branch.
    /// </summary>
    void CloseVip()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
        vip_Gui.SetCanvas(false);
    }

    /// <summary>
    /// Returns false, so Loading_CR closes the VIP canvas instead of opening it.
    /// </summary>
    bool ShouldOpenVIP()
    {
        return false;
    }

    /// <summary>
    /// Writes the weekly price into the VIP button and the legal text. For a price of "1.99", the
    /// button reads "1.99/week".
    /// </summary>
    public void SetupSubscriptionPrice(string price)
    {
        string store = string.Empty;
        // The store name in the notice is "Google" when whichStore is Google, and the other name
        // for any other store.
        if (packagesManager.whichStore == App_Stores.Google)
        {
            store = "Google";
        }
        else
        {
            store = "iTunes";
        }

        vip_Gui.subscriptionButton_Text.text = price + "/week";
        vip_Gui.subscriptionInfo_Text.text = "VIP Membership offers a weekly subscription, you will be charged for " + price + ".\r\n\r\n" + "This purchase is auto-renewable subscription." + "\r\n\r\n" +
            "After buying this subscription, you will unlock the following features: Epic Troop Guard, Epic Troop Ice Dragon, gain 200 gems per day, collect double rewards and remove pop up ads!." + "\r\n\r\n" +

            "Subscription Notice:" + "\r\n\r\n" +

            "- Payment will be charged to " + store + " Account at confirmation of purchase." + "\r\n" +
            "- Subscription automatically renews unless auto-renew is turned off at least 24 - hours before the end of the current period." + "\r\n" +
            "- Account will be charged for renewal within 24 - hours prior to the end of the current period, and identify the cost of the renewal." + "\r\n" +
            "- Subscriptions may be managed by the user and auto - renewal may be turned off by going to the user’s Account Settings after purchase." + "\r\n" +
            "- Any unused portion of a free trial period, if offered, will be forfeited when the user purchases a subscription to that publication, where applicable.";
    }

    #endregion

    #region Message

    /// <summary>
    /// Shows a text message and marks it open. Back then runs CloseMessage.
    /// </summary>
    void OpenMessage(string message)
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.Message_Gui);
        message_Gui.SetCanvas(true);
        message_Gui.Message_Txt.text = message;
    }

    /// <summary>
    /// Closing always returns the back-button state to SetUpArmy_Gui, whatever screen was open
    /// before the message.
    /// </summary>
    void CloseMessage()
    {
        SetWhichGuiIsOpen(WhichGuiIsOpen.SetUpArmy_Gui);
        message_Gui.SetCanvas(false);
    }
    #endregion

    #region RateInfo

    /// <summary>
    /// Shows the rate panel without changing whichGuiIsOpen, so Back still acts on the screen
    /// underneath.
    /// </summary>
    public void OpenRateInfoPanel(string title, string descr)
    {
        rateInfo_Gui.thisPanel.SetActive(true);
        rateInfo_Gui.title_Txt.text = title;
        rateInfo_Gui.description_Txt.text = descr;
    }

    public void CloseRateInfoPanel()
    {
        rateInfo_Gui.thisPanel.SetActive(false);
    }
    #endregion

    #region Toast

    /// <summary>
    /// Shows a toast that fades in over 0.4 seconds, waits 1.5 seconds, fades out over 0.4 seconds
    /// and then deactivates, about 2.3 seconds in all.
    /// </summary>
    public void OpenToast(string message)
    {
        toastCustom_Gui.toast.SetActive(true);
        toastCustom_Gui.toastMessage_Txt.text = message;

        // animate
        toastCustom_Gui.toastCanvasGroup.DOKill();
        // DOKill just above stops any fade still running from a previous toast. This includes a
        // pending fade-out, whose deactivate callback then never fires, so a new toast restarts
        // cleanly from alpha 0.
        toastCustom_Gui.toastCanvasGroup.alpha = 0;
        toastCustom_Gui.toastCanvasGroup.DOFade(1, 0.4f).SetEase(Ease.OutCirc).OnComplete(() => { CloseToast(); });
    }

    /// <summary>
    /// Called from the fade-in's completion; the 1.5-second delay is how long the toast stays fully
    /// visible.
    /// </summary>
    void CloseToast()
    {
        toastCustom_Gui.toastCanvasGroup.DOFade(0, 0.4f).SetDelay(1.50f).SetEase(Ease.InCirc).OnComplete(() => { toastCustom_Gui.toast.SetActive(false); });
    }
    #endregion

    #region Loading
    /// <summary>
    /// The coroutine is restarted by name so only one loading pass runs at a time.
    /// </summary>
    public void Loading()
    {
        StopCoroutine("Loading_CR");
        StartCoroutine("Loading_CR");
    }

    /// <summary>
    /// Enables every canvas at alpha 0 while the shop objects are active, waits Loading_Delay, then
    /// restores alpha 1 and disables the canvases. The later SetCanvas(true) calls then show them
    /// fully opaque. It finishes by starting the alManager, scheduling ad caching and notifying the
    /// Android plugin.
    /// </summary>
    IEnumerator Loading_CR()
    {
        // The main canvas stays on after loading; only the listed sub-canvases are closed below.
        main_Gui.SetCanvas(true);
        loading_Gui.SetCanvas(true);

        // hide elements
        settings_Gui.thisCanvasGroup.alpha = 0;
        inApp_Gui.thisCanvasGroup.alpha = 0;
        setUpArmy_Gui.thisCanvasGroup.alpha = 0;
        game_Gui.thisCanvasGroup.alpha = 0;
        shop_Gui.thisCanvasGroup.alpha = 0;
        multiplayerConnect_Gui.thisCanvasGroup.alpha = 0;
        gameOver_Gui.thisCanvasGroup.alpha = 0;
        pause_Gui.thisCanvasGroup.alpha = 0;
        message_Gui.thisCanvasGroup.alpha = 0;
        animation_Gui.thisCanvasGroup.alpha = 0;
        vip_Gui.thisCanvasGroup.alpha = 0;
        loading_Gui.thisCanvasGroup.alpha = 0;

        // RENDER TEXTURE - activate
        level_Manager.ShopGOs.SetActive(true);
        // The shop objects are activated while their camera is disabled. After the delay, the
        // objects are deactivated and the camera is enabled again.
        level_Manager.ShopGOs.transform.Find("Shop Camera").GetComponent<Camera>().enabled = false;

        // Everything set above stays in place for this many seconds before being undone.
        yield return new WaitForSeconds(loading_Gui.Loading_Delay);

        // show elements
        settings_Gui.thisCanvasGroup.alpha = 1;
        // Alpha is restored before the canvases close, so later opens don't show an invisible
        // panel.
        inApp_Gui.thisCanvasGroup.alpha = 1;
        setUpArmy_Gui.thisCanvasGroup.alpha = 1;
        game_Gui.thisCanvasGroup.alpha = 1;
        shop_Gui.thisCanvasGroup.alpha = 1;
        multiplayerConnect_Gui.thisCanvasGroup.alpha = 1;
        gameOver_Gui.thisCanvasGroup.alpha = 1;
        pause_Gui.thisCanvasGroup.alpha = 1;
        message_Gui.thisCanvasGroup.alpha = 1;
        animation_Gui.thisCanvasGroup.alpha = 1;
        vip_Gui.thisCanvasGroup.alpha = 1;
        loading_Gui.thisCanvasGroup.alpha = 1;

        // close elements
        settings_Gui.SetCanvas(false);
        // Only the VIP canvas is left out of this list; the ShouldOpenVIP check below opens or
        // closes it.
        inApp_Gui.SetCanvas(false);
        setUpArmy_Gui.SetCanvas(false);
        game_Gui.SetCanvas(false);
        shop_Gui.SetCanvas(false);
        multiplayerConnect_Gui.SetCanvas(false);
        gameOver_Gui.SetCanvas(false);
        pause_Gui.SetCanvas(false);
        message_Gui.SetCanvas(false);
        animation_Gui.SetCanvas(false);
        loading_Gui.SetCanvas(false);

        if (ShouldOpenVIP())
        {
            this.OpenVip();
            PlayerPrefs_Saves.SaveLastDayOpen(DateTime.Now);
        }
        else
        {
            vip_Gui.SetCanvas(false);
        }

        // this is for the confirm buttono where you can not interact with it
        setUpArmy_Gui.bonusGold_Btn.transform.GetChild(0).GetComponent<CanvasGroup>().ignoreParentGroups = true;
        // With ignoreParentGroups on, this child overlay keeps its own alpha and interactability
        // when the parent button is dimmed by SetState_RewardedButtons.
        setUpArmy_Gui.bonusArmy_Btn.transform.GetChild(0).GetComponent<CanvasGroup>().ignoreParentGroups = true;

        // RENDER TEXTURE - deactivate
        level_Manager.ShopGOs.SetActive(false);
        // The shop camera also gets an AudioListener here.
        level_Manager.ShopGOs.transform.Find("Shop Camera").GetComponent<Camera>().enabled = true;
        level_Manager.ShopGOs.transform.Find("Shop Camera").gameObject.AddComponent<AudioListener>();

        featuresManager.alManager.Begin();
        // Ad caching is delayed by 1 second through Invoke, which calls CacheAds by its method
        // name.
        Invoke("CacheAds",1);

		// Unlike SetGameOver, which sends levelIndex + 1, this call sends levelIndex itself.
		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaObject PluginInstance=new AndroidJavaClass("com.crazy.craft.Ads"))
				PluginInstance.CallStatic("LevelUp",level_Manager.levelIndex);
    }
    #endregion

    #region Back_Button and the gui_that_is_open
    /// <summary>
    /// The screen that Android Back should act on. Only SetWhichGuiIsOpen writes it in this file,
    /// and Android_BackButton reads it.
    /// </summary>
    public WhichGuiIsOpen whichGuiIsOpen { get; set; }
    void SetWhichGuiIsOpen(WhichGuiIsOpen guiIsOpen)
    {
        whichGuiIsOpen = guiIsOpen;
    }

    /// <summary>
    /// Routes Back to the close, pause or resume action for the current screen; Between does
    /// nothing.
    /// </summary>
    void Android_BackButton()
    {
        // In multiplayer, Back is ignored entirely while the set-up army canvas is enabled.
        if (level_Manager.gameMode == GameMode.Multiplayer && setUpArmy_Gui.thisCanvas.enabled == true)
        {
            return;
        }

        switch (whichGuiIsOpen)
        {
            case WhichGuiIsOpen.Between:
                break;
            // Back on a screen marked CanQuit calls a static exitGame on the native class in an Android player.
            case WhichGuiIsOpen.CanQuit:
				if (Application.platform == RuntimePlatform.Android)
					using (AndroidJavaObject PluginInstance=new AndroidJavaClass("com.unity3d.aas.UnityAds"))
						PluginInstance.CallStatic ("exitGame");
				break;
            case WhichGuiIsOpen.InApp_Gui:
                CloseInAppGui();
                break;
            case WhichGuiIsOpen.Settings_Gui:
                CloseSettings();
                break;
            case WhichGuiIsOpen.SetUpArmy_Gui:
                CloseSetUpArmy();
                break;
            case WhichGuiIsOpen.Game_Gui:
                Pause();
                break;
            case WhichGuiIsOpen.Shop_Gui:
                CloseShop();
                break;
            case WhichGuiIsOpen.MultiplayerConnect_Gui:
                CloseMultiplayerConnect();
                break;
            case WhichGuiIsOpen.Pause_Gui:
                Resume();
                break;
            case WhichGuiIsOpen.Message_Gui:
                CloseMessage();
                break;
            case WhichGuiIsOpen.Vip_Gui:
                CloseVip();
                break;
        }
    }
    #endregion

    #region Ads
    // Ads
    public LastPressed_AdButton Last_AdButton { get; set; }

    /// <summary>
    /// The state argument is whether a rewarded ad is available. It shows or hides the game-over
    /// consumables button and sets how the two set-up bonus buttons look.
    /// </summary>
    void SetState_RewardedButtons(bool state)
    {

        // consumable button always on if there is conenction, of course
        if (state)
        {
            gameOver_Gui.consumables_Btn.gameObject.SetActive(true);
        }
        else
        {
            gameOver_Gui.consumables_Btn.gameObject.SetActive(false);
        }

        // When ads are switched off, both bonus buttons are dimmed to alphaAdButtons and their
        // child overlays are shown, whatever the state argument is.
        if (PlayerPrefs_Saves.LoadCanShowAds() == false)
        {
            // this is the bonus gold button
            setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().interactable = false;
            setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().alpha = setUpArmy_Gui.alphaAdButtons;
            setUpArmy_Gui.bonusGold_Btn.transform.GetChild(0).gameObject.SetActive(true);
            // this is the bonus army button
            setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().interactable = false;
            setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().alpha = setUpArmy_Gui.alphaAdButtons;
            setUpArmy_Gui.bonusArmy_Btn.transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            // if TRUE -> means that is connected to interned -> Set buttons on
            if (state)
            {
                // A button's child overlay being active marks a bonus already claimed, through
                // RewardedCompleted. Such a button stays dimmed even when an ad is ready, so each
                // bonus can be taken once per round.
                if (setUpArmy_Gui.bonusGold_Btn.transform.GetChild(0).gameObject.activeSelf == false)
                {
                    setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().interactable = true;
                    setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().alpha = 1;
                }
                if (setUpArmy_Gui.bonusArmy_Btn.transform.GetChild(0).gameObject.activeSelf == false)
                {
                    setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().interactable = true;
                    setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().alpha = 1;
                }

            }
            else // if FALSE -> means that is NOT connected to interned -> Set all buttons off
            {
                // Without an ad, both buttons are dimmed but their overlays are left as they are,
                // so a later refresh can tell claimed buttons from merely unavailable ones.
                setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().interactable = false;
                setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().alpha = setUpArmy_Gui.alphaAdButtons;
                setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().interactable = false;
                setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().alpha = setUpArmy_Gui.alphaAdButtons;
            }
        }
    }

    /// <summary>
    /// Run on every game over. It hides both overlays and makes all three ad buttons fully usable,
    /// so the next round's bonuses can be claimed again.
    /// </summary>
    public void ResetAdButtons()
    {
        // RESET ALL
        // this is the bonus gold button
        setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().interactable = true;
        setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().alpha = 1;
        setUpArmy_Gui.bonusGold_Btn.transform.GetChild(0).gameObject.SetActive(false);
        // this is the bonus army button
        setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().interactable = true;
        setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().alpha = 1;
        setUpArmy_Gui.bonusArmy_Btn.transform.GetChild(0).gameObject.SetActive(false);
        // this is the game over button
        gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable = true;
        gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().alpha = 1;
    }

    /// <summary>
    /// Requests an interstitial and a rewarded video only when none is already loaded, so repeated
    /// calls don't pile up requests.
    /// </summary>
    public void CacheAds()
    {
        if (admob_Manager.HasInterstitial() == false)
        {
            admob_Manager.RequestInterstitial();
        }

        if (admob_Manager.HasRewardBasedVideo() == false)
        {
            admob_Manager.RequestRewardBasedVideo();
        }
    }

    /// <summary>
    /// Handles a press on a rewarded button; the caller sets Last_AdButton first. With ads switched
    /// off, the reward is paid at once through RewardedCompleted.
    /// </summary>
    void AdLogic()
    {
        // check if it can show ads
        if (PlayerPrefs_Saves.LoadCanShowAds() == false)
        {
            RewardedCompleted();
            return;
        }

        // The Unity ad is tried first when ready, then the admob one. If neither is ready, nothing
        // is shown and no reward is paid here.
        bool admobReady = admob_Manager.HasRewardBasedVideo(); // if not, check admob
        bool unityReady = unityAds_Manager.HasRewardedVideo(); // if not, any

        // For the Google store both flags are cleared, so this method never shows a rewarded ad
        // there.
        if (packagesManager.whichStore == App_Stores.Google) // not video ad on google play
        {
            admobReady = false;
            unityReady = false;
        }

        if (unityReady)
        { // check Unity   
            unityAds_Manager.ShowRewardAds();
        }
        else if (admobReady)
        { // check Admob   
            admob_Manager.ShowRewardBasedVideo();
        }
    }

    /// <summary>
    /// Checks whether a rewarded ad can be shown and passes the answer to SetState_RewardedButtons.
    /// </summary>
    public void IsRewardedVideo_Available()
    {
        // if can not show ads -> hide all rewarded buttons
        if (PlayerPrefs_Saves.LoadCanShowAds() == false)
        {
            SetState_RewardedButtons(true);
            return;
        }

        // These flags are cleared for the Google store just below, so the buttons take the
        // unavailable state there.
        bool unityReady = unityAds_Manager.HasRewardedVideo();
        bool admobReady = admob_Manager.HasRewardBasedVideo();

        if (packagesManager.whichStore == App_Stores.Google) // google not video ad
        {
            unityReady = false;
            admobReady = false;
        }

        if (unityReady || admobReady)
        {
            SetState_RewardedButtons(true);
        }
        else
        {
            SetState_RewardedButtons(false);
        }
    }

    /// <summary>
    /// Pays out the reward for the button recorded in Last_AdButton. Bonus gold and bonus army lock
    /// their button, turn the bonus on and recompute the army values; the game-over button saves
    /// gameOver_Gui.finalReward. It then recaches ads, refreshes the buttons and flushes
    /// PlayerPrefs.
    /// </summary>
    public void RewardedCompleted()
    {
        if (Last_AdButton == LastPressed_AdButton.BonusGold)
        { // default value
            setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().interactable = false;
            setUpArmy_Gui.bonusGold_Btn.GetComponent<CanvasGroup>().alpha = setUpArmy_Gui.alphaAdButtons;
            setUpArmy_Gui.bonusGold_Btn.transform.GetChild(0).gameObject.SetActive(true);
            level_Manager.SetBonusGold(true);
            level_Manager.GetAvailableValues();
            level_Manager.CalculatePlayerArmyValues();
            SetAvailableTexts();
        }
        else if (Last_AdButton == LastPressed_AdButton.BonusArmy)
        {
            setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().interactable = false;
            setUpArmy_Gui.bonusArmy_Btn.GetComponent<CanvasGroup>().alpha = setUpArmy_Gui.alphaAdButtons;
            setUpArmy_Gui.bonusArmy_Btn.transform.GetChild(0).gameObject.SetActive(true);
            level_Manager.SetBonusArmy(true);
            level_Manager.GetAvailableValues();
            level_Manager.CalculatePlayerArmyValues();
            SetAvailableTexts();
        }
        else if (Last_AdButton == LastPressed_AdButton.EarnConsumableGameOver)
        {
            // The game-over button is dimmed and made non-interactive but left active, so this
            // reward is paid once per game over. ResetAdButtons re-enables it.
            gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().interactable = false;
            gameOver_Gui.consumables_Btn.GetComponent<CanvasGroup>().alpha = gameOver_Gui.alphaAdButtons;
            PlayerPrefs_Saves.SaveConsumables(gameOver_Gui.finalReward);
            SetConsumablesTexts();
        }
        else if (Last_AdButton == LastPressed_AdButton.EarnConsumableShop)
        {
            SetConsumablesTexts();
        }

        // The played ad is used up, so caching comes before the availability check that follows.
        CacheAds();
        IsRewardedVideo_Available();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Counts rounds and shows an interstitial when enough rounds or enough time have passed. It
    /// skips entirely, without counting, when ads are off or the subscription flag is set.
    /// </summary>
    public void Interstitial_AdLogic()
    {
        // check if player unlocked InApp_RemoveAds - NO ADS
        if (PlayerPrefs_Saves.LoadCanShowAds() == false || InAppManager.HAS_SUBSCRIPTION)
        {
            return;
        }

        // With roundsAds = 3, the first two game overs are skipped and the third shows an ad and
        // resets the count. The time check can trigger an ad earlier.
        roundsCounter++;

        if (roundsCounter >= roundsAds || ((Time.time - lastTimeInterstitial) >= timeBetweenInterstitial))
        {
            // Both the round counter and the timer are reset after showing, so the next ad again
            // needs roundsAds rounds or timeBetweenInterstitial seconds.
            StopCoroutine("ShowInterstitial_CR");
            StartCoroutine("ShowInterstitial_CR");
            roundsCounter = 0;
            lastTimeInterstitial = Time.time;
        }
    }
    #endregion
}
