/*
 * Holds the settings screen's controls and three content panels (settings, tutorial and level
 * stats), with on and off sprites for the sound and music toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings_Gui : Canvas_Gui
{
	public Button back_Btn;
	public Toggle sound_Toggle;
	public Toggle music_Toggle;
	public Sprite soundIsOn;
	public Sprite soundIsOff;
	public Sprite musicIsOn;
	public Sprite musicIsOff;

	public Button settings_Btn;
	public Button tutorial_Btn;
	public Button levelStats_Btn;
	public Button privacyPolicy_Btn;
	public Button termsOfUse_Btn;
	public Button facebook_Btn;
	public Button twitter_Btn;

	public GameObject settingsContent;
	public GameObject tutorialContent;
	public GameObject levelStatsContent;

	/// <summary>
	/// Each setter touches only its own panel, so showing one leaves the others as they were.
	/// </summary>
	public void SetSettingsContent(bool state)
	{
		settingsContent.SetActive(state);
	}

	public void SetTutorialContent(bool state)
	{
		tutorialContent.SetActive(state);
	}

	public void SetLevelStatsContent(bool state)
	{
		levelStatsContent.SetActive(state);
	}
}
