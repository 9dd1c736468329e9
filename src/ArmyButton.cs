using UnityEngine;
using UnityEngine.EventSystems;

// A slot of an army grid: a press adds or removes a troop; the release ends the stroke.
public class ArmyButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public Ui_Manager ui_Manager;
	public ButtonArmyValues buttonArmyValues;

	public void OnPointerDown(PointerEventData eventData)
	{
		ui_Manager.ButtonsEvent(buttonArmyValues);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		ui_Manager.previousResult = Ui_Manager.EventResultTroop.None;
	}
}
