/*
 * Holds the game-over screen's buttons, texts and result image, the result sprites for levels,
 * custom battles and multiplayer, and the two reward amounts.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver_Gui : Canvas_Gui
{
	public RectTransform thisRect;
	public Button restart_Btn;
	public Button mainMenu_Btn;
	public Button share_Btn;
	public Button consumables_Btn;
	public Text title_Txt;
	public Text consumablesReward_Txt;
	public Image result_Img;
	public float alphaAdButtons = 0.5f;

	public Sprite continue_image;
	public Sprite playagain_image;
	public Sprite result_level_win;
	public Sprite result_level_fail;
	public Sprite result_custom_blue_win;
	public Sprite result_custom_red_win;
	public Sprite result_custom_multi_draw;
	public Sprite result_multi_you_win;
	public Sprite result_multi_you_lose;

	public int reward;
	// paid later, when the game-over rewarded ad completes
	public int finalReward;

	/// <summary>
	/// Overwrites both amounts together; nothing here pays them.
	/// </summary>
	public void SetRewardNumber(int reward, int finalReward)
	{
		this.reward = reward;
		this.finalReward = finalReward;
	}
}
