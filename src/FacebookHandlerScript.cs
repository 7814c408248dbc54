using UnityEngine;
using Facebook;

/// <summary>
/// The game's side of Facebook, found on the FbHandler object. The login state is static, so every
/// scene sees the same one.
/// </summary>
public class FacebookHandlerScript : MonoBehaviour
{
	public static bool _islogin;

	public void LoginToFacebook()
	{
		FacebookService.LogIn();
		_islogin = FacebookService.loggedIn;
	}

	public void LogOut()
	{
		FacebookService.LogOut();
		_islogin = false;
	}

	public void ShareYourScore(int score)
	{
		FacebookService.Share("My score : " + score);
	}
}
