using System;
using UnityEngine;
using UnityEngine.UI;

// A troop palette: each toggle below it is named after its troop; choosing one chooses that troop.
public class ArmyButtonManager : MonoBehaviour
{
	public Level_Manager level_Manager;
	Toggle[] toggles;

	void Start()
	{
		toggles = GetComponentsInChildren<Toggle>();
		foreach (Toggle toggle in toggles)
		{
			Army army = (Army)Enum.Parse(typeof(Army), toggle.name);
			toggle.onValueChanged.AddListener(state =>
			{
				if (state)
					level_Manager.SetArmy(army);
			});
		}
	}

	// The other army's palette may have chosen since: the troop on here is the one this army places.
	void Update()
	{
		Toggle chosen = Array.Find(toggles, toggle => toggle.isOn);
		if (chosen != null && level_Manager.armyValue.ToString() != chosen.name)
			level_Manager.SetArmy((Army)Enum.Parse(typeof(Army), chosen.name));
	}
}
