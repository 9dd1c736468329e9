using UnityEngine;

// Which store this build is for.
public class PackagesManager : MonoBehaviour
{
	public App_Stores whichStore = App_Stores.Google;
}
