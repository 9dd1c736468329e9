/*
 * Holds the VIP screen's close and subscribe buttons and its two subscription texts.
 */
using UnityEngine.UI;

public class Vip_Gui : Canvas_Gui
{
	public Button close_Btn;
	public Button subscribe_Btn;
	public Text subscriptionButton_Text;
	public Text subscriptionInfo_Text;
}
