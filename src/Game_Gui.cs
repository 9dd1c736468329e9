/*
 * Holds the in-battle screen: pause and camera-switch buttons, four camera sprites, and five
 * cameras, each with its object and panel and, except for the head camera, the joysticks that
 * drive it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Game_Gui : Canvas_Gui
{
	public Button pause_Btn;
	public Button cameraSwitch_Btn;
	public Sprite spriteCamera1;
	public Sprite spriteCamera2;
	public Sprite spriteCamera3;
	public Sprite spriteCamera4;

	public CameraController cameraBest;
	public CameraController cameraFreelook;
	public CameraController cameraInputs;
	public CameraController cameraTopDown;
	/// <summary>
	/// GameController.Reset clears this camera's target before the bots are destroyed.
	/// </summary>
	public CameraController cameraHead;

	public GameObject cameraBest_GameObject;
	public GameObject cameraFreelook_GameObject;
	public GameObject cameraInputs_GameObject;
	public GameObject cameraTopDown_GameObject;
	public GameObject cameraHead_GameObject;

	// the joystick panels of each camera
	public GameObject cameraBestPanel;
	public GameObject cameraFreelookPanel;
	public GameObject cameraInputsPanel;
	public GameObject cameraTopDownPanel;
	public GameObject cameraHeadPanel;

	public Joystick cameraBest_JoystickMove;
	public Joystick cameraBest_JoystickRotate;
	public Joystick cameraFreelook_Joystick;
	public Joystick cameraInputs_Joystick;
	public Joystick cameraTopDown_Joystick;
}
