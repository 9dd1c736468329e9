using UnityEngine;
using UnityEngine.UI;

// A boss: its palette toggle, lock panel and in-app shop button.
public class Players_SetUp
{
	public string columnName;
	public string status = "locked";
	public Toggle bossToggle;
	public GameObject lock_Panel;
	public Button bossInAppShop;
}
