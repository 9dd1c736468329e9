using UnityEngine;
using UnityEngine.UI;

// The info panel: a title, a text and a close button.
public class RateInfo_Gui : MonoBehaviour
{
	public GameObject thisPanel;
	public Text title_Txt;
	public Text description_Txt;
	public Button close_Btn;
}
