using System;
using UnityEngine;
using UnityEngine.UI;

// A troop palette: each toggle below it is named after its troop; choosing one chooses that troop.
public class ArmyButtonManager : MonoBehaviour
{
	public Level_Manager level_Manager;

	void Start()
	{
		foreach (Toggle toggle in GetComponentsInChildren<Toggle>())
		{
			Army army = (Army)Enum.Parse(typeof(Army), toggle.name);
			toggle.onValueChanged.AddListener(state =>
			{
				if (state)
					level_Manager.SetArmy(army);
			});
		}
	}
}
