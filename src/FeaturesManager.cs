/*
 * Holds the scene's AL_Manager so other objects can reach it.
 */
using UnityEngine;

public class FeaturesManager : MonoBehaviour
{
	public AL_Manager alManager;
}
