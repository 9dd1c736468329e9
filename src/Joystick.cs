using UnityEngine;

// An on-screen joystick of the battle view.
public class Joystick : MonoBehaviour
{
	public Vector2 input;

	public void Reset()
	{
		input = Vector2.zero;
	}
}
