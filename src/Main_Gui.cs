/*
 * Holds the main menu's buttons and gem count text as scene references; it declares no methods or
 * handlers of its own.
 */
using UnityEngine.UI;

public class Main_Gui : Canvas_Gui
{
	public Button levels_Btn;
	public Button custom_Btn;
	public Button multiplayer_Btn;
	public Button shop_Btn;
	public Button settings_Btn;
	public Button inApp_Btn;
	public Button vip_Btn;
	public Button achievements_Btn;
	public Button leaderboards_Btn;
	public Button rate_Btn;
	public Button restorePurchases_Btn;
	public Button crossPromotion_Btn;
	public Text consumables_Txt;
}
