/*
 * Shows the "rewardedVideo" ad placement whenever ShowRewardedAd is called.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {

	public void ShowRewardedAd()
	{
		Advertisement.Show("rewardedVideo");
	}
}
