/*
 * Shows a rewarded video ad through Unity Ads and grants gold when it is watched to the end. Start
 * initializes the SDK only on supported platforms, ShowAd shows the placement only when it is
 * ready, and HandleShowResult, passed as the show callback, adds 50 to both Data.Golds and
 * Data.CurrentGolds and saves only on Finished.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Advert : MonoBehaviour
{
    string gameId = "YOUR_GAME_ID";
    string placementId = "rewardedVideo";

    void Start()
    {
        if (Advertisement.isSupported)
        {
            Advertisement.Initialize(gameId, true);
        }
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady(placementId))
        {
            // Cleared before the ad is shown, so the flag stays false whatever result comes back.
            Data.Ads = false;
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(placementId, options);
        }
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Data.Ads = false;
                Data.Golds += 50;
                Data.CurrentGolds += 50;
                SaveLoad.Save();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
