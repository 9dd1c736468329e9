/*
 * Holds a toast's object, its message text and a CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToastCustom_Gui : MonoBehaviour
{
	public GameObject toast;
	public Text toastMessage_Txt;
	public CanvasGroup toastCanvasGroup;
}
