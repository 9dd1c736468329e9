/*
 * Holds the pause screen's resume and main menu buttons, nothing else.
 */
using UnityEngine.UI;

public class Pause_Gui : Canvas_Gui
{
	public Button resume_Btn;
	public Button mainMenu_Btn;
}
