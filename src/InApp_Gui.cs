/*
 * Holds the in-app shop's back button and one button per store product: three gem packs, no-ads,
 * five troop unlocks and four combos.
 */
using UnityEngine.UI;

public class InApp_Gui : Canvas_Gui
{
	public Button back_Btn;
	public Button gempack_2500;
	public Button gempack_7000;
	public Button gempack_15000;
	public Button noAds_Btn;
	public Button unlock_Guard;
	public Button unlock_FireDragon;
	public Button unlock_Mage;
	public Button unlock_Rider;
	public Button unlock_IceDragon;
	public Button unlockCombo_GuardFireDragon;
	public Button unlockCombo_MageIceDragon;
	public Button unlockCombo_GuardFireDragonMageIceDragon;
	public Button unlockCombo_GuardFireDragonMageIceDragonRider;
}
