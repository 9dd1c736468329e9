/*
 * Holds the shop screen's references: a gem-priced button and an in-app button for each of five
 * bosses, the buy confirmation panel, and the two social reward buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop_Gui : Canvas_Gui
{
	public Button back_Btn;
	public Text consumables_Txt;

	// the bosses on sale for gems
	public Button guard_Btn;
	public Button fireDragon_Btn;
	public Button mage_Btn;
	public Button rider_Btn;
	public Button iceDragon_Btn;
	public Button guardInApp_Btn;
	public Button fireDragonInApp_Btn;
	public Button mageInApp_Btn;
	public Button riderInApp_Btn;
	public Button iceDragonInApp_Btn;

	public GameObject buyPanel;
	public Text price_Txt;
	public Image price_Img;
	public Button buy_Btn;
	public Button closeBuy_Btn;

	public Button facebookReward_Btn;
	public Button twitterReward_Btn;
	/// <summary>
	/// Reward amount, 100 unless the scene sets another value.
	/// </summary>
	public int rewardSocialMedia = 100;
}
