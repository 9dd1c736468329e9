using UnityEngine;

// What every screen with its own canvas has.
public class Canvas_Gui : MonoBehaviour
{
	public Canvas thisCanvas;
	public CanvasGroup thisCanvasGroup;

	public void SetCanvas(bool state)
	{
		thisCanvas.enabled = state;
		thisCanvasGroup.interactable = state;
		thisCanvasGroup.blocksRaycasts = state;
	}
}
