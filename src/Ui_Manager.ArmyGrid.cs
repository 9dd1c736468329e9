/*
 * Builds and runs the army set-up screen: a 2×2 grid of quadrant buttons for each side, each
 * opening a sides×sides grid of troop slots, plus the level selector, the gold and troop counters
 * and the move into battle. Slot clicks go to ButtonsEvent, which checks gold, troop count and
 * boss limits against level_Manager, updates the slot and counters, plays a sound and, in
 * multiplayer, sends the change. Opening or closing a quadrant runs a three-step tween chain
 * (shrink, swap panel, grow) that locks the canvas until it ends. PlayerChildRects and
 * EnemyChildRects, filled by the Init methods, are where each quadrant panel is docked when
 * closed, so those Init methods must run before any close call does work.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public partial class Ui_Manager : MonoBehaviour
{
	/// <summary>
	/// Pins a slot to its parent's top-left corner, where its position was computed from.
	/// </summary>
	private void SetAnchors(RectTransform rect)
	{
		rect.anchorMin = new Vector2(0f, 1f);
		rect.anchorMax = new Vector2(0f, 1f);
	}

	/// <summary>
	/// Moves a quadrant panel into parent and stretches it to fill it: anchors 0 to 1 with zero
	/// sizeDelta, and worldPositionStays false so the old world position is dropped. state is true
	/// when docking into the large ButtonsRect and false when docking back into a quadrant button,
	/// where the panel is shown inside the button and must not take the button's clicks.
	/// SetAsFirstSibling draws it before the parent's other children, so it sits behind them.
	/// </summary>
	private void SetButtonsParent(RectTransform rect, CanvasGroup group, RectTransform parent, bool state)
	{
		rect.SetParent(parent, false);
		group.interactable = state;
		group.blocksRaycasts = state;
		rect.anchorMin = Vector2.zero;
		rect.anchorMax = Vector2.one;
		rect.sizeDelta = Vector2.zero;
		rect.SetAsFirstSibling();
	}
	
	/// <summary>
	/// Last step of both the player and enemy close chains; gives back input and the level arrows
	/// that the matching open chain hid.
	/// </summary>
	private void EndCloseToggles()
	{
		this.setUpArmy_Gui.thisCanvasGroup.interactable = true;
		this.setUpArmy_Gui.nextLevel_Btn.gameObject.SetActive(true);
		this.setUpArmy_Gui.previousLevel_Btn.gameObject.SetActive(true);
	}
	
	private void ResetArmies()
	{
		// The level's gold and troop allowances are reloaded before any buttons are cleared or
		// counters rebuilt.
		this.level_Manager.GetAvailableValues();
		if (this.level_Manager.gameMode == GameMode.StoryMode)
		{
			this.level_Manager.ResetPlayerButtons();
		}
		if (this.level_Manager.gameMode == GameMode.Custom)
		{
			// In Custom only the side whose panel is currently shown is cleared, with its army
			// value reset; the other side keeps its troops.
			if (this.setUpArmy_Gui.ButtonsPanel.activeInHierarchy)
			{
				this.level_Manager.ResetPlayerButtons();
				this.ResetBlueArmyGoldCustom();
			}
			else if (this.setUpArmy_Gui.EnemyButtonsPanel.activeInHierarchy)
			{
				this.level_Manager.ResetEnemyButtons();
				this.ResetRedArmyGoldCustom();
			}
			this.level_Manager.SetCountersValuesCustom();
		}
		if (this.level_Manager.gameMode == GameMode.Multiplayer)
		{
			this.level_Manager.ResetPlayerButtons();
			this.level_Manager.ResetPlayerGoldMultiplayer();
			// Tells the other player the army was cleared, after the local slots and gold are
			// reset.
			this.multiplayerController.Send_ClearArmy();
		}
		// The level design is applied after the buttons are reset, once for the current mode.
		if (this.level_Manager.gameMode == GameMode.StoryMode)
		{
			this.level_Manager.SetLevelDesign(this.level_Manager.LevelsValues[this.level_Manager.levelIndex].design);
		}
		else if (this.level_Manager.gameMode == GameMode.Custom)
		{
			this.level_Manager.SetLevelDesignCustom();
		}
		else if (this.level_Manager.gameMode == GameMode.Multiplayer)
		{
			this.level_Manager.SetLevelDesignMultiplayer();
		}
		this.SetLevelButtons();
		this.SetAvailableTexts();
		this.SetAvailableTextsMultiplayer();
		// Both sides' quadrant panels are docked back without animation, so the screen returns to
		// the quadrant choice.
		this.ClosePlayerTogglesInstantly();
		this.CloseEnemyTogglesInstantly();
	}

	/// <summary>
	/// Handles a click on a troop slot: removes the troop if the slot is filled, otherwise tries to
	/// place the selected level_Manager.armyValue. previousResult latches the first successful
	/// action while it is None; while it holds AddTroop filled slots are ignored, and while it
	/// holds RemoveTroop empty ones are, so a run of calls only adds or only removes. A call that
	/// does neither leaves eventResultTroop as None and plays no sound.
	/// </summary>
	[HideInInspector]
	public void ButtonsEvent(ButtonArmyValues tempValue)
	{
		Ui_Manager.EventResultTroop eventResultTroop = Ui_Manager.EventResultTroop.None;
		int troopPrice = 0;
		bool hasTroop = tempValue.armyImage.IsActive();
		bool frontState = true;
		if (this.level_Manager.gameMode == GameMode.Custom)
		{
			frontState = false;
		}
		if (hasTroop && (this.previousResult == Ui_Manager.EventResultTroop.RemoveTroop || this.previousResult == Ui_Manager.EventResultTroop.None))
		{
			// Sent before armyValue is cleared below, so the message still carries the troop type
			// being removed.
			if (this.level_Manager.gameMode == GameMode.Multiplayer)
			{
				this.multiplayerController.Send_Troop((int)tempValue.quadID, (int)tempValue.armyValue, tempValue.column, tempValue.row, false);
			}
			eventResultTroop = Ui_Manager.EventResultTroop.RemoveTroop;
			// The refund is the price stored in the slot when it was filled, not the current
			// selection's price.
			troopPrice = tempValue.returnMoney;
			this.level_Manager.SetAvailableGold(tempValue.returnMoney);
			// Freeing a slot gives one troop back to the allowance.
			this.level_Manager.SetAvailableArmy(1);
			this.level_Manager.SetCountersValues(-1, frontState, tempValue.armyValue);
			// The slot is emptied fully so a later click sees hasTroop false and returnMoney 0.
			tempValue.armyImage.gameObject.SetActive(false);
			tempValue.armyImage.sprite = null;
			tempValue.armyValue = Army.None;
			tempValue.returnMoney = 0;
			this.SetAvailableTexts();
			this.SetAvailableTextsMultiplayer();
		}
		else if (!hasTroop && (this.previousResult == Ui_Manager.EventResultTroop.AddTroop || this.previousResult == Ui_Manager.EventResultTroop.None))
		{
			// These check values may be overridden by the mode blocks below before the single test
			// further down.
			int priceValue = this.level_Manager.priceValue;
			int goldLeft = this.level_Manager.availableGold - priceValue;
			int armyLeft = this.level_Manager.availableArmy;
			bool canAddTroop = this.level_Manager.CanAddMoreTroops();
			// Custom mode skips the gold and troop-count checks. Price is forced to 0, so nothing
			// is deducted, but troopPrice below still records the real price for SetArmiesGoldCustom.
			if (this.level_Manager.gameMode == GameMode.Custom)
			{
				goldLeft = 0;
				priceValue = 0;
				armyLeft = 1;
				canAddTroop = true;
			}
			// Multiplayer checks the player's own pool, tempUserAvailableGold, and ignores the
			// troop allowance, but canAddTroop still comes from CanAddMoreTroops. Example: pool
			// 100 and price 120 give goldLeft -20, so the add fails.
			if (this.level_Manager.gameMode == GameMode.Multiplayer)
			{
				goldLeft = this.level_Manager.tempUserAvailableGold - priceValue;
				armyLeft = 1;
			}
			// Level creation lifts the limits the same way Custom does, whatever gameMode is.
			if (this.level_Manager.CreateLevels)
			{
				goldLeft = 0;
				priceValue = 0;
				armyLeft = 1;
				canAddTroop = true;
			}
			// Runs after the Custom and CreateLevels overrides, so the boss rule can still refuse
			// a troop in those cases. Whether the player panel is shown tells it which team is
			// being edited.
			if (!this.level_Manager.CanAddBossEachTeamCustom(this.level_Manager.armyValue, this.setUpArmy_Gui.ButtonsPanel.activeSelf))
			{
				canAddTroop = false;
			}
			// Exact spending is allowed. For example, gold 50 and price 50 gives goldLeft = 0, which
			// passes.
			if (goldLeft >= 0 && armyLeft > 0 && canAddTroop)
			{
				eventResultTroop = Ui_Manager.EventResultTroop.AddTroop;
				// troopPrice and returnMoney take the real price, not the local priceValue that
				// Custom may have zeroed, so a later removal passes that same amount back and
				// SetArmiesGoldCustom counts it.
				troopPrice = this.level_Manager.priceValue;
				this.level_Manager.SetAvailableGold(-priceValue);
				this.level_Manager.SetAvailableArmy(-1);
				this.level_Manager.SetCountersValues(1, frontState, this.level_Manager.armyValue);
				tempValue.armyImage.gameObject.SetActive(true);
				tempValue.armyImage.sprite = this.level_Manager.spriteValue;
				tempValue.armyValue = this.level_Manager.armyValue;
				tempValue.returnMoney = this.level_Manager.priceValue;
				// Sent after armyValue is set so the message carries the new troop type.
				if (this.level_Manager.gameMode == GameMode.Multiplayer)
				{
					this.multiplayerController.Send_Troop((int)tempValue.quadID, (int)tempValue.armyValue, tempValue.column, tempValue.row, true);
				}
				this.SetAvailableTexts();
				this.SetAvailableTextsMultiplayer();
			}
			else
			{
				eventResultTroop = Ui_Manager.EventResultTroop.FailAddTroop;
			}
		}
		if (eventResultTroop == Ui_Manager.EventResultTroop.AddTroop)
		{
			this.audio_Manager.AddTroop();
		}
		else if (eventResultTroop == Ui_Manager.EventResultTroop.RemoveTroop)
		{
			this.audio_Manager.RemoveTroop();
		}
		else if (eventResultTroop == Ui_Manager.EventResultTroop.FailAddTroop)
		{
			this.audio_Manager.FailAddTroop();
		}
		// This runs for every outcome, including None and FailAddTroop, with troopPrice = 0 when nothing
		// changed.
		this.SetArmiesGoldCustom(troopPrice, eventResultTroop);
		// Only the first successful action of a run is kept; a later FailAddTroop or None never
		// changes the latch.
		if (this.previousResult == Ui_Manager.EventResultTroop.None && (eventResultTroop == Ui_Manager.EventResultTroop.AddTroop || eventResultTroop == Ui_Manager.EventResultTroop.RemoveTroop))
		{
			this.previousResult = eventResultTroop;
		}
	}
	
	private void PlayFirstIncompleteLevel()
	{
		// SetTargetLevel moves levelIndex first, so the values and design below are loaded for the
		// new level.
		this.level_Manager.SetTargetLevel();
		this.level_Manager.GetAvailableValues();
		this.level_Manager.SetLevelDesign(this.level_Manager.LevelsValues[this.level_Manager.levelIndex].design);
		this.SetLevelButtons();
		this.SetAvailableTexts();
	}
	
	/// <summary>
	/// Shows the locked panel when the current level index is beyond the saved progress.
	/// </summary>
	public void CheckCanOpenLockPanel()
	{
		int targetIndex = this.level_Manager.levelIndex;
		bool canStart = this.CheckCanStartLevel(targetIndex);
		this.setUpArmy_Gui.LockedPanel.SetActive(!canStart);
	}
	
	/// <summary>
	/// Called when the player confirms the set-up; starts only when each side that needs troops has
	/// some. Story also requires the level to be unlocked and otherwise jumps to the target level;
	/// Multiplayer marks the player ready instead of starting.
	/// </summary>
	private void CheckCanStartGame()
	{
		if (this.level_Manager.gameMode == GameMode.StoryMode)
		{
			int targetIndex = this.level_Manager.levelIndex;
			if (this.CheckCanStartLevel(targetIndex))
			{
				if (this.level_Manager.CountActiveArmyPlayer() > 0)
				{
					// Recorded only when the battle really starts.
					this.level_Manager.lastPlayedLevelIndex = this.level_Manager.levelIndex;
					this.StartGame();
				}
				else
				{
					this.OpenMessage("先添加一些部队！");
				}
			}
			else
			{
				// A locked level is swapped for the target level and the screen is rebuilt for it.
				this.level_Manager.SetTargetLevel();
				this.level_Manager.GetAvailableValues();
				this.level_Manager.SetLevelDesign(this.level_Manager.LevelsValues[this.level_Manager.levelIndex].design);
				this.OpenMessage("先完成之前的关卡");
				this.SetLevelButtons();
				this.SetAvailableTexts();
			}
		}
		else if (this.level_Manager.gameMode == GameMode.Custom)
		{
			if (this.level_Manager.CountActiveArmyPlayer() > 0 && this.level_Manager.CountActiveArmyEnemy() > 0)
			{
				this.StartGame();
			}
			else if (this.level_Manager.CountActiveArmyPlayer() == 0 && this.level_Manager.CountActiveArmyEnemy() == 0)
			{
				this.OpenMessage("先添加一些部队！");
			}
			else if (this.level_Manager.CountActiveArmyPlayer() == 0)
			{
				this.OpenMessage("蓝军没有军队！");
			}
			else if (this.level_Manager.CountActiveArmyEnemy() == 0)
			{
				this.OpenMessage("红军没有军队！");
			}
		}
		else if (this.level_Manager.gameMode == GameMode.Multiplayer)
		{
			if (this.level_Manager.CountActiveArmyPlayer() > 0)
			{
				this.MultiplayerPlayerReady();
			}
			else
			{
				this.OpenMessage("先添加一些部队！");
			}
		}
	}

	/// <summary>
	/// A level is open when its index does not exceed the saved value. Example: with a saved value
	/// of 3, indices 0 to 3 pass and 4 is refused.
	/// </summary>
	private bool CheckCanStartLevel(int targetIndex)
	{
		bool result = true;
		int levelsCompleted = PlayerPrefs_Saves.LoadLevelsCompleted();
		if (targetIndex > levelsCompleted)
		{
			result = false;
		}
		return result;
	}
	
	private void StartGame()
	{
		this.audioBattleManager.UnmuteAudio();
		// Stopping by name first keeps only one transition running if start is pressed twice.
		base.StopCoroutine("StartGame_CR");
		base.StartCoroutine("StartGame_CR");
	}

	/// <summary>
	/// The overlay covers the screen while the set-up screen gives way to the battle.
	/// </summary>
	private IEnumerator StartGame_CR()
	{
		this.SetWhichGuiIsOpen(WhichGuiIsOpen.Between);
		this.animation_Gui.SetCanvas(true);
		this.animation_Gui.thisCanvasGroup.alpha = 0f;
		// t runs from 0 to 1 over lerpDuration seconds; at 60 frames per second each step adds
		// about 0.067, so a fade takes about 15 frames. The last step may push t past 1, which
		// Lerp clamps to full alpha.
		float t = 0f;
		float lerpDuration = 0.25f;
		while (t < 1f)
		{
			t += Time.deltaTime / lerpDuration;
			this.animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(0f, 1f, t);
			yield return null;
		}
		// The canvases are swapped and the armies spawned only while the overlay is fully opaque.
		this.setUpArmy_Gui.SetCanvas(false);
		this.game_Gui.SetCanvas(true);
		this.game_Gui.thisCanvasGroup.alpha = 1f;
		this.StartGameMode();
		this.ChangeCamera(Custom_CameraType.Best);
		// Same fade in reverse, from opaque back to clear.
		t = 0f;
		while (t < 1f)
		{
			t += Time.deltaTime / lerpDuration;
			this.animation_Gui.thisCanvasGroup.alpha = Mathf.Lerp(1f, 0f, t);
			yield return null;
		}
		this.animation_Gui.SetCanvas(false);
		// A battle that ended at once has begun its game over, which keeps its own state.
		if (this.gc.isPlaying)
		{
			this.SetWhichGuiIsOpen(WhichGuiIsOpen.Game_Gui);
		}
	}

	private void SetAvailableTexts()
	{
		// levelIndex is zero-based, so index 0 shows as level 1.
		this.setUpArmy_Gui.level_Txt.text = "关卡 " + (this.level_Manager.levelIndex + 1);
		this.setUpArmy_Gui.availableGold_Txt.text = string.Empty + this.level_Manager.availableGold;
		this.setUpArmy_Gui.availableArmy_Txt.text = string.Empty + this.level_Manager.availableArmy;
	}

	/// <summary>
	/// In multiplayer, the gold left to each player.
	/// </summary>
	public void SetAvailableTextsMultiplayer()
	{
		if (this.level_Manager.gameMode != GameMode.Multiplayer)
		{
			return;
		}
		this.setUpArmy_Gui.multi_playerGold_Txt.text = string.Empty + this.level_Manager.tempUserAvailableGold;
		this.setUpArmy_Gui.multi_enemyGold_Txt.text = string.Empty + this.level_Manager.tempEnemyAvailableGold;
	}

	/// <summary>
	/// In a custom battle, the value of the army being edited follows its troops.
	/// </summary>
	private void SetArmiesGoldCustom(int troopPrice, Ui_Manager.EventResultTroop result)
	{
		// Only successful adds and removes in Custom change the army values; everything else
		// returns before touching the texts.
		if (this.level_Manager.gameMode != GameMode.Custom || (result != Ui_Manager.EventResultTroop.AddTroop && result != Ui_Manager.EventResultTroop.RemoveTroop))
		{
			return;
		}
		if (result == Ui_Manager.EventResultTroop.RemoveTroop)
		{
			troopPrice = -troopPrice;
		}
		// The shown panel decides the side: player panel active means the blue army, otherwise
		// red. Example: adding a troop priced 30 then removing it takes blue from 0 to 30 and back
		// to 0.
		if (this.setUpArmy_Gui.ButtonsPanel.activeSelf)
		{
			this.blueArmyGoldCustom += troopPrice;
		}
		else
		{
			this.redArmyGoldCustom += troopPrice;
		}
		this.setUpArmy_Gui.blueArmyGold_Txt.text = string.Empty + this.blueArmyGoldCustom;
		this.setUpArmy_Gui.redArmyGold_Txt.text = string.Empty + this.redArmyGoldCustom;
	}

	private void ResetBlueArmyGoldCustom()
	{
		this.blueArmyGoldCustom = 0;
		this.setUpArmy_Gui.blueArmyGold_Txt.text = "0";
	}

	private void ResetRedArmyGoldCustom()
	{
		this.redArmyGoldCustom = 0;
		this.setUpArmy_Gui.redArmyGold_Txt.text = "0";
	}
	
	private void StartGameMode()
	{
		// Story takes the enemy army from the level's fixed set-up; Custom and Multiplayer first
		// call SetEnemyArmyValues to fill EnemyArmyValues, then spawn that. The player army is
		// spawned last in each of the three modes.
		if (this.level_Manager.gameMode == GameMode.StoryMode)
		{
			int levelIndex = this.level_Manager.levelIndex;
			this.level_Manager.SpawnEnemyArmy(this.level_Manager.LevelsValues[levelIndex].levelSetUp.ArmySetUp);
			this.level_Manager.SpawnPlayerArmy();
		}
		else if (this.level_Manager.gameMode == GameMode.Custom)
		{
			this.level_Manager.SetEnemyArmyValues();
			this.level_Manager.SpawnEnemyArmy(this.level_Manager.EnemyArmyValues);
			this.level_Manager.SpawnPlayerArmy();
		}
		else if (this.level_Manager.gameMode == GameMode.Multiplayer)
		{
			this.level_Manager.SetEnemyArmyValues();
			this.level_Manager.SpawnEnemyArmy(this.level_Manager.EnemyArmyValues);
			this.level_Manager.SpawnPlayerArmy();
		}
	}
	
	/// <summary>
	/// Builds the player's four quadrant buttons in a fixed 2×2 grid with no gap. Column i and row
	/// j map to BackTop (0,0), BackBottom (0,1), FrontTop (1,0) and FrontBottom (1,1), and each
	/// button's first child is added to PlayerChildRects in that same order, which
	/// ClosePlayerTogglesPanels relies on.
	/// </summary>
	private void InitSelectQuadButtons()
	{
		int sides = 2;
		float offset = 0f;
		float width = this.setUpArmy_Gui.SizeButtons.x / sides - offset;
		float height = this.setUpArmy_Gui.SizeButtons.y / sides - offset;
		// Positions are cell centres measured from the parent's top-left, with y going down.
		// Example: SizeButtons 400×300 gives 200×150 cells centred at (100,-75), (100,-225),
		// (300,-75) and (300,-225).
		float x = width / 2f + offset / 2f;
		float y = -height / 2f - offset / 2f;
		for (int i = 0; i < sides; i++)
		{
			for (int j = 0; j < sides; j++)
			{
				GameObject buttonObject = UnityEngine.Object.Instantiate(this.setUpArmy_Gui.ButtonSample);
				buttonObject.transform.SetParent(this.setUpArmy_Gui.SelectQuadButtons.transform, true);
				buttonObject.SetActive(true);
				buttonObject.name = "Button Column " + i + " Row " + j;
				Button button = buttonObject.GetComponent<Button>();
				// Each button plays the click sound, then its own listener below sets the quadrant
				// and starts the open chain.
				button.onClick.AddListener(delegate
				{
					this.audio_Manager.MenuClick();
				});
				if (i == 0)
				{
					if (j == 0)
					{
						button.onClick.AddListener(delegate
						{
							this.level_Manager.quadValue = QuadID.BackTop;
							this.BeginPlayerOpenToggles();
						});
					}
					else if (j == 1)
					{
						button.onClick.AddListener(delegate
						{
							this.level_Manager.quadValue = QuadID.BackBottom;
							this.BeginPlayerOpenToggles();
						});
					}
				}
				else if (i == 1)
				{
					if (j == 0)
					{
						button.onClick.AddListener(delegate
						{
							this.level_Manager.quadValue = QuadID.FrontTop;
							this.BeginPlayerOpenToggles();
						});
					}
					else if (j == 1)
					{
						button.onClick.AddListener(delegate
						{
							this.level_Manager.quadValue = QuadID.FrontBottom;
							this.BeginPlayerOpenToggles();
						});
					}
				}
				RectTransform rect = buttonObject.GetComponent<RectTransform>();
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				rect.localPosition = new Vector3(x, y, 0f);
				this.SetAnchors(rect);
				y -= height + offset;
				this.PlayerChildRects.Add(rect.GetChild(0).GetComponent<RectTransform>());
			}
			x += width + offset;
			// y starts again at the top row for the next column.
			y = -height / 2f - offset / 2f;
		}
	}
	
	/// <summary>
	/// Builds one player quadrant's sides×sides troop slots inside SideToggles and registers each
	/// slot's ButtonArmyValues on its ArmyButton and in ButtonsPlayerValues.
	/// </summary>
	private void InitButtonsArmy(GameObject SideToggles, QuadID tempQuadID)
	{
		int sides = this.level_Manager.sides;
		float offset = this.level_Manager.offsetButtons;
		// Each cell is reduced by offset and the first centre shifted by half of it, leaving half
		// a gap on each side. Example: size 300, sides 3, offset 6 gives 94-wide cells centred at
		// 50, 150 and 250.
		float width = this.setUpArmy_Gui.SizeButtons.x / sides - offset;
		float height = this.setUpArmy_Gui.SizeButtons.y / sides - offset;
		float x = width / 2f + offset / 2f;
		float y = -height / 2f - offset / 2f;
		for (int i = 0; i < sides; i++)
		{
			for (int j = 0; j < sides; j++)
			{
				GameObject buttonObject = UnityEngine.Object.Instantiate(this.setUpArmy_Gui.ButtonArmySample);
				buttonObject.transform.SetParent(SideToggles.transform, true);
				buttonObject.SetActive(true);
				buttonObject.name = "Button Column " + i + " Row " + j;
				Button button = buttonObject.GetComponent<Button>();
				ButtonArmyValues buttonArmyValues = new ButtonArmyValues();
				buttonArmyValues.button = button;
				// The slot's troop image is the button's first child; ButtonsEvent reads its
				// active state to tell whether the slot is filled.
				buttonArmyValues.armyImage = button.transform.GetChild(0).GetComponent<Image>();
				buttonArmyValues.armyValue = Army.None;
				buttonArmyValues.returnMoney = 0;
				buttonArmyValues.quadID = tempQuadID;
				// column and row go into the multiplayer messages together with quadID.
				buttonArmyValues.column = i;
				buttonArmyValues.row = j;
				buttonObject.GetComponent<ArmyButton>().buttonArmyValues = buttonArmyValues;
				this.level_Manager.ButtonsPlayerValues.Add(buttonArmyValues);
				RectTransform rect = buttonObject.GetComponent<RectTransform>();
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				rect.localPosition = new Vector3(x, y, 0f);
				this.SetAnchors(rect);
				y -= height + offset;
			}
			x += width + offset;
			y = -height / 2f - offset / 2f;
		}
	}
	
	/// <summary>
	/// Story refuses to open a quadrant for a locked level and refreshes the level texts; Custom
	/// and Multiplayer always allow it. Any other mode returns false.
	/// </summary>
	private bool CheckBeginPlayerOpenToggles()
	{
		bool result = false;
		if (this.level_Manager.gameMode == GameMode.StoryMode)
		{
			int targetIndex = this.level_Manager.levelIndex;
			if (this.CheckCanStartLevel(targetIndex))
			{
				result = true;
			}
			else
			{
				this.OpenMessage("先完成之前的关卡");
				this.SetLevelButtons();
				this.SetAvailableTexts();
			}
		}
		else if (this.level_Manager.gameMode == GameMode.Custom)
		{
			result = true;
		}
		else if (this.level_Manager.gameMode == GameMode.Multiplayer)
		{
			result = true;
		}
		return result;
	}
	
	/// <summary>
	/// Runs from a quadrant click after quadValue is set. Input and the level arrows stay off until
	/// the chain ends in EndPlayerOpenToggles.
	/// </summary>
	private void BeginPlayerOpenToggles()
	{
		if (!this.CheckBeginPlayerOpenToggles())
		{
			return;
		}
		this.setUpArmy_Gui.thisCanvasGroup.interactable = false;
		this.setUpArmy_Gui.nextLevel_Btn.gameObject.SetActive(false);
		this.setUpArmy_Gui.previousLevel_Btn.gameObject.SetActive(false);
		// DOKill(false) drops a running tween without completing it, so the OnComplete step of an
		// earlier chain does not run as well.
		this.setUpArmy_Gui.ButtonsRect.DOKill(false);
		this.setUpArmy_Gui.ButtonsRect.DOScale(new Vector3(0f, 0f, 0f), this.time).SetEase(Ease.InBack).OnComplete(delegate
		{
			this.MiddlePlayerOpenToggles();
		});
	}
	
	/// <summary>
	/// Runs with ButtonsRect scaled to zero, so hiding the quadrant buttons and docking the chosen
	/// panel happen while nothing is visible.
	/// </summary>
	private void MiddlePlayerOpenToggles()
	{
		this.setUpArmy_Gui.SelectQuadButtons.SetActive(false);
		this.SetPlayerTogglePanel();
		this.setUpArmy_Gui.ButtonsRect.DOKill(false);
		this.setUpArmy_Gui.ButtonsRect.DOScale(new Vector3(1f, 1f, 1f), this.time).SetEase(Ease.OutBack).OnComplete(delegate
		{
			this.EndPlayerOpenToggles();
		});
	}
	
	/// <summary>
	/// The close button is shown only now, so closing cannot start halfway through an open.
	/// </summary>
	private void EndPlayerOpenToggles()
	{
		this.setUpArmy_Gui.thisCanvasGroup.interactable = true;
		this.setUpArmy_Gui.closeToggles_Btn.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Reverse of the open chain: shrink, dock every panel back into its quadrant button, grow,
	/// then EndCloseToggles.
	/// </summary>
	private void BeginPlayerCloseToggles()
	{
		this.setUpArmy_Gui.thisCanvasGroup.interactable = false;
		this.setUpArmy_Gui.closeToggles_Btn.gameObject.SetActive(false);
		this.setUpArmy_Gui.ButtonsRect.DOKill(false);
		this.setUpArmy_Gui.ButtonsRect.DOScale(new Vector3(0f, 0f, 0f), this.time).SetEase(Ease.InBack).OnComplete(delegate
		{
			this.MiddlePlayerCloseToggles();
		});
	}
	
	private void MiddlePlayerCloseToggles()
	{
		this.setUpArmy_Gui.SelectQuadButtons.SetActive(true);
		this.ClosePlayerTogglesPanels();
		this.setUpArmy_Gui.ButtonsRect.DOKill(false);
		this.setUpArmy_Gui.ButtonsRect.DOScale(new Vector3(1f, 1f, 1f), this.time).SetEase(Ease.OutBack).OnComplete(delegate
		{
			this.EndCloseToggles();
		});
	}
	
	/// <summary>
	/// Docks only the panel matching quadValue into ButtonsRect with input on; the others stay in
	/// their quadrant buttons.
	/// </summary>
	private void SetPlayerTogglePanel()
	{
		if (this.level_Manager.quadValue == QuadID.BackTop)
		{
			this.SetButtonsParent(this.setUpArmy_Gui.BackTopButtonsRect, this.setUpArmy_Gui.BackTopButtonsGroup, this.setUpArmy_Gui.ButtonsRect, true);
		}
		else if (this.level_Manager.quadValue == QuadID.BackBottom)
		{
			this.SetButtonsParent(this.setUpArmy_Gui.BackBottomButtonsRect, this.setUpArmy_Gui.BackBottomButtonsGroup, this.setUpArmy_Gui.ButtonsRect, true);
		}
		else if (this.level_Manager.quadValue == QuadID.FrontTop)
		{
			this.SetButtonsParent(this.setUpArmy_Gui.FrontTopButtonsRect, this.setUpArmy_Gui.FrontTopButtonsGroup, this.setUpArmy_Gui.ButtonsRect, true);
		}
		else if (this.level_Manager.quadValue == QuadID.FrontBottom)
		{
			this.SetButtonsParent(this.setUpArmy_Gui.FrontBottomButtonsRect, this.setUpArmy_Gui.FrontBottomButtonsGroup, this.setUpArmy_Gui.ButtonsRect, true);
		}
	}
	
	/// <summary>
	/// Returns before the quadrant buttons exist. Indices 0 to 3 follow the order
	/// InitSelectQuadButtons added them: BackTop, BackBottom, FrontTop, FrontBottom.
	/// </summary>
	private void ClosePlayerTogglesPanels()
	{
		if (this.PlayerChildRects.Count == 0)
		{
			return;
		}
		this.SetButtonsParent(this.setUpArmy_Gui.BackTopButtonsRect, this.setUpArmy_Gui.BackTopButtonsGroup, this.PlayerChildRects[0], false);
		this.SetButtonsParent(this.setUpArmy_Gui.BackBottomButtonsRect, this.setUpArmy_Gui.BackBottomButtonsGroup, this.PlayerChildRects[1], false);
		this.SetButtonsParent(this.setUpArmy_Gui.FrontTopButtonsRect, this.setUpArmy_Gui.FrontTopButtonsGroup, this.PlayerChildRects[2], false);
		this.SetButtonsParent(this.setUpArmy_Gui.FrontBottomButtonsRect, this.setUpArmy_Gui.FrontBottomButtonsGroup, this.PlayerChildRects[3], false);
	}
	
	/// <summary>
	/// Same end state as the animated close, without tweens; it leaves the canvas interactable flag
	/// as it is.
	/// </summary>
	private void ClosePlayerTogglesInstantly()
	{
		this.setUpArmy_Gui.closeToggles_Btn.gameObject.SetActive(false);
		this.setUpArmy_Gui.SelectQuadButtons.SetActive(true);
		this.ClosePlayerTogglesPanels();
		this.setUpArmy_Gui.nextLevel_Btn.gameObject.SetActive(true);
		this.setUpArmy_Gui.previousLevel_Btn.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Enemy quadrants are laid out mirrored: column 0 holds FrontTop and FrontBottom, column 1
	/// BackTop and BackBottom, so EnemyChildRects is filled in the order FrontTop, FrontBottom,
	/// BackTop, BackBottom.
	/// </summary>
	private void InitEnemySelectQuadButtons()
	{
		int sides = 2;
		float offset = 0f;
		float width = this.setUpArmy_Gui.SizeButtons.x / sides - offset;
		float height = this.setUpArmy_Gui.SizeButtons.y / sides - offset;
		float x = width / 2f + offset / 2f;
		float y = -height / 2f - offset / 2f;
		for (int i = 0; i < sides; i++)
		{
			for (int j = 0; j < sides; j++)
			{
				GameObject buttonObject = UnityEngine.Object.Instantiate(this.setUpArmy_Gui.ButtonSample);
				buttonObject.transform.SetParent(this.setUpArmy_Gui.EnemySelectQuadButtons.transform, true);
				buttonObject.SetActive(true);
				buttonObject.name = "Button Column " + i + " Row " + j;
				Button button = buttonObject.GetComponent<Button>();
				button.onClick.AddListener(delegate
				{
					this.audio_Manager.MenuClick();
				});
				if (i == 0)
				{
					if (j == 0)
					{
						button.onClick.AddListener(delegate
						{
							this.level_Manager.quadValue = QuadID.FrontTop;
							this.BeginEnemyOpenToggles();
						});
					}
					else if (j == 1)
					{
						button.onClick.AddListener(delegate
						{
							this.level_Manager.quadValue = QuadID.FrontBottom;
							this.BeginEnemyOpenToggles();
						});
					}
				}
				else if (i == 1)
				{
					if (j == 0)
					{
						button.onClick.AddListener(delegate
						{
							this.level_Manager.quadValue = QuadID.BackTop;
							this.BeginEnemyOpenToggles();
						});
					}
					else if (j == 1)
					{
						button.onClick.AddListener(delegate
						{
							this.level_Manager.quadValue = QuadID.BackBottom;
							this.BeginEnemyOpenToggles();
						});
					}
				}
				RectTransform rect = buttonObject.GetComponent<RectTransform>();
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				rect.localPosition = new Vector3(x, y, 0f);
				this.SetAnchors(rect);
				y -= height + offset;
				this.EnemyChildRects.Add(rect.GetChild(0).GetComponent<RectTransform>());
			}
			x += width + offset;
			y = -height / 2f - offset / 2f;
		}
	}
	
	/// <summary>
	/// Same layout as InitButtonsArmy, but slots go to ButtonsEnemyValues and each slot is flipped
	/// horizontally.
	/// </summary>
	private void InitEnemyButtonsArmy(GameObject SideToggles, QuadID tempQuadID)
	{
		int sides = this.level_Manager.sides;
		float offset = this.level_Manager.offsetButtons;
		float width = this.setUpArmy_Gui.SizeButtons.x / sides - offset;
		float height = this.setUpArmy_Gui.SizeButtons.y / sides - offset;
		float x = width / 2f + offset / 2f;
		float y = -height / 2f - offset / 2f;
		for (int i = 0; i < sides; i++)
		{
			for (int j = 0; j < sides; j++)
			{
				GameObject buttonObject = UnityEngine.Object.Instantiate(this.setUpArmy_Gui.ButtonArmySample);
				buttonObject.transform.SetParent(SideToggles.transform, true);
				buttonObject.SetActive(true);
				buttonObject.name = "Button Column " + i + " Row " + j;
				Button button = buttonObject.GetComponent<Button>();
				ButtonArmyValues buttonArmyValues = new ButtonArmyValues();
				buttonArmyValues.button = button;
				buttonArmyValues.armyImage = button.transform.GetChild(0).GetComponent<Image>();
				buttonArmyValues.armyValue = Army.None;
				buttonArmyValues.returnMoney = 0;
				buttonArmyValues.quadID = tempQuadID;
				buttonArmyValues.column = i;
				buttonArmyValues.row = j;
				buttonObject.GetComponent<ArmyButton>().buttonArmyValues = buttonArmyValues;
				this.level_Manager.ButtonsEnemyValues.Add(buttonArmyValues);
				RectTransform rect = buttonObject.GetComponent<RectTransform>();
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
				rect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
				rect.localPosition = new Vector3(x, y, 0f);
				// Negative x scale mirrors the slot about its centre, so its troop image faces the
				// other way.
				rect.localScale = new Vector3(-1f, 1f, 1f);
				this.SetAnchors(rect);
				y -= height + offset;
			}
			x += width + offset;
			y = -height / 2f - offset / 2f;
		}
	}
	
	/// <summary>
	/// Unlike the player version there is no level check, and the chain ends in
	/// EndEnemyOpenToggles.
	/// </summary>
	private void BeginEnemyOpenToggles()
	{
		this.setUpArmy_Gui.thisCanvasGroup.interactable = false;
		this.setUpArmy_Gui.nextLevel_Btn.gameObject.SetActive(false);
		this.setUpArmy_Gui.previousLevel_Btn.gameObject.SetActive(false);
		this.setUpArmy_Gui.EnemyButtonsRect.DOKill(false);
		this.setUpArmy_Gui.EnemyButtonsRect.DOScale(new Vector3(0f, 0f, 0f), this.time).SetEase(Ease.InBack).OnComplete(delegate
		{
			this.MiddleEnemyOpenToggles();
		});
	}
	
	private void MiddleEnemyOpenToggles()
	{
		this.setUpArmy_Gui.EnemySelectQuadButtons.SetActive(false);
		this.SetEnemyTogglePanel();
		this.setUpArmy_Gui.EnemyButtonsRect.DOKill(false);
		this.setUpArmy_Gui.EnemyButtonsRect.DOScale(new Vector3(1f, 1f, 1f), this.time).SetEase(Ease.OutBack).OnComplete(delegate
		{
			this.EndEnemyOpenToggles();
		});
	}
	
	private void EndEnemyOpenToggles()
	{
		this.setUpArmy_Gui.thisCanvasGroup.interactable = true;
		this.setUpArmy_Gui.closeEnemyToggles_Btn.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Ends in the shared EndCloseToggles, which also brings back the level arrows.
	/// </summary>
	private void BeginEnemyCloseToggles()
	{
		this.setUpArmy_Gui.thisCanvasGroup.interactable = false;
		this.setUpArmy_Gui.closeEnemyToggles_Btn.gameObject.SetActive(false);
		this.setUpArmy_Gui.EnemyButtonsRect.DOKill(false);
		this.setUpArmy_Gui.EnemyButtonsRect.DOScale(new Vector3(0f, 0f, 0f), this.time).SetEase(Ease.InBack).OnComplete(delegate
		{
			this.MiddleEnemyCloseToggles();
		});
	}
	
	private void MiddleEnemyCloseToggles()
	{
		this.setUpArmy_Gui.EnemySelectQuadButtons.SetActive(true);
		this.CloseEnemyTogglesPanels();
		this.setUpArmy_Gui.EnemyButtonsRect.DOKill(false);
		this.setUpArmy_Gui.EnemyButtonsRect.DOScale(new Vector3(1f, 1f, 1f), this.time).SetEase(Ease.OutBack).OnComplete(delegate
		{
			this.EndCloseToggles();
		});
	}
	
	private void SetEnemyTogglePanel()
	{
		if (this.level_Manager.quadValue == QuadID.BackTop)
		{
			this.SetButtonsParent(this.setUpArmy_Gui.EnemyBackTopButtonsRect, this.setUpArmy_Gui.EnemyBackTopButtonsGroup, this.setUpArmy_Gui.EnemyButtonsRect, true);
		}
		else if (this.level_Manager.quadValue == QuadID.BackBottom)
		{
			this.SetButtonsParent(this.setUpArmy_Gui.EnemyBackBottomButtonsRect, this.setUpArmy_Gui.EnemyBackBottomButtonsGroup, this.setUpArmy_Gui.EnemyButtonsRect, true);
		}
		else if (this.level_Manager.quadValue == QuadID.FrontTop)
		{
			this.SetButtonsParent(this.setUpArmy_Gui.EnemyFrontTopButtonsRect, this.setUpArmy_Gui.EnemyFrontTopButtonsGroup, this.setUpArmy_Gui.EnemyButtonsRect, true);
		}
		else if (this.level_Manager.quadValue == QuadID.FrontBottom)
		{
			this.SetButtonsParent(this.setUpArmy_Gui.EnemyFrontBottomButtonsRect, this.setUpArmy_Gui.EnemyFrontBottomButtonsGroup, this.setUpArmy_Gui.EnemyButtonsRect, true);
		}
	}
	
	/// <summary>
	/// Indices follow EnemyChildRects' mirrored order, so the back panels go to entries 2 and 3 and
	/// the front panels to 0 and 1.
	/// </summary>
	private void CloseEnemyTogglesPanels()
	{
		if (this.EnemyChildRects.Count == 0)
		{
			return;
		}
		this.SetButtonsParent(this.setUpArmy_Gui.EnemyBackTopButtonsRect, this.setUpArmy_Gui.EnemyBackTopButtonsGroup, this.EnemyChildRects[2], false);
		this.SetButtonsParent(this.setUpArmy_Gui.EnemyBackBottomButtonsRect, this.setUpArmy_Gui.EnemyBackBottomButtonsGroup, this.EnemyChildRects[3], false);
		this.SetButtonsParent(this.setUpArmy_Gui.EnemyFrontTopButtonsRect, this.setUpArmy_Gui.EnemyFrontTopButtonsGroup, this.EnemyChildRects[0], false);
		this.SetButtonsParent(this.setUpArmy_Gui.EnemyFrontBottomButtonsRect, this.setUpArmy_Gui.EnemyFrontBottomButtonsGroup, this.EnemyChildRects[1], false);
	}
	
	/// <summary>
	/// Unlike ClosePlayerTogglesInstantly this does not reshow the level arrows.
	/// </summary>
	private void CloseEnemyTogglesInstantly()
	{
		this.setUpArmy_Gui.closeEnemyToggles_Btn.gameObject.SetActive(false);
		this.setUpArmy_Gui.EnemySelectQuadButtons.SetActive(true);
		this.CloseEnemyTogglesPanels();
	}
	
	/// <summary>
	/// Both arrows are re-enabled first, then the ends are disabled. With a single level, index 0
	/// is also the last, so both end up off.
	/// </summary>
	private void SetLevelButtons()
	{
		this.setUpArmy_Gui.previousLevel_Btn.interactable = true;
		this.setUpArmy_Gui.nextLevel_Btn.interactable = true;
		int levelIndex = this.level_Manager.levelIndex;
		int lastIndex = this.level_Manager.LevelsValues.Length - 1;
		if (levelIndex == 0)
		{
			this.setUpArmy_Gui.previousLevel_Btn.interactable = false;
		}
		if (levelIndex == lastIndex)
		{
			this.setUpArmy_Gui.nextLevel_Btn.interactable = false;
		}
	}
}
