using UnityEngine;

// A unit on the battlefield.
public class Bot : MonoBehaviour
{
	public GameController gc;
	public bool playerTeam;
	public Army army;
	public int health;
	public int damage;
	public int pendingDamage;

	// Tapping a unit in battle follows it with the head camera.
	void OnMouseDown()
	{
		if (!gc.isPlaying)
			return;
		gc.ui_Manager.game_Gui.cameraHead.target = transform;
		gc.ui_Manager.ChangeCamera(Custom_CameraType.Head);
	}
}
