/*
 * Logs the user out of Facebook, then loads scene index 0.
 */
using UnityEngine;
using Facebook;
using Facebook.Unity;

public class FbLogout : MonoBehaviour {

	public void LogOutOfFacebook(){
		FB.LogOut ();
		LoadingScreenManager.LoadScene (0);
	}
}
