using UnityEngine;

// One of the battle's cameras: only the camera that canPlay takes the player's input.
public class CameraController : MonoBehaviour
{
	public bool canPlay;
	// the unit the head camera follows
	public Transform target;
	Vector3 startPosition;
	Quaternion startRotation;

	public void InitValues()
	{
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	public void Reset()
	{
		transform.position = startPosition;
		transform.rotation = startRotation;
	}
}
