using UnityEngine;
using Ads;

/// <summary>
/// The game's side of the ads service, found on the AdsManager object.
/// </summary>
public class AdManager : MonoBehaviour
{
	public void ShowAd(string zone)
	{
		AdService.Show(zone);
	}
}
