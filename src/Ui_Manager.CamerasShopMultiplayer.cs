/*
 * Drives the menu and battle screens of Ui_Manager: level paging and army set-up toggles, cycling
 * and activating the in-game cameras, pause and resume, fades between the main menu, shop and
 * multiplayer connect screens, the connect and disconnect flow, and a daily multiplayer reward
 * with a countdown. Screen changes share one pattern: the state is set to WhichGuiIsOpen.Between,
 * the overlay in animation_Gui fades in, the canvases are swapped while it is opaque, and the
 * overlay fades out before the final state is set. The daily reward keeps its state in the shared
 * fields referenceTime, currentDate and difference, which SetDateTimeVariables, the polling
 * coroutine and SetCounterTimeText read and write in turn.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

using System;
using System.Collections;
using System.Collections.Generic;

public partial class Ui_Manager : MonoBehaviour
{

    public void NextLevel()
	{
		// The guard reuses the button's interactable flag as the rule for whether a next level
		// exists, so a call made while the button is disabled changes nothing.
		if(!setUpArmy_Gui.nextLevel_Btn.interactable) return;

		// Order matters: the index moves first, so LevelsValues[levelIndex] below reads the design
		// of the new level and not the old one.
		level_Manager.NextLevel();
		level_Manager.GetAvailableValues();
		level_Manager.SetLevelDesign(level_Manager.LevelsValues[level_Manager.levelIndex].design);
		level_Manager.ResetPlayerButtons();

		// Button and text refresh run last so they reflect the values GetAvailableValues just
		// loaded.
		SetLevelButtons();
		SetAvailableTexts();
		audio_Manager.MenuClick();
	
	}

	public void PreviousLevel()
	{
		// Same rule as NextLevel: a disabled previous-level button makes this a no-op.
		if(!setUpArmy_Gui.previousLevel_Btn.interactable) return;

		level_Manager.PreviousLevel();
		level_Manager.GetAvailableValues();
		level_Manager.SetLevelDesign(level_Manager.LevelsValues[level_Manager.levelIndex].design);
		level_Manager.ResetPlayerButtons();

		SetLevelButtons();
		SetAvailableTexts();
		audio_Manager.MenuClick();

	}

	// Sets this player to player 1 
	void MyArmy(bool status)
	{
		// Only the true callback acts; a false value, sent when this toggle is switched off, is
		// ignored, so the opposite handler alone sets the colours.
		if(status)
		{
			setUpArmy_Gui.MyArmy_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleSelected;
			setUpArmy_Gui.MyArmy_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleSelected;

			setUpArmy_Gui.EnemyArmy_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleNotSelected;
			setUpArmy_Gui.EnemyArmy_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleNotSelected;

			// The Multi toggle pair is recoloured together with the single-player pair so both
			// screens show the same selected side.
			setUpArmy_Gui.MyArmyMulti_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleSelected;
			setUpArmy_Gui.MyArmyMulti_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleSelected;

			setUpArmy_Gui.EnemyArmyMulti_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleNotSelected;
			setUpArmy_Gui.EnemyArmyMulti_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleNotSelected;

			setUpArmy_Gui.background_Img.sprite = setUpArmy_Gui.blueArmyBackground;
			// Only one of the two button panels is active at a time; EnemyArmy sets the inverse
			// pair.
			setUpArmy_Gui.ButtonsPanel.SetActive(true);
			setUpArmy_Gui.EnemyButtonsPanel.SetActive(false);


			CloseEnemyTogglesInstantly();
		}
	
	}

	// Sets this player to player 2 
	void EnemyArmy(bool status)
	{
		// Mirror of MyArmy: acts only when switched on, selects the red side and shows the enemy
		// button panel instead.
		if(status)
		{
			setUpArmy_Gui.MyArmy_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleNotSelected;
			setUpArmy_Gui.MyArmy_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleNotSelected;

			setUpArmy_Gui.EnemyArmy_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleSelected;
			setUpArmy_Gui.EnemyArmy_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleSelected;

			setUpArmy_Gui.MyArmyMulti_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleNotSelected;
			setUpArmy_Gui.MyArmyMulti_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleNotSelected;

			setUpArmy_Gui.EnemyArmyMulti_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleSelected;
			setUpArmy_Gui.EnemyArmyMulti_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleSelected;

			setUpArmy_Gui.background_Img.sprite = setUpArmy_Gui.redArmyBackground;
			setUpArmy_Gui.ButtonsPanel.SetActive(false);
			setUpArmy_Gui.EnemyButtonsPanel.SetActive(true);

			ClosePlayerTogglesInstantly();
		}

	}

	void ResetCustomMode()
	{
		// Restores the default of the player side selected on both toggle pairs; unlike MyArmy, it
		// also sets isOn, so the toggle states match the colours.
		setUpArmy_Gui.MyArmy_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleSelected;
		setUpArmy_Gui.MyArmy_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleSelected;

		setUpArmy_Gui.EnemyArmy_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleNotSelected;
		setUpArmy_Gui.EnemyArmy_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleNotSelected;

		setUpArmy_Gui.MyArmyMulti_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleSelected;
		setUpArmy_Gui.MyArmyMulti_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleSelected;

		setUpArmy_Gui.EnemyArmyMulti_Toggle.GetComponent<Image>().color = setUpArmy_Gui.toggleNotSelected;
		setUpArmy_Gui.EnemyArmyMulti_Toggle.GetComponentInChildren<Text>().color = setUpArmy_Gui.toggleNotSelected;


		setUpArmy_Gui.MyArmy_Toggle.isOn = true;
		setUpArmy_Gui.EnemyArmy_Toggle.isOn = false;

		setUpArmy_Gui.MyArmyMulti_Toggle.isOn = true;
		setUpArmy_Gui.EnemyArmyMulti_Toggle.isOn = false;

		setUpArmy_Gui.background_Img.sprite = setUpArmy_Gui.blueArmyBackground;
		setUpArmy_Gui.ButtonsPanel.SetActive(true);
		setUpArmy_Gui.EnemyButtonsPanel.SetActive(false);

		// Both sets of toggles are closed and both sides' buttons reset, so no choice from a
		// previous custom set-up carries over.
		ClosePlayerTogglesInstantly();
		CloseEnemyTogglesInstantly();
		level_Manager.ResetPlayerButtons();
		level_Manager.ResetEnemyButtons();
		ResetArmyPanels();
	}

	void ResetArmyPanels()
	{
		// Classic is the default tab; the rest of this method repeats the ClassicArmy(true)
		// layout.
		setUpArmy_Gui.ClassicArmy_Toggle.isOn = true;
		setUpArmy_Gui.ClassicArmy_Toggle.image.color = setUpArmy_Gui.toggleSelected;
		setUpArmy_Gui.LegendaryArmy_Toggle.image.color = setUpArmy_Gui.toggleNotSelected;

		setUpArmy_Gui.ClassicArmyGroup.alpha = 1.0f;
		setUpArmy_Gui.ClassicArmyGroup.interactable = true;
		setUpArmy_Gui.ClassicArmyGroup.blocksRaycasts = true;

		// The Legendary group is hidden through its CanvasGroup (transparent, not clickable, not
		// catching raycasts) and not by deactivation, so switching tabs only flips these three
		// properties.
		setUpArmy_Gui.LegendaryArmyGroup.alpha = 0.0f;
		setUpArmy_Gui.LegendaryArmyGroup.interactable = false;
		setUpArmy_Gui.LegendaryArmyGroup.blocksRaycasts = false;
		// Keeps the Legendary group active in the hierarchy so later hiding and showing rely only
		// on the CanvasGroup values above.
		setUpArmy_Gui.LegendaryArmyGroup.gameObject.SetActive(true);
	}

	void ClassicArmy(bool status)
	{
		// Only the toggle being switched on acts, so the pair of handlers does not run the layout
		// twice per change.
		if(status)
		{
			setUpArmy_Gui.ClassicArmy_Toggle.image.color = setUpArmy_Gui.toggleSelected;
			setUpArmy_Gui.LegendaryArmy_Toggle.image.color = setUpArmy_Gui.toggleNotSelected;

			setUpArmy_Gui.ClassicArmyGroup.alpha = 1.0f;
			setUpArmy_Gui.ClassicArmyGroup.interactable = true;
			setUpArmy_Gui.ClassicArmyGroup.blocksRaycasts = true;

			setUpArmy_Gui.LegendaryArmyGroup.alpha = 0.0f;
			setUpArmy_Gui.LegendaryArmyGroup.interactable = false;
			setUpArmy_Gui.LegendaryArmyGroup.blocksRaycasts = false;
		}
	}

	void LegendaryArmy(bool status)
	{
		// Inverse of ClassicArmy: makes the Legendary group visible and usable and hides the
		// Classic one.
		if(status)
		{
			setUpArmy_Gui.ClassicArmy_Toggle.image.color = setUpArmy_Gui.toggleNotSelected;
			setUpArmy_Gui.LegendaryArmy_Toggle.image.color = setUpArmy_Gui.toggleSelected;

			setUpArmy_Gui.ClassicArmyGroup.alpha = 0.0f;
			setUpArmy_Gui.ClassicArmyGroup.interactable = false;
			setUpArmy_Gui.ClassicArmyGroup.blocksRaycasts = false;

			setUpArmy_Gui.LegendaryArmyGroup.alpha = 1.0f;
			setUpArmy_Gui.LegendaryArmyGroup.interactable = true;
			setUpArmy_Gui.LegendaryArmyGroup.blocksRaycasts = true;
		}

	}

	public void NextCamera()
	{

		// Checked before currentCamera is overwritten below, so leaving the Head view is still
		// detectable.
		if(currentCamera == Custom_CameraType.Head)
		{
			gc.RemoveHeadCameraFromBot();
		}

        // Cycle order is Best, Freelook, Inputs, TopDown, then Best again; Head returns to
        // lastCamera, the last non-Head view. Example: from Inputs the next is TopDown, and from
        // TopDown the else branch picks Best.
        if (currentCamera == Custom_CameraType.Head)
        {
            currentCamera = lastCamera;
        }
        else if (currentCamera == Custom_CameraType.Best)
        {
            currentCamera = Custom_CameraType.Freelook;
        }
        else if (currentCamera == Custom_CameraType.Freelook)
        {
            currentCamera = Custom_CameraType.Inputs;
        }
        else if (currentCamera == Custom_CameraType.Inputs)
        {
            currentCamera = Custom_CameraType.TopDown;
        }
        else
        {
            currentCamera = Custom_CameraType.Best;
        }

        // ChangeCamera receives the value just stored in currentCamera, so its lastCamera update
        // records this same camera.
        ChangeCamera(currentCamera);

		// In an Android player, shows an interstitial after every camera switch, using the "intervalview" placement.
		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaClass ads = new AndroidJavaClass("com.crazy.craft.Ads"))
				ads.CallStatic("showInterstitial", "intervalview");
	}

	/// <summary>
	/// Switches the active view; each branch turns on exactly one joystick panel, one marker object
	/// and one canPlay flag, and turns off the same items of all other camera types.
	/// </summary>
	public void ChangeCamera(Custom_CameraType type){

        // lastCamera never holds Head, which is what lets NextCamera leave the Head view and go
        // back to the previous one.
        if (currentCamera != Custom_CameraType.Head)
        {
            lastCamera = currentCamera;
        }

		currentCamera = type;

		// Joysticks and cameras are reset before the branch runs, so the new view starts from a
		// clean input state.
		ResetJoysticks();
        ResetCameras();

        if (type == Custom_CameraType.Best)
        {
            //inactive панели джойстиков на других камерах
            game_Gui.cameraInputsPanel.SetActive(false);
            game_Gui.cameraTopDownPanel.SetActive(false);
            game_Gui.cameraHeadPanel.SetActive(false);
            game_Gui.cameraFreelookPanel.SetActive(false);

            //active панели джойстиков на этой камере
            game_Gui.cameraBestPanel.SetActive(true);

            //включаем игровые объекты с позиционными маркерами этой камеры
            game_Gui.cameraBest_GameObject.SetActive(true);

            //сбрасываем позиции его джойстиков
            game_Gui.cameraBest_JoystickMove.Reset();
            // Best is the only view with two joysticks, so both are reset here.
            game_Gui.cameraBest_JoystickRotate.Reset();

            //разрешаем игрочику ходить и рулить ЭТОЙ камерой
            game_Gui.cameraBest.canPlay = true;
            //запрещаем ходить и рулить всеми другими
            game_Gui.cameraInputs.canPlay = false;
            game_Gui.cameraTopDown.canPlay = false;
            game_Gui.cameraHead.canPlay = false;
            game_Gui.cameraFreelook.canPlay = false;

            //выключаем игровые объекты с позиционными маркерами остальных камер
            game_Gui.cameraInputs_GameObject.SetActive(false);
            game_Gui.cameraTopDown_GameObject.SetActive(false);
            game_Gui.cameraHead_GameObject.SetActive(false);
            game_Gui.cameraFreelook_GameObject.SetActive(false);

            //меняем иконку переключения камеры на иконку ЭТОЙ
            game_Gui.cameraSwitch_Btn.image.sprite = game_Gui.spriteCamera1;

        }
        else if (type == Custom_CameraType.Freelook)
        {

            //inactive панели джойстиков на других камерах
				game_Gui.cameraInputsPanel.SetActive(false);
				// Freelook has a single joystick; the Inputs and TopDown branches follow the same
				// pattern with their own joystick.
				game_Gui.cameraTopDownPanel.SetActive(false);
				game_Gui.cameraHeadPanel.SetActive(false);
				game_Gui.cameraBestPanel.SetActive(false);

				//active панели джойстиков на этой камере
				game_Gui.cameraFreelookPanel.SetActive(true);

				//включаем игровые объекты с позиционными маркерами этой камеры
				game_Gui.cameraFreelook_GameObject.SetActive(true);

				//сбрасываем позиции его джойстиков
				game_Gui.cameraFreelook_Joystick.Reset();

				//разрешаем игрочику ходить и рулить ЭТОЙ камерой
				game_Gui.cameraFreelook.canPlay = true;
				//запрещаем ходить и рулить всеми другими
				game_Gui.cameraInputs.canPlay = false;
				game_Gui.cameraTopDown.canPlay = false;
				game_Gui.cameraHead.canPlay = false;
				game_Gui.cameraBest.canPlay = false;

				//выключаем игровые объекты с позиционными маркерами остальных камер
				game_Gui.cameraInputs_GameObject.SetActive(false);
				game_Gui.cameraTopDown_GameObject.SetActive(false);
				game_Gui.cameraHead_GameObject.SetActive(false);
				game_Gui.cameraBest_GameObject.SetActive(false);

				//меняем иконку переключения камеры на иконку ЭТОЙ
				game_Gui.cameraSwitch_Btn.image.sprite = game_Gui.spriteCamera2;

        }
        else if (type == Custom_CameraType.Inputs)
        {

         	//inactive панели джойстиков на других камерах
				game_Gui.cameraFreelookPanel.SetActive(false);
				game_Gui.cameraTopDownPanel.SetActive(false);
				game_Gui.cameraHeadPanel.SetActive(false);
				game_Gui.cameraBestPanel.SetActive(false);

				//active панели джойстиков на этой камере
				game_Gui.cameraInputsPanel.SetActive(true);

				//включаем игровые объекты с позиционными маркерами этой камеры
				game_Gui.cameraInputs_GameObject.SetActive(true);

				//сбрасываем позиции его джойстиков
				game_Gui.cameraInputs_Joystick.Reset();

				//разрешаем игрочику ходить и рулить ЭТОЙ камерой
				game_Gui.cameraInputs.canPlay = true;
				//запрещаем ходить и рулить всеми другими
				game_Gui.cameraFreelook.canPlay = false;
				game_Gui.cameraTopDown.canPlay = false;
				game_Gui.cameraHead.canPlay = false;
				game_Gui.cameraBest.canPlay = false;

				//выключаем игровые объекты с позиционными маркерами остальных камер
				game_Gui.cameraFreelook_GameObject.SetActive(false);
				game_Gui.cameraTopDown_GameObject.SetActive(false);
				game_Gui.cameraHead_GameObject.SetActive(false);
				game_Gui.cameraBest_GameObject.SetActive(false);

				//меняем иконку переключения камеры на иконку ЭТОЙ
				game_Gui.cameraSwitch_Btn.image.sprite = game_Gui.spriteCamera3;

        }
        else if (type == Custom_CameraType.TopDown)
        {

        	//inactive панели джойстиков на других камерах
				game_Gui.cameraInputsPanel.SetActive(false);
				game_Gui.cameraFreelookPanel.SetActive(false);
				game_Gui.cameraHeadPanel.SetActive(false);
				game_Gui.cameraBestPanel.SetActive(false);

				//active панели джойстиков на этой камере
				game_Gui.cameraTopDownPanel.SetActive(true);

				//включаем игровые объекты с позиционными маркерами этой камеры
				game_Gui.cameraTopDown_GameObject.SetActive(true);

				//сбрасываем позиции его джойстиков
				game_Gui.cameraTopDown_Joystick.Reset();

				//разрешаем игрочику ходить и рулить ЭТОЙ камерой
				game_Gui.cameraTopDown.canPlay = true;
				//запрещаем ходить и рулить всеми другими
				game_Gui.cameraFreelook.canPlay = false;
				game_Gui.cameraInputs.canPlay = false;
				game_Gui.cameraHead.canPlay = false;
				game_Gui.cameraBest.canPlay = false;

				//выключаем игровые объекты с позиционными маркерами остальных камер
				game_Gui.cameraInputs_GameObject.SetActive(false);
				game_Gui.cameraFreelook_GameObject.SetActive(false);
				game_Gui.cameraHead_GameObject.SetActive(false);
				game_Gui.cameraBest_GameObject.SetActive(false);

				//меняем иконку переключения камеры на иконку ЭТОЙ
				game_Gui.cameraSwitch_Btn.image.sprite = game_Gui.spriteCamera4;

        }
        else if (type == Custom_CameraType.Head)
        {

        	//inactive панели джойстиков на других камерах
				game_Gui.cameraInputsPanel.SetActive(false);
				// The Head branch resets no joystick of its own and reuses spriteCamera1, the same
				// icon as Best.
				game_Gui.cameraFreelookPanel.SetActive(false);
				game_Gui.cameraTopDownPanel.SetActive(false);
				game_Gui.cameraBestPanel.SetActive(false);

				//active панели джойстиков на этой камере
				game_Gui.cameraHeadPanel.SetActive(true);

				//включаем игровые объекты с позиционными маркерами этой камеры
				game_Gui.cameraHead_GameObject.SetActive(true);

				//разрешаем игрочику ходить и рулить ЭТОЙ камерой
				game_Gui.cameraHead.canPlay = true;
				//запрещаем ходить и рулить всеми другими
				game_Gui.cameraFreelook.canPlay = false;
				game_Gui.cameraInputs.canPlay = false;
				game_Gui.cameraTopDown.canPlay = false;
				game_Gui.cameraBest.canPlay = false;

				//выключаем игровые объекты с позиционными маркерами остальных камер
				game_Gui.cameraInputs_GameObject.SetActive(false);
				game_Gui.cameraFreelook_GameObject.SetActive(false);
				game_Gui.cameraTopDown_GameObject.SetActive(false);
				game_Gui.cameraBest_GameObject.SetActive(false);

				//меняем иконку переключения камеры на иконку ЭТОЙ
				game_Gui.cameraSwitch_Btn.image.sprite = game_Gui.spriteCamera1;
        }
	}

	public void Pause()
	{
		// Audio is muted and joysticks reset before the screens swap, so no held input remains
		// active during pause.
		audioBattleManager.MuteAudio();
		ResetJoysticks();

		SetWhichGuiIsOpen(WhichGuiIsOpen.Pause_Gui);
		pause_Gui.SetCanvas(true);
		game_Gui.SetCanvas(false);
		// A time scale of 0 stops scaled time, which freezes physics and anything driven by
		// Time.deltaTime until Resume sets it back to 1.
		Time.timeScale = 0;
		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaClass ads = new AndroidJavaClass("com.crazy.craft.Ads"))
				ads.CallStatic("showInterstitial", "intervalpause");
	}

	void Resume()
	{
		audioBattleManager.UnmuteAudio();

		SetWhichGuiIsOpen(WhichGuiIsOpen.Game_Gui);
		pause_Gui.SetCanvas(false);
		game_Gui.SetCanvas(true);
		// Restores normal time that Pause set to 0; audio is unmuted first.
		Time.timeScale = 1;
	}

	void MainMenu()
	{
		audioBattleManager.StopAudio_Battle();

		// CanQuit marks the main menu as the state where leaving the app is allowed.
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
		gameOver_Gui.SetCanvas(false);
		pause_Gui.SetCanvas(false);
		game_Gui.SetCanvas(false);
		main_Gui.SetCanvas(true);
		// All battle canvases are closed before the level is reset and the design cleared, so the
		// main menu opens on an empty scene.
		gc.Reset();
		level_Manager.SetStartMenu(true);
		level_Manager.SetLevelDesign(LevelDesign.None);
		Menu_GameMode();

        // Time is set back to 1 because this is reachable from the pause screen, where it is 0.
        Time.timeScale = 1;
        if (Application.platform == RuntimePlatform.Android)
            using (AndroidJavaClass ads = new AndroidJavaClass("com.crazy.craft.Ads"))
                ads.CallStatic("showInterstitial", "intervalmainmenu");
    }

    void OpenShop()
	{
		SetConsumablesTexts();
		CacheAds();
		IsRewardedVideo_Available();
		
		shop_Manager.CheckIfBossIsLocked();
	
		// Started and stopped by name, since StopCoroutine(string) only stops coroutines started
		// with the string overload; a second call restarts the fade from the beginning instead of
		// running two fades at once.
		StopCoroutine("OpenShop_CR");
		StartCoroutine("OpenShop_CR");
	}

	IEnumerator OpenShop_CR()
	{	
		// Between marks the transition as in progress until the final line sets Shop_Gui.
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;

		float t = 0;
		// Each frame t grows by deltaTime / 0.3. At 60 fps that is about 0.056 per frame, so about
		// 18 frames per half of the fade; Mathf.Lerp clamps t, so the last step overshooting 1
		// still gives alpha 1.
		float lerpDuration = 0.3f;
		while(t<1)
		{
			// Uses scaled time, so the fade advances only while Time.timeScale is above zero.
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}

		// The canvases and level state change while the overlay is fully opaque, so the swap is
		// hidden.
		main_Gui.SetCanvas(false);
		shop_Gui.SetCanvas(true);
        level_Manager.SetShopMenu(true);
        level_Manager.SetLevelDesign(LevelDesign.Settings);

		t = 0;
		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}
		animation_Gui.SetCanvas(false);	
		SetWhichGuiIsOpen(WhichGuiIsOpen.Shop_Gui);
	}

	void CloseShop()
	{
		StopCoroutine("CloseShop_CR");
		StartCoroutine("CloseShop_CR");
	}

	IEnumerator CloseShop_CR()
	{
		// Same two-stage fade as OpenShop_CR, in reverse: the shop closes, the main menu opens and
		// the level design is cleared.
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;

		float t = 0;
		float lerpDuration = 0.3f;
		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}

		main_Gui.SetCanvas(true);
		shop_Gui.SetCanvas(false);
        level_Manager.SetShopMenu(false);
		level_Manager.SetLevelDesign(LevelDesign.None);

		t = 0;
		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}
		animation_Gui.SetCanvas(false);	
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}


	public void FailBuy(Image tempImage)
	{
		// Not stopped before starting, so quick repeated calls run side by side on the same image.
		StartCoroutine(FailBuy_CR(tempImage));
	}

	IEnumerator FailBuy_CR(Image tempImage)
	{
		Color startColor = Color.white;
		Color targetColor = Color.red;

		float t = 0;
		// Each half takes about 0.15 s of scaled time: the image goes from white to red, then back
		// to white, so the image ends white whatever colour it had before.
		float lerpDuration = 0.15f;

		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			// Color.Lerp clamps t, so the final step lands exactly on red.
			tempImage.color = Color.Lerp(startColor,targetColor,t);
			yield return null;
		}

		t = 0;
		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			tempImage.color = Color.Lerp(targetColor,startColor,t);
			yield return null;
		}
	}

    public void ReadyPressed()
    {
        // The connect request is sent before the connect screen opens; the state stays Between
        // until the connect screen is closed by CancelPressed, OpenMultiplayerSetupArmy or
        // Disconnected.
        connectionScreen.Connect();
        OpenConnectScreen();

        SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
    }

    public void CancelPressed()
    {
        // Aborting returns to the connect screen state, so the player can press Ready again.
        connectionScreen.Abort();
        CloseConnectScreen();

        SetWhichGuiIsOpen(WhichGuiIsOpen.MultiplayerConnect_Gui);
    }

    public void OpenMultiplayerSetupArmy(string playerName, string enemyName)
    {
        // MultiplayerSetTime is called with 80 before the names are stored and the set-up screen
        // opens.
        MultiplayerSetTime(80);

        CloseConnectScreen();

        // The names are kept in fields as well as written to the two texts, so later code can read
        // them.
        this.playerName = playerName;
        this.enemyName = enemyName;

        setUpArmy_Gui.multi_player_Txt.text = playerName;
        setUpArmy_Gui.multi_enemy_Txt.text = enemyName;

        OpenSetUpArmy();

    }

    public void Disconnected()
    {
        // Closes every screen the multiplayer flow might have open, so a disconnect from any point
        // lands on the main menu in the CanQuit state.
        connectionScreen.Disconnect();
        CloseSetUpArmy();
        CloseConnectScreen();

        game_Gui.SetCanvas(false);
        multiplayerConnect_Gui.SetCanvas(false);
        main_Gui.SetCanvas(true);

        SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
    }

    /// <summary>
    /// Same end state as OpenMultiplayerConnect but without the fade, and the state is set at once.
    /// </summary>
    void OpenMultiplayerConnectInstantly()
    {
        SetConsumablesTexts();

        SetMultiplayWinsText();
        SetDailyReward_Btn();

        main_Gui.SetCanvas(false);
        multiplayerConnect_Gui.SetCanvas(true);

        SetWhichGuiIsOpen(WhichGuiIsOpen.MultiplayerConnect_Gui);
    }

	void OpenMultiplayerConnect()
	{
		SetConsumablesTexts();

		SetMultiplayWinsText();
		SetDailyReward_Btn();

		// Restarted by name for the same reason as OpenShop; the reward texts are refreshed before
		// the fade starts.
		StopCoroutine("OpenMultiplayerConnect_CR");
		StartCoroutine("OpenMultiplayerConnect_CR");
	}

	IEnumerator OpenMultiplayerConnect_CR()
	{	
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;

		float t = 0;
		// This fade is a little faster than the shop fade: 0.25 s per half.
		float lerpDuration = 0.25f;
		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}

		main_Gui.SetCanvas(false);
		multiplayerConnect_Gui.SetCanvas(true);


		t = 0;
		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}
		animation_Gui.SetCanvas(false);	
		SetWhichGuiIsOpen(WhichGuiIsOpen.MultiplayerConnect_Gui);
	}

	void CloseMultiplayerConnect()
	{
		// Reverses OpenMultiplayerConnect_CR and ends in the CanQuit state.
		StopCoroutine("CloseMultiplayerConnect_CR");
		StartCoroutine("CloseMultiplayerConnect_CR");
	}

	IEnumerator CloseMultiplayerConnect_CR()
	{
		SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		animation_Gui.SetCanvas(true);
		animation_Gui.thisCanvasGroup.alpha = 0;

		float t = 0;
		float lerpDuration = 0.25f;
		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0,1,t);
			yield return null;
		}

		main_Gui.SetCanvas(true);
		multiplayerConnect_Gui.SetCanvas(false);

		t = 0;
		while(t<1)
		{
			t+=UnityEngine.Time.deltaTime/lerpDuration;
			animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1,0,t);
			yield return null;
		}
		animation_Gui.SetCanvas(false);	
		SetWhichGuiIsOpen(WhichGuiIsOpen.CanQuit);
	}

	void InitUserName()
	{
		// An empty saved name leaves the input field as it is.
		if(PlayerPrefs_Saves.LoadUsername() != string.Empty)
		{
			multiplayerConnect_Gui.userNameInput.text = PlayerPrefs_Saves.LoadUsername();
		}
	}

	void SetUserName()
	{
		// TrimEnd removes only trailing whitespace, so a name made only of spaces is not saved,
		// while a name like " Bob " is saved untrimmed.
		if(multiplayerConnect_Gui.userNameInput.text.TrimEnd().Equals(string.Empty))
		{
			return;
		}

		PlayerPrefs_Saves.SaveUserName(multiplayerConnect_Gui.userNameInput.text);
		// PlayerPrefs.Save writes the change to storage at once instead of waiting for the app to
		// quit.
		PlayerPrefs.Save();
	}

	void SetDateTimeVariables()
	{
		// DateTime.Parse throws a FormatException if the stored text is not a valid date. The
		// three fields set here are the shared state that the countdown coroutine and
		// SetCounterTimeText read.
		referenceTime = DateTime.Parse(PlayerPrefs_Saves.LoadDailyReferenceTime());
		currentDate = DateTime.Now;
		difference = currentDate.Subtract(referenceTime);
	}

	void SetDailyReward_Btn()
	{
		int wins = PlayerPrefs_Saves.LoadDailyWinsMultiplayer();

		// The button is usable only while the info panel is shown (no countdown running) and at
		// least 5 daily wins are stored; for example, 4 wins keeps it disabled.
		if(multiplayerConnect_Gui.infoPanel.activeSelf && wins >=5)
		{
			multiplayerConnect_Gui.dailyReward_Btn.interactable = true;
		}
		else
		{
			multiplayerConnect_Gui.dailyReward_Btn.interactable = false;
		}
	}

	void GetDailyReward()
	{
		PlayerPrefs_Saves.SaveConsumables(500);
		// The reference is midnight of today, not the claim time, so the wait ends at the next
		// midnight. Example: a claim at 15:20 gives a reference of 00:00 today and 8 h 40 min
		// left.
		PlayerPrefs_Saves.SaveDailyReferenceTime(new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,0,0,0,0));
		// Wins are reset so the stars start empty for the next day.
		PlayerPrefs_Saves.SaveDailyWinsMultiplayer(0);

		PlayerPrefs.Save();

		// true shows the countdown panel and hides the info panel and the exclamation image.
		SetRewardPanels(true);

		multiplayerConnect_Gui.dailyReward_Btn.interactable = false;

		SetConsumablesTexts();
		// The shared time fields must be refreshed before SetCounterTimeText, which reads
		// referenceTime and currentDate.
		SetDateTimeVariables();
		SetStarImages();
		SetCounterTimeText();
		if (Application.platform == RuntimePlatform.Android)
			using (AndroidJavaClass ads = new AndroidJavaClass("com.crazy.craft.Ads"))
				ads.CallStatic("showInterstitial", "mediareward");
	}


	void SetDailyRewardPanels()
	{
		StopCoroutine("SetDailyRewardPanels_CR");
		StartCoroutine("SetDailyRewardPanels_CR");
	}

	IEnumerator SetDailyRewardPanels_CR()
	{
		// One WaitForSeconds object is reused for every pass; it waits in scaled time, so the loop
		// also stops while Time.timeScale is 0.
		WaitForSeconds waitTime = new WaitForSeconds(1);

		// Loops until stopped by name in SetDailyRewardPanels, checking about once a second.
		while(true)
		{
			currentDate = DateTime.Now;
			difference = currentDate.Subtract(referenceTime);

			// Once 24 hours have passed since the reference midnight, the countdown panel is
			// swapped for the info panel, and only if the countdown is still showing, so the swap
			// happens once.
			if(difference.TotalHours >= 24) //старт
			{
				if(multiplayerConnect_Gui.counterPanel.activeSelf)
				{
					SetRewardPanels(false);
				}
			}
			else
			{
				// Under 24 hours the countdown text is refreshed each pass from the currentDate
				// set just above.
				SetCounterTimeText();
			}

			yield return waitTime;
		}
	}

	void SetRewardPanels(bool state)
	{
		multiplayerConnect_Gui.counterPanel.SetActive(state);
		// The two panels are always set to opposite states, and the exclamation image follows the
		// info panel.
		multiplayerConnect_Gui.infoPanel.SetActive(!state);


		multiplayerConnect_Gui.exclamationImg.SetActive(!state);
	}

	void SetCounterTimeText()
	{
		// The deadline is one day after the reference. For a reference of 00:00 and a current time
		// of 18:56:58, 5 h 3 min 2 s remain.
		DateTime referenceDate = referenceTime.AddDays(1);

		TimeSpan timeLeft = referenceDate.Subtract(currentDate);

		// A negative remaining time leaves the text unchanged.
		if(timeLeft.Ticks >= 0)
		{
			// The remaining ticks are shown as a time of day, which works because the gap is under
			// one day: 5 h 3 min 2 s shows as "05:03:02".
			multiplayerConnect_Gui.dailyRewardWait_Txt.text = string.Empty + new DateTime(timeLeft.Ticks).ToString("HH:mm:ss");
		}
	}

	void CheckAddDailyWinMultiplayer()
	{

		// A win is counted only while the info panel is shown, so wins during the countdown after
		// a claim do not add up.
		if(multiplayerConnect_Gui.infoPanel.activeSelf)
		{
			PlayerPrefs_Saves.SaveDailyWinsMultiplayer(PlayerPrefs_Saves.LoadDailyWinsMultiplayer()+1);
			PlayerPrefs.Save();

			// The stars are refreshed at once so the new win appears without reopening the screen.
			SetStarImages();
		}
	}

	void SetStarImages()
	{
		// The stored win count decides how many stars are lit.
		int starIndex = PlayerPrefs_Saves.LoadDailyWinsMultiplayer();

		int length = multiplayerConnect_Gui.StarImages.Length;

		//Update all the images as starOff
		for (int i = 0; i < length; i++)
		{
			// All stars are cleared first, so a lower count after a reset also turns off stars
			// that were lit before.
			multiplayerConnect_Gui.StarImages[i].sprite = multiplayerConnect_Gui.star_Off;
		}


		int j;
		// Stops at whichever is reached first, the win count or the number of images. With 7 wins
		// and 5 images all 5 are lit; with 0 or fewer wins none are.
		for (j = 0; j < starIndex && j!=length; j++)
		{
			multiplayerConnect_Gui.StarImages[j].sprite = multiplayerConnect_Gui.star_On;
		}

	}

}
