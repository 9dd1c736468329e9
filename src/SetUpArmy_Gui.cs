/*
 * Holds the army set-up screen's scene references and has no behaviour of its own. Controls shared
 * by all modes come first. Then come a root GameObject with its controls for each of the campaign,
 * custom and multiplayer modes, the two troop palettes with their classic and legendary groups,
 * and finally a player grid and an enemy grid built the same way.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetUpArmy_Gui : Canvas_Gui
{
	public Button back_Btn;
	public Button startGame_Btn;
	public Button resetArmy_Btn;
	public Button changeLevelDesign_Btn;
	public Image background_Img;
	public Sprite blueArmyBackground;
	public Sprite redArmyBackground;
	/// <summary>
	/// Field initializers give the defaults, white when selected and gray when not; values saved in
	/// the scene take their place.
	/// </summary>
	public Color toggleSelected = Color.white;
	public Color toggleNotSelected = Color.gray;

	// campaign
	public GameObject PlayLevels_UIs;
	public Button nextLevel_Btn;
	public Button previousLevel_Btn;
	public Text level_Txt;
	public Text availableGold_Txt;
	public Text availableArmy_Txt;
	public GameObject LockedPanel;
	public Button lockedPlay_Btn;
	public Button bonusGold_Btn;
	public Button bonusArmy_Btn;
	/// <summary>
	/// 0.5 unless the scene sets another value.
	/// </summary>
	public float alphaAdButtons = 0.5f;

	// custom battle
	public GameObject PlayCustom_UIs;
	public Toggle MyArmy_Toggle;
	public Toggle EnemyArmy_Toggle;
	public Text blueArmyGold_Txt;
	public Text redArmyGold_Txt;

	// multiplayer
	public GameObject PlayMultiplayer_UIs;
	public Toggle MyArmyMulti_Toggle;
	public Toggle EnemyArmyMulti_Toggle;
	public Text multi_player_Txt;
	public Text multi_enemy_Txt;
	public Text multi_playerGold_Txt;
	public Text multi_enemyGold_Txt;
	public Image playerNameBG;
	public Image enemyNameBG;
	public Sprite normalBlueBG;
	public Sprite normalRedBG;
	/// <summary>
	/// One ready sprite serves both name backgrounds, alongside a normal blue one and a normal red
	/// one.
	/// </summary>
	public Sprite readyBG;
	public GameObject PlayerReadyMulti;
	public GameObject EnemyReadyMulti;
	public Text timer_Txt;
	public Image timer_Img;

	// troop palettes
	public ArmyButtonManager ArmyButtonManager;
	public ArmyButtonManager EnemyArmyButtonManager;
	public Toggle ClassicArmy_Toggle;
	public Toggle LegendaryArmy_Toggle;
	public CanvasGroup ClassicArmyGroup;
	public CanvasGroup LegendaryArmyGroup;

	// the player's grid: four quads, each opens to its slots
	public GameObject ButtonsPanel;
	/// <summary>
	/// Four quads, back and front by top and bottom, each with a RectTransform and a CanvasGroup
	/// matched by name.
	/// </summary>
	public CanvasGroup ButtonsGroup;
	public GameObject SelectQuadButtons;
	public RectTransform ButtonsRect;
	public Button closeToggles_Btn;
	public Vector2 SizeButtons;
	public GameObject ButtonSample;
	public GameObject ButtonArmySample;
	public RectTransform BackTopButtonsRect;
	public RectTransform BackBottomButtonsRect;
	public RectTransform FrontTopButtonsRect;
	public RectTransform FrontBottomButtonsRect;
	public CanvasGroup BackTopButtonsGroup;
	public CanvasGroup BackBottomButtonsGroup;
	public CanvasGroup FrontTopButtonsGroup;
	public CanvasGroup FrontBottomButtonsGroup;

	// the enemy's grid
	public GameObject EnemyButtonsPanel;
	/// <summary>
	/// Mirrors the player's grid field for field under an Enemy prefix.
	/// </summary>
	public CanvasGroup EnemyButtonsGroup;
	public GameObject EnemySelectQuadButtons;
	public RectTransform EnemyButtonsRect;
	public Button closeEnemyToggles_Btn;
	public RectTransform EnemyBackTopButtonsRect;
	public RectTransform EnemyBackBottomButtonsRect;
	public RectTransform EnemyFrontTopButtonsRect;
	public RectTransform EnemyFrontBottomButtonsRect;
	public CanvasGroup EnemyBackTopButtonsGroup;
	public CanvasGroup EnemyBackBottomButtonsGroup;
	public CanvasGroup EnemyFrontTopButtonsGroup;
	public CanvasGroup EnemyFrontBottomButtonsGroup;
}
