/*
 * Keeps the set-up state shared by the menus and the battle: the chosen level and troop, the gold
 * and troops left, what each slot holds, and how many of each troop each side has. Spawning turns
 * filled slots into bots on the GameController and starts the battle. The battlefield methods show
 * one design object at a time. The counters are arrays indexed by the Army enum, so they must stay
 * in step with the slots through the Reset and Count methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Levels, the troop table, the armies being set up, gold and troop counts, and the battlefields.
public class Level_Manager : MonoBehaviour
{
	public SetUpArmy_Gui setUpArmy_Gui;
	public GameController gc;

	public GameMode gameMode;
	public BattleResult battleResult;
	public bool CreateLevels;

	// levels
	public LevelValues[] LevelsValues;
	public int levelIndex;
	public int lastPlayedLevelIndex;

	// troops: the table, and the troop chosen on the palette
	public ArmyValues[] ArmyTable;
	public Army armyValue;
	public int priceValue;
	public Sprite spriteValue;

	// gold and troops left to place
	public int availableGold;
	public int availableArmy;
	public int bonusGold = 500;
	public int bonusArmy = 5;
	bool isBonusGold;
	bool isBonusArmy;
	public int multiplayerGold = 1500;
	public int multiplayerArmy = 20;
	public int tempUserAvailableGold;
	public int tempEnemyAvailableGold;

	// slots
	public int sides = 3;
	public float offsetButtons = 10;
	public QuadID quadValue;
	public List<ButtonArmyValues> ButtonsPlayerValues = new List<ButtonArmyValues>();
	public List<ButtonArmyValues> ButtonsEnemyValues = new List<ButtonArmyValues>();
	public List<ButtonArmyValues> EnemyArmyValues = new List<ButtonArmyValues>();
	/// <summary>
	/// One cell per Army value, None included; Count also tallies empty slots into the None cell.
	/// </summary>
	int[] playerCounters = new int[Enum.GetValues(typeof(Army)).Length];
	int[] enemyCounters = new int[Enum.GetValues(typeof(Army)).Length];

	// battlefields, one object for each LevelDesign (None has none)
	public GameObject[] LevelDesigns;
	public LevelDesign customDesign = LevelDesign.Grassland;
	public LevelDesign multiplayerDesign = LevelDesign.Grassland;
	public GameObject StartMenuGOs;
	public GameObject ShopGOs;

	void Awake()
	{
		// Called with false, so both bonuses start switched on only when ads cannot be shown.
		SetBonusGold(false);
		SetBonusArmy(false);
	}

	// Levels
	public void NextLevel()
	{
		// Clamped at the last level; e.g. with four levels, index 3 stays 3.
		levelIndex = Mathf.Min(levelIndex + 1, LevelsValues.Length - 1);
	}

	public void PreviousLevel()
	{
		levelIndex = Mathf.Max(levelIndex - 1, 0);
	}

	public void SetTargetLevel()
	{
		// Opens the first unfinished level, or the last one once all are done; e.g. 4 completed of
		// 4 gives index 3.
		levelIndex = Mathf.Min(PlayerPrefs_Saves.LoadLevelsCompleted(), LevelsValues.Length - 1);
	}

	public int CountCompletedLevels()
	{
		// Capped at the number of levels, so saved progress beyond that counts as all levels
		// complete.
		return Mathf.Min(PlayerPrefs_Saves.LoadLevelsCompleted(), LevelsValues.Length);
	}

	// Gold and troops
	public void SetBonusGold(bool state)
	{
		// with no ads bought the bonuses come without an ad
		isBonusGold = state || !PlayerPrefs_Saves.LoadCanShowAds();
	}

	public void SetBonusArmy(bool state)
	{
		isBonusArmy = state || !PlayerPrefs_Saves.LoadCanShowAds();
	}

	public void GetAvailableValues()
	{
		if (gameMode == GameMode.Multiplayer)
		{
			availableGold = multiplayerGold;
			availableArmy = multiplayerArmy;
			return;
		}
		// Level 0 with the gold bonus gives 300 + 500 = 800 gold; without it, 300.
		availableGold = LevelsValues[levelIndex].gold + (isBonusGold ? bonusGold : 0);
		availableArmy = LevelsValues[levelIndex].army + (isBonusArmy ? bonusArmy : 0);
	}

	public void CalculatePlayerArmyValues()
	{
		// Each filled slot costs its returnMoney and one troop, so this must run after
		// GetAvailableValues, or the cost is taken twice.
		foreach (ButtonArmyValues slot in ButtonsPlayerValues)
		{
			if (slot.armyValue != Army.None)
			{
				availableGold -= slot.returnMoney;
				availableArmy--;
			}
		}
	}

	public void SetAvailableGold(int delta)
	{
		// In multiplayer, gold changes go to the temporary per-player pool, not to availableGold.
		if (gameMode == GameMode.Multiplayer)
			tempUserAvailableGold += delta;
		else
			availableGold += delta;
	}

	public void SetAvailableArmy(int delta)
	{
		availableArmy += delta;
	}

	public void ResetGoldMultiplayer()
	{
		ResetPlayerGoldMultiplayer();
		ResetEnemyGoldMultiplayer();
	}

	public void ResetPlayerGoldMultiplayer()
	{
		tempUserAvailableGold = multiplayerGold;
	}

	public void ResetEnemyGoldMultiplayer()
	{
		tempEnemyAvailableGold = multiplayerGold;
	}

	// Troops
	public ArmyValues GetArmyValues(Army army)
	{
		// Linear search by army; the first matching row wins.
		return Array.Find(ArmyTable, row => row.army == army);
	}

	public void SetArmy(Army army)
	{
		ArmyValues row = GetArmyValues(army);
		armyValue = army;
		priceValue = row.price;
		spriteValue = row.sprite;
	}

	public bool CanAddMoreTroops()
	{
		// False until SetArmy chooses a troop other than None.
		return armyValue != Army.None;
	}

	// A boss stands at most once in each army.
	public bool CanAddBossEachTeamCustom(Army army, bool playerTeam)
	{
		// Troops before Guard in the enum are unlimited; Guard and every later value count as
		// bosses.
		if (army < Army.Guard)
			return true;
		return (playerTeam ? playerCounters : enemyCounters)[(int)army] == 0;
	}

	// frontState true: the player's army; false: the army whose panel is open.
	public void SetCountersValues(int value, bool frontState, Army army)
	{
		// An open player palette panel also counts as the player's side.
		bool playerTeam = frontState || setUpArmy_Gui.ButtonsPanel.activeSelf;
		(playerTeam ? playerCounters : enemyCounters)[(int)army] += value;
	}

	public void SetCountersValuesCustom()
	{
		Count(ButtonsPlayerValues, playerCounters);
		Count(ButtonsEnemyValues, enemyCounters);
	}

	static void Count(List<ButtonArmyValues> slots, int[] counters)
	{
		// Recounted from scratch on each call, so the counters never drift from the slots.
		Array.Clear(counters, 0, counters.Length);
		foreach (ButtonArmyValues slot in slots)
			counters[(int)slot.armyValue]++;
	}

	// Slots
	public void ResetPlayerButtons()
	{
		ResetButtons(ButtonsPlayerValues);
		Array.Clear(playerCounters, 0, playerCounters.Length);
	}

	public void ResetEnemyButtons()
	{
		ResetButtons(ButtonsEnemyValues);
		Array.Clear(enemyCounters, 0, enemyCounters.Length);
	}

	static void ResetButtons(List<ButtonArmyValues> slots)
	{
		foreach (ButtonArmyValues slot in slots)
		{
			slot.armyImage.gameObject.SetActive(false);
			slot.armyImage.sprite = null;
			slot.armyValue = Army.None;
			slot.returnMoney = 0;
		}
	}

	public int CountActiveArmyPlayer()
	{
		return ButtonsPlayerValues.FindAll(slot => slot.armyValue != Army.None).Count;
	}

	public int CountActiveArmyEnemy()
	{
		return ButtonsEnemyValues.FindAll(slot => slot.armyValue != Army.None).Count;
	}

	public void SetEnemyArmyValues()
	{
		EnemyArmyValues = ButtonsEnemyValues.FindAll(slot => slot.armyValue != Army.None);
	}

	// Battle
	public void SpawnPlayerArmy()
	{
		SpawnArmy(ButtonsPlayerValues, true);
	}

	public void SpawnEnemyArmy(List<ButtonArmyValues> army)
	{
		SpawnArmy(army, false);
	}

	void SpawnArmy(List<ButtonArmyValues> army, bool playerTeam)
	{
		foreach (ButtonArmyValues slot in army)
		{
			if (slot.armyValue == Army.None)
				continue;
			ArmyValues row = GetArmyValues(slot.armyValue);
			// Numbered by gc.bots.Count + 1, so numbers continue across both armies; e.g. Red
			// Archer 6 comes after five blue units.
			GameObject unit = new GameObject((playerTeam ? "Blue " : "Red ") + slot.armyValue + " " + (gc.bots.Count + 1));
			Bot bot = unit.AddComponent<Bot>();
			bot.gc = gc;
			bot.playerTeam = playerTeam;
			bot.army = slot.armyValue;
			bot.health = row.health;
			bot.damage = row.damage;
			// AddBot also resets the hit timer, so the first round comes a full hitTime after the
			// last unit is added.
			gc.AddBot(bot);
		}
		// the battle begins with the armies, an empty one too: it then ends at once
		gc.isPlaying = true;
	}

	// Battlefields
	public void SetLevelDesign(LevelDesign design)
	{
		for (int i = 0; i < LevelDesigns.Length; i++)
		{
			// Null entries are skipped, so None, whose entry is null, hides every battlefield.
			if (LevelDesigns[i] != null)
				LevelDesigns[i].SetActive(i == (int)design);
		}
	}

	public void SetLevelDesignCustom()
	{
		SetLevelDesign(customDesign);
	}

	public void SetLevelDesignMultiplayer()
	{
		SetLevelDesign(multiplayerDesign);
	}

	// The battlefield after this one, in the mode being set up.
	public void ChangeLevelDesign()
	{
		if (gameMode == GameMode.Multiplayer)
		{
			multiplayerDesign = NextDesign(multiplayerDesign);
			SetLevelDesignMultiplayer();
		}
		else
		{
			customDesign = NextDesign(customDesign);
			SetLevelDesignCustom();
		}
	}

	LevelDesign NextDesign(LevelDesign design)
	{
		// Steps to the next design and wraps to the value after Settings once it passes the last
		// array entry.
		int next = (int)design + 1;
		return next < LevelDesigns.Length ? (LevelDesign)next : LevelDesign.Settings + 1;
	}

	public void SetStartMenu(bool state)
	{
		StartMenuGOs.SetActive(state);
	}

	public void SetShopMenu(bool state)
	{
		ShopGOs.SetActive(state);
	}
}
