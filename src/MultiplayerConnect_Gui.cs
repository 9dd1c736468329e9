/*
 * Holds the multiplayer lobby's references: the name input, ready and back buttons, a loading
 * panel with its cancel button, and a daily reward area with star images and on and off star
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerConnect_Gui : Canvas_Gui
{
	public Button back_Btn;
	public Button ready_Btn;
	public InputField userNameInput;
	public Text consumables_Txt;
	public Text multiplayerWins_Txt;

	// shown while connecting
	public GameObject loadingPanel;
	public Button cancel_Btn;

	// daily reward
	public GameObject infoPanel;
	public GameObject counterPanel;
	public GameObject exclamationImg;
	public Button dailyReward_Btn;
	public Text dailyRewardWait_Txt;
	public Image[] StarImages;
	public Sprite star_On;
	public Sprite star_Off;
}
