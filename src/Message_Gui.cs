/*
 * Holds a message popup's text and its OK button, with no logic.
 */
using UnityEngine.UI;

public class Message_Gui : Canvas_Gui
{
	public Text Message_Txt;
	public Button ok_Btn;
}
