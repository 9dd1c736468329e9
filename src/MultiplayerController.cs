using UnityEngine;

// Sends the player's moves to the other player, and shows the other player's moves as the enemy army.
public class MultiplayerController : MonoBehaviour
{
	public Ui_Manager ui_Manager;
	public ConnectionScreen connectionScreen;
	public Level_Manager level_Manager;

	public void Send_Ready()
	{
		connectionScreen.Send("READY");
	}

	public void Send_ClearArmy()
	{
		connectionScreen.Send("CLEAR");
	}

	public void Send_Troop(int quad, int army, int column, int row, bool add)
	{
		connectionScreen.Send("MOVE\t" + quad + "\t" + army + "\t" + column + "\t" + row + "\t" + (add ? 1 : 0));
	}

	public void Receive(string[] fields)
	{
		if (fields[0] == "READY")
		{
			ui_Manager.MultiplayerEnemyReady();
			return;
		}
		if (fields[0] == "CLEAR")
		{
			ui_Manager.MultiplayerEnemyClearArmy();
		}
		else
		{
			// the other player's slot stands at the same quad, column and row of the enemy grid
			ButtonArmyValues slot = level_Manager.ButtonsEnemyValues.Find(value => (int)value.quadID == int.Parse(fields[1]) && value.column == int.Parse(fields[3]) && value.row == int.Parse(fields[4]));
			level_Manager.tempEnemyAvailableGold += slot.returnMoney;
			slot.armyValue = Army.None;
			slot.returnMoney = 0;
			if (fields[5] == "1")
			{
				ArmyValues troop = level_Manager.GetArmyValues((Army)int.Parse(fields[2]));
				slot.armyValue = troop.army;
				slot.returnMoney = troop.price;
				level_Manager.tempEnemyAvailableGold -= troop.price;
			}
			slot.armyImage.sprite = slot.armyValue == Army.None ? null : level_Manager.GetArmyValues(slot.armyValue).sprite;
			slot.armyImage.gameObject.SetActive(slot.armyValue != Army.None);
		}
		ui_Manager.SetAvailableTextsMultiplayer();
	}
}
