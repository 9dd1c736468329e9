/*
 * Builds the whole game scene in code. Every manager gets its own GameObject and is wired to
 * Ui_Manager and to the others. Every screen is a canvas child whose widgets Fill makes from its
 * public fields. The troop table, levels and battlefields come last. Load runs Build through
 * Host.LoadScene and returns the Ui_Manager. Fill keeps any field that is already set and reuses
 * it as a layout parent, so fields it must not create are set first, either by passing Gui a null
 * layout and calling Fill later or by making the object beforehand.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// The scene, as code: what the Unity editor's saved scene would hold. Tests and the example load it.
public static class MainScene
{
	public static Ui_Manager Load()
	{
		// Captured by the lambda; Load returns whatever Build assigned by the time LoadScene
		// returns, so it stays null if the builder has not run.
		Ui_Manager ui = null;
		Host.LoadScene(() => ui = Build());
		return ui;
	}

	static Ui_Manager Build()
	{
		// Matches the canvas scaler's reference resolution below, a portrait 1080 × 1920 screen.
		Screen.width = 1080;
		Screen.height = 1920;
		Ui_Manager ui = new GameObject("Ui_Manager").AddComponent<Ui_Manager>();

		// Managers
		Level_Manager level = Manager<Level_Manager>();
		// Each manager sits on its own GameObject named after its type.
		GameController gc = Manager<GameController>();
		Audio_Manager audio = Manager<Audio_Manager>();
		AudioBattleManager audioBattle = Manager<AudioBattleManager>();
		PlayerPrefs_Players players = Manager<PlayerPrefs_Players>();
		Shop_Manager shop = Manager<Shop_Manager>();
		InAppManager inApp = Manager<InAppManager>();
		PackagesManager packages = Manager<PackagesManager>();
		Admob_Manager admob = Manager<Admob_Manager>();
		UnityAds_Manager unityAds = Manager<UnityAds_Manager>();
		FeaturesManager features = Manager<FeaturesManager>();
		ConnectionScreen connection = Manager<ConnectionScreen>();
		MultiplayerController multiplayer = Manager<MultiplayerController>();
		ui.level_Manager = level;
		ui.gc = gc;
		ui.audio_Manager = audio;
		ui.audioBattleManager = audioBattle;
		ui.playerPrefs_Players = players;
		ui.shop_Manager = shop;
		ui.inAppManager = inApp;
		ui.packagesManager = packages;
		ui.admob_Manager = admob;
		ui.unityAds_Manager = unityAds;
		ui.featuresManager = features;
		ui.connectionScreen = connection;
		ui.multiplayerController = multiplayer;
		// One chained assignment gives the same Ui_Manager to all seven managers that call back
		// into the UI.
		gc.ui_Manager = shop.ui_Manager = inApp.ui_Manager = admob.ui_Manager = unityAds.ui_Manager = connection.ui_Manager = multiplayer.ui_Manager = ui;
		// AL_Manager is added to the FeaturesManager's own object and needs the level manager.
		features.alManager = features.gameObject.AddComponent<AL_Manager>();
		features.alManager.level_Manager = level;
		level.gc = gc;
		// ConnectionScreen hands MOVE, CLEAR and READY lines to MultiplayerController, which in
		// turn gets references to the connection and the level manager.
		connection.multiplayerController = multiplayer;
		multiplayer.connectionScreen = connection;
		multiplayer.level_Manager = level;

		// Music and effects use separate child sources, so one-shot effects never replace the
		// looping music clip.
		audio.music_Source = Child("Music", audio.transform).AddComponent<AudioSource>();
		audio.music_Source.loop = true;
		audio.music_Source.clip = Clip("menu music");
		audio.sounds_Source = Child("Sounds", audio.transform).AddComponent<AudioSource>();
		audio.menuClick = Clip("click");
		audio.playerBuy = Clip("buy");
		audio.addTroop = Clip("add troop");
		audio.removeTroop = Clip("remove troop");
		audio.failAddTroop = Clip("fail add troop");
		// The battle source sits on the manager's own object and loops its clip until
		// StopAudio_Battle.
		audioBattle.battle_Source = audioBattle.gameObject.AddComponent<AudioSource>();
		audioBattle.battle_Source.loop = true;
		audioBattle.battle_Source.clip = Clip("battle");

		// Screens
		GameObject canvasRoot = new GameObject("UI", typeof(RectTransform));
		ui.canvasScaler = canvasRoot.AddComponent<CanvasScaler>();
		ui.canvasScaler.referenceResolution = new Vector2(1080, 1920);
		// 0.5 weights width and height matching equally when the screen's aspect differs from the
		// reference.
		ui.canvasScaler.matchWidthOrHeight = 0.5f;

		// An empty layout still makes every field's object and simply moves none of them; a null
		// layout, used for SetUpArmy_Gui and GameOver_Gui, skips Fill so some fields can be set
		// first.
		ui.main_Gui = Gui<Main_Gui>(canvasRoot, "");
		ui.main_Gui.crossPromotion_Btn.gameObject.SetActive(false);

		SetUpArmy_Gui setUp = ui.setUpArmy_Gui = Gui<SetUpArmy_Gui>(canvasRoot, null);
		BuildSetUpArmy(ui, setUp, level);

		// Each joystick is moved under its camera's panel; the head camera's panel gets none.
		Game_Gui game = ui.game_Gui = Gui<Game_Gui>(canvasRoot, "cameraBestPanel: cameraBest_JoystickMove cameraBest_JoystickRotate; cameraFreelookPanel: cameraFreelook_Joystick; cameraInputsPanel: cameraInputs_Joystick; cameraTopDownPanel: cameraTopDown_Joystick");
		// Fill made the CameraController fields as bare components, so each one gets a Camera
		// here.
		foreach (CameraController camera in new[] { game.cameraBest, game.cameraFreelook, game.cameraInputs, game.cameraTopDown, game.cameraHead })
			camera.gameObject.AddComponent<Camera>();
		// each camera's panel shows on screen while that camera is on
		foreach (GameObject panel in new[] { game.cameraBestPanel, game.cameraFreelookPanel, game.cameraInputsPanel, game.cameraTopDownPanel, game.cameraHeadPanel })
			panel.AddComponent<Image>();

		ui.shop_Gui = Gui<Shop_Gui>(canvasRoot, "buyPanel: price_Txt price_Img buy_Btn closeBuy_Btn");
		ui.inApp_Gui = Gui<InApp_Gui>(canvasRoot, "");

		Settings_Gui settings = ui.settings_Gui = Gui<Settings_Gui>(canvasRoot, "settingsContent: sound_Toggle music_Toggle privacyPolicy_Btn termsOfUse_Btn facebook_Btn twitter_Btn");
		Child("How to play", settings.tutorialContent.transform).AddComponent<Text>().text = "Choose a troop, open an area and tap its slots; then start the battle.";
		// LevelStats_Gui is added as a child of the stats content and filled directly, without a
		// Canvas or CanvasGroup of its own.
		LevelStats_Gui levelStats = ui.levelStats_Gui = Child("LevelStats", settings.levelStatsContent.transform).AddComponent<LevelStats_Gui>();
		Fill(levelStats, "scrollView: img1_Row1");
		levelStats.scrollView.sizeDelta = new Vector2(600, 800);
		Child("Label", levelStats.img1_Row1.transform).AddComponent<Text>();
		levelStats.img1_Row1.gameObject.SetActive(false);

		GameOver_Gui gameOver = ui.gameOver_Gui = Gui<GameOver_Gui>(canvasRoot, null);
		// Set before Fill, so the RectTransform field is kept as the screen's own transform
		// instead of becoming a new child.
		gameOver.thisRect = (RectTransform)gameOver.transform;
		Fill(gameOver, "");
		// The consumables button gets a CanvasGroup so its alpha and interaction can be set as
		// one.
		gameOver.consumables_Btn.gameObject.AddComponent<CanvasGroup>();

		ui.pause_Gui = Gui<Pause_Gui>(canvasRoot, "");
		ui.message_Gui = Gui<Message_Gui>(canvasRoot, "");
		ui.vip_Gui = Gui<Vip_Gui>(canvasRoot, "");
		// Only the overlay screens get covers; the base screens have no background.
		foreach (Canvas_Gui cover in new Canvas_Gui[] { gameOver, ui.pause_Gui, ui.message_Gui, ui.vip_Gui })
			Cover(cover.transform);

		MultiplayerConnect_Gui connect = ui.multiplayerConnect_Gui = Gui<MultiplayerConnect_Gui>(canvasRoot, "loadingPanel: cancel_Btn; infoPanel: dailyReward_Btn; counterPanel: dailyRewardWait_Txt");
		Child("Connecting", connect.loadingPanel.transform).AddComponent<Text>().text = "Connecting...";
		connect.loadingPanel.SetActive(false);
		// Five star images under infoPanel, named Star 1 to Star 5.
		connect.StarImages = new Image[5];
		for (int i = 0; i < connect.StarImages.Length; i++)
			connect.StarImages[i] = Child("Star " + (i + 1), connect.infoPanel.transform).AddComponent<Image>();

		ui.animation_Gui = Gui<Animation_Gui>(canvasRoot, "");
		Loading_Gui loading = ui.loading_Gui = Gui<Loading_Gui>(canvasRoot, "");
		Cover(ui.animation_Gui.transform);
		Cover(loading.transform);
		// the loading picture stays visible while Loading_CR hides the screens' groups
		GameObject loadingContent = Child("LoadingContent", loading.transform);
		loadingContent.AddComponent<CanvasGroup>().ignoreParentGroups = true;
		Child("Loading", loadingContent.transform).AddComponent<Text>().text = "Loading...";

		// pop-ups on a canvas of their own
		GameObject popups = Child("Popups", canvasRoot.transform);
		// Its own Canvas makes Popups the point where Cover stops stretching and draws the pop-ups
		// as a nested canvas.
		popups.AddComponent<Canvas>();
		RateInfo_Gui rateInfo = ui.rateInfo_Gui = Child("RateInfo_Gui", popups.transform).AddComponent<RateInfo_Gui>();
		Fill(rateInfo, "thisPanel: title_Txt description_Txt close_Btn");
		// Cover stretches the background, thisPanel and RateInfo_Gui up to the Popups canvas, so
		// the pop-up blocks the whole screen.
		Cover(rateInfo.thisPanel.transform);
		rateInfo.thisPanel.SetActive(false);
		ToastCustom_Gui toast = ui.toastCustom_Gui = Child("ToastCustom_Gui", popups.transform).AddComponent<ToastCustom_Gui>();
		// The toast object and its CanvasGroup exist before Fill, so Fill reuses them and only
		// moves the message text under the toast.
		toast.toast = Child("toast", toast.transform);
		toast.toastCanvasGroup = toast.toast.AddComponent<CanvasGroup>();
		Fill(toast, "toast: toastMessage_Txt");
		toast.toast.SetActive(false);

		// Bosses: palette toggle, lock panel, shop buttons
		Shop_Gui shopGui = ui.shop_Gui;
		// The button array, the bosses array and bossPrices share the same boss order, so index i
		// pairs a boss, its shop button and its price; e.g. index 1 is FireDragon at 2000.
		Button[] inAppButtons = { shopGui.guardInApp_Btn, shopGui.fireDragonInApp_Btn, shopGui.mageInApp_Btn, shopGui.riderInApp_Btn, shopGui.iceDragonInApp_Btn };
		Army[] bosses = { Army.Guard, Army.FireDragon, Army.Mage, Army.Rider, Army.IceDragon };
		players.Players_SetUp = new Players_SetUp[bosses.Length];
		for (int i = 0; i < bosses.Length; i++)
		{
			Toggle bossToggle = Widget<Toggle>(bosses[i].ToString(), setUp.LegendaryArmyGroup.transform);
			// Each boss toggle gets a Locked child as its lock panel and a column named after the
			// boss.
			players.Players_SetUp[i] = new Players_SetUp { columnName = bosses[i].ToString(), bossToggle = bossToggle, lock_Panel = Child("Locked", bossToggle.transform), bossInAppShop = inAppButtons[i] };
		}
		// one troop chosen at a time on the player's palette
		ToggleGroup palette = setUp.ArmyButtonManager.GetComponent<ToggleGroup>();
		// Needed because Widget takes a ToggleGroup only from the direct parent, and both the
		// classic and boss toggles sit one level lower, under ClassicArmyGroup and
		// LegendaryArmyGroup.
		foreach (Toggle toggle in setUp.ArmyButtonManager.GetComponentsInChildren<Toggle>())
			toggle.group = palette;
		shop.shop_Gui = shopGui;
		shop.playerPrefs_Players = players;
		shop.bossPrices = new[] { 1000, 2000, 1500, 1500, 2000 };

		BuildLevels(level);
		return ui;
	}

	static void BuildSetUpArmy(Ui_Manager ui, SetUpArmy_Gui setUp, Level_Manager level)
	{
		// The panels are made before Fill so their CanvasGroups can be added and the layout can
		// nest under them.
		setUp.ButtonsPanel = Child("ButtonsPanel", setUp.transform);
		setUp.ButtonsGroup = setUp.ButtonsPanel.AddComponent<CanvasGroup>();
		setUp.EnemyButtonsPanel = Child("EnemyButtonsPanel", setUp.transform);
		setUp.EnemyButtonsGroup = setUp.EnemyButtonsPanel.AddComponent<CanvasGroup>();
		// Four quads times two sides gives eight rects; e.g. EnemyFrontTopButtonsRect goes under
		// EnemyButtonsPanel and FrontTopButtonsRect under ButtonsPanel.
		foreach (string quad in new[] { "BackTop", "BackBottom", "FrontTop", "FrontBottom" })
		{
			foreach (string side in new[] { "", "Enemy" })
			{
				GameObject rect = Child(side + quad + "ButtonsRect", (side == "" ? setUp.ButtonsPanel : setUp.EnemyButtonsPanel).transform);
				// Set by reflection from the built name, so SetUpArmy_Gui needs public fields with
				// exactly these names; a missing one makes Field return null and SetValue throw.
				Field(setUp, side + quad + "ButtonsRect").SetValue(setUp, rect.transform);
				Field(setUp, side + quad + "ButtonsGroup").SetValue(setUp, rect.AddComponent<CanvasGroup>());
			}
		}
		setUp.bonusGold_Btn = BonusButton("bonusGold_Btn", setUp.transform);
		setUp.bonusArmy_Btn = BonusButton("bonusArmy_Btn", setUp.transform);

		// the templates that the init methods clone
		setUp.ButtonSample = Child("ButtonSample", setUp.transform);
		setUp.ButtonSample.AddComponent<Image>();
		setUp.ButtonSample.AddComponent<Button>();
		Child("Area", setUp.ButtonSample.transform);
		// The templates stay inactive, so only their clones are ever shown.
		setUp.ButtonSample.SetActive(false);
		setUp.ButtonArmySample = Child("ButtonArmySample", setUp.transform);
		setUp.ButtonArmySample.AddComponent<Image>();
		setUp.ButtonArmySample.AddComponent<Button>();
		// The troop button template carries an ArmyButton already linked to the Ui_Manager, so
		// every clone starts wired.
		setUp.ButtonArmySample.AddComponent<ArmyButton>().ui_Manager = ui;
		Child("Troop", setUp.ButtonArmySample.transform).AddComponent<Image>().gameObject.SetActive(false);
		setUp.ButtonArmySample.SetActive(false);

		// Groups are processed in order, so LockedPanel is first moved into PlayLevels_UIs and
		// then receives lockedPlay_Btn.
		Fill(setUp, "PlayLevels_UIs: level_Txt previousLevel_Btn nextLevel_Btn availableGold_Txt availableArmy_Txt bonusGold_Btn bonusArmy_Btn LockedPanel; LockedPanel: lockedPlay_Btn; "
			+ "PlayCustom_UIs: MyArmy_Toggle EnemyArmy_Toggle blueArmyGold_Txt redArmyGold_Txt; "
			+ "PlayMultiplayer_UIs: MyArmyMulti_Toggle EnemyArmyMulti_Toggle multi_player_Txt playerNameBG PlayerReadyMulti multi_playerGold_Txt multi_enemy_Txt enemyNameBG EnemyReadyMulti multi_enemyGold_Txt timer_Txt timer_Img; "
			+ "ButtonsPanel: ClassicArmy_Toggle LegendaryArmy_Toggle ArmyButtonManager SelectQuadButtons ButtonsRect closeToggles_Btn; ArmyButtonManager: ClassicArmyGroup LegendaryArmyGroup; "
			+ "EnemyButtonsPanel: EnemyArmyButtonManager EnemySelectQuadButtons EnemyButtonsRect closeEnemyToggles_Btn");
		setUp.ButtonsRect.sizeDelta = new Vector2(600, 450);
		setUp.EnemyButtonsRect.sizeDelta = new Vector2(600, 450);
		setUp.LockedPanel.SetActive(false);
		setUp.PlayerReadyMulti.AddComponent<Text>().text = "Ready";
		setUp.EnemyReadyMulti.AddComponent<Text>().text = "Ready";
		setUp.PlayerReadyMulti.SetActive(false);
		setUp.EnemyReadyMulti.SetActive(false);
		setUp.closeToggles_Btn.gameObject.SetActive(false);
		setUp.closeEnemyToggles_Btn.gameObject.SetActive(false);
		// Each pair shares a new ToggleGroup on the first toggle's parent, so only one toggle of
		// the pair is on at a time.
		Group(setUp.MyArmy_Toggle, setUp.EnemyArmy_Toggle);
		Group(setUp.MyArmyMulti_Toggle, setUp.EnemyArmyMulti_Toggle);
		Group(setUp.ClassicArmy_Toggle, setUp.LegendaryArmy_Toggle);
		setUp.ClassicArmy_Toggle.isOn = true;

		// the troop palettes: the classic troops of each side; the bosses are added with the bosses
		setUp.ArmyButtonManager.level_Manager = setUp.EnemyArmyButtonManager.level_Manager = level;
		// Added before the toggles below because Widget picks up the parent's ToggleGroup; the
		// enemy toggles sit directly under theirs.
		setUp.ArmyButtonManager.gameObject.AddComponent<ToggleGroup>();
		setUp.EnemyArmyButtonManager.gameObject.AddComponent<ToggleGroup>();
		// Relies on enum order: every value from Swordsman up to, but not including, Guard is a
		// classic troop.
		for (Army army = Army.Swordsman; army < Army.Guard; army++)
		{
			Widget<Toggle>(army.ToString(), setUp.ClassicArmyGroup.transform);
			Widget<Toggle>(army.ToString(), setUp.EnemyArmyButtonManager.transform);
		}
		level.setUpArmy_Gui = setUp;
	}

	static void BuildLevels(Level_Manager level)
	{
		// Troop(army, price, health, damage); e.g. a Swordsman with 100 health falls after five
		// hits of 20 from another Swordsman.
		level.ArmyTable = new[]
		{
			Troop(Army.Swordsman, 50, 100, 20),
			Troop(Army.Archer, 60, 70, 25),
			Troop(Army.Spearman, 70, 120, 20),
			Troop(Army.Cavalry, 100, 150, 30),
			Troop(Army.Catapult, 150, 80, 60),
			Troop(Army.Guard, 300, 400, 40),
			Troop(Army.FireDragon, 500, 600, 80),
			Troop(Army.Mage, 350, 250, 70),
			Troop(Army.Rider, 400, 450, 60),
			Troop(Army.IceDragon, 500, 600, 80),
		};
		// Level(design, gold, troops, bossReward, enemies as (army, quad, column, row)); only the
		// Castle level has a bossReward, so it alone is a boss level.
		level.LevelsValues = new[]
		{
			Level(LevelDesign.Grassland, 300, 5, 0, (Army.Swordsman, QuadID.FrontTop, 0, 1), (Army.Swordsman, QuadID.FrontBottom, 0, 1)),
			Level(LevelDesign.Desert, 400, 6, 0, (Army.Swordsman, QuadID.FrontTop, 0, 0), (Army.Swordsman, QuadID.FrontTop, 0, 2), (Army.Swordsman, QuadID.FrontBottom, 0, 1), (Army.Archer, QuadID.BackTop, 1, 1)),
			Level(LevelDesign.Snow, 600, 8, 0, (Army.Spearman, QuadID.FrontTop, 0, 1), (Army.Spearman, QuadID.FrontBottom, 0, 1), (Army.Archer, QuadID.BackTop, 1, 0), (Army.Archer, QuadID.BackBottom, 1, 2), (Army.Cavalry, QuadID.FrontTop, 1, 1)),
			Level(LevelDesign.Castle, 1200, 10, 300, (Army.Guard, QuadID.FrontTop, 0, 1), (Army.Spearman, QuadID.FrontTop, 0, 0), (Army.Spearman, QuadID.FrontBottom, 0, 0), (Army.Spearman, QuadID.FrontBottom, 0, 2), (Army.Catapult, QuadID.BackTop, 2, 1), (Army.Catapult, QuadID.BackBottom, 2, 1)),
		};

		// one battlefield object for each LevelDesign; None has none
		string[] designs = Enum.GetNames(typeof(LevelDesign));
		level.LevelDesigns = new GameObject[designs.Length];
		// Starts at 1 so that index 0, None, stays null and SetLevelDesign skips it.
		for (int i = 1; i < designs.Length; i++)
			level.LevelDesigns[i] = Child(designs[i] + " Design", level.transform);
		// Hides every battlefield until a mode picks one.
		level.SetLevelDesign(LevelDesign.None);
		level.StartMenuGOs = Child("Menu Backdrop", level.transform);
		level.ShopGOs = Child("ShopGOs", level.transform);
		Child("Shop Camera", level.ShopGOs.transform).AddComponent<Camera>();
	}

	static ArmyValues Troop(Army army, int price, int health, int damage)
	{
		return new ArmyValues { army = army, price = price, sprite = new Sprite(army.ToString()), health = health, damage = damage };
	}

	static LevelValues Level(LevelDesign design, int gold, int army, int bossReward, params (Army army, QuadID quad, int column, int row)[] enemies)
	{
		LevelValues level = new LevelValues { design = design, gold = gold, army = army, isBossLevel = bossReward > 0, bossReward = bossReward };
		foreach ((Army army, QuadID quad, int column, int row) enemy in enemies)
			level.levelSetUp.ArmySetUp.Add(new ButtonArmyValues { armyValue = enemy.army, quadID = enemy.quad, column = enemy.column, row = enemy.row });
		return level;
	}

	// Helpers: objects after their field's name and type

	static T Manager<T>() where T : Component, new()
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject gameObject = new GameObject(name, typeof(RectTransform));
		// Passing false keeps the object's local position, rotation and scale instead of
		// preserving its world values.
		gameObject.transform.SetParent(parent, false);
		return gameObject;
	}

	static AudioClip Clip(string name)
	{
		// A one-second clip that carries only a name.
		return new AudioClip { name = name, length = 1f };
	}

	static T Gui<T>(GameObject canvasRoot, string layout) where T : Canvas_Gui, new()
	{
		GameObject gameObject = Child(typeof(T).Name, canvasRoot.transform);
		T gui = gameObject.AddComponent<T>();
		// Every screen gets its own Canvas and CanvasGroup before Fill, so Fill finds both set and
		// leaves them.
		gui.thisCanvas = gameObject.AddComponent<Canvas>();
		gui.thisCanvasGroup = gameObject.AddComponent<CanvasGroup>();
		if (layout != null)
			Fill(gui, layout);
		return gui;
	}

	static Button BonusButton(string name, Transform parent)
	{
		Button button = Widget<Button>(name, parent);
		button.gameObject.AddComponent<CanvasGroup>();
		// the overlay that marks a used bonus
		GameObject used = Child("Used", button.transform);
		// First sibling, so the overlay is drawn before the label.
		used.transform.SetAsFirstSibling();
		used.AddComponent<CanvasGroup>();
		used.AddComponent<Image>();
		return button;
	}

	// A screen opened over others: a full-screen background, drawn under its own objects, that blocks the raycasts to what lies beneath.
	static void Cover(Transform screen)
	{
		GameObject background = Child("Background", screen);
		background.transform.SetAsFirstSibling();
		background.AddComponent<Image>();
		// Stretches the background and every parent up to the first object that has a Canvas, so
		// nested panels fill the screen too; the cast to object makes the null test a plain
		// reference check, and some ancestor must hold a Canvas.
		for (Transform t = background.transform; (object)t.GetComponent<Canvas>() == null; t = t.parent)
		{
			RectTransform rect = (RectTransform)t;
			rect.anchorMin = Vector2.zero;
			rect.anchorMax = Vector2.one;
			rect.sizeDelta = Vector2.zero;
		}
	}

	static void Group(params Toggle[] toggles)
	{
		// The group is added only to the parent of the first toggle.
		ToggleGroup group = toggles[0].transform.parent.gameObject.AddComponent<ToggleGroup>();
		foreach (Toggle toggle in toggles)
			toggle.group = group;
	}

	static FieldInfo Field(object target, string name)
	{
		return target.GetType().GetField(name);
	}

	// A widget: an Image with a Button or Toggle and a label, or a bare Text, Image or InputField.
	static T Widget<T>(string name, Transform parent) where T : Component, new()
	{
		GameObject gameObject = Child(name, parent);
		if (typeof(T) == typeof(Button) || typeof(T) == typeof(Toggle) || typeof(T) == typeof(InputField))
		{
			gameObject.AddComponent<Image>();
			T widget = gameObject.AddComponent<T>();
			Child("Label", gameObject.transform).AddComponent<Text>();
			// A toggle joins its parent's ToggleGroup, or no group if the parent has none.
			if (widget is Toggle toggle)
				toggle.group = parent.GetComponent<ToggleGroup>();
			return widget;
		}
		// Child already gives every object a RectTransform, so that type is fetched rather than
		// added a second time.
		return typeof(T) == typeof(RectTransform) ? gameObject.GetComponent<T>() : gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Makes an object for every empty public field of a screen, after the field's name and type, and
	/// lays them out as "parent: child child; parent: child".
	/// </summary>
	static void Fill(Component gui, string layout)
	{
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		// Public fields only; value-type fields such as ints and floats match none of the branches
		// and keep their values.
		foreach (FieldInfo field in gui.GetType().GetFields())
		{
			if (field.GetValue(gui) != null && !field.FieldType.IsValueType)
			{
				// A field that is already set is not replaced; it is recorded by its GameObject,
				// so the layout can still move it or nest objects under it.
				if (field.GetValue(gui) is Component component)
					made[field.Name] = component.gameObject;
				else if (field.GetValue(gui) is GameObject gameObject)
					made[field.Name] = gameObject;
				continue;
			}
			if (field.FieldType == typeof(Sprite))
			{
				field.SetValue(gui, new Sprite(field.Name));
			}
			else if (field.FieldType == typeof(GameObject))
			{
				GameObject gameObject = Child(field.Name, gui.transform);
				field.SetValue(gui, gameObject);
				made[field.Name] = gameObject;
			}
			else if (typeof(Component).IsAssignableFrom(field.FieldType))
			{
				// Widget is generic, so it is called through reflection with the field's own type;
				// e.g. Button for restart_Btn.
				Component widget = (Component)typeof(MainScene).GetMethod("Widget", BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(field.FieldType).Invoke(null, new object[] { field.Name, gui.transform });
				field.SetValue(gui, widget);
				made[field.Name] = widget.gameObject;
			}
		}
		// Each group is "parent: children" separated by semicolons; every name must be a field
		// Fill has recorded, or the dictionary lookup throws, and each group needs its colon.
		foreach (string group in layout.Split(';', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = group.Split(':');
			// Children are reparented with their local values kept; e.g. price_Txt, price_Img,
			// buy_Btn and closeBuy_Btn all go under buyPanel.
			foreach (string child in parts[1].Split(' ', StringSplitOptions.RemoveEmptyEntries))
				made[child].transform.SetParent(made[parts[0].Trim()].transform, false);
		}
	}
}
