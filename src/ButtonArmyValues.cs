using UnityEngine.UI;

// One slot of an army grid; a level's enemy army is a list of these too.
public class ButtonArmyValues
{
	public Button button;
	public Image armyImage;
	public Army armyValue;
	public int returnMoney;
	public QuadID quadID;
	public int column;
	public int row;
}
