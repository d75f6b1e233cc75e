/*
 * Wraps rewarded video ads. Init starts the ad service with the game id. RewardAdsIsReady asks
 * whether the rewardedVideo placement can show. ShowRewardAds plays it and hands the result to
 * HandleShowResult, which calls the delegate for Finished, Skipped or Failed if that delegate is
 * set.
 */
using UnityEngine.Advertisements;

public delegate void UnityAdsRewardFullPlayed();
public delegate void UnityAdsRewardSkipped();
public delegate void UnityAdsRewardFailed();

/// <summary>
/// Rewarded video through Unity Ads; each show result goes to its handler.
/// </summary>
public class UnityAds : ISingleton<UnityAds>
{
    private const string GameId = "YOUR_UNITY_ADS_GAME_ID";
    private const string RewardedVideo = "rewardedVideo";

    public UnityAdsRewardFullPlayed unityAdsRewardFinished;
    public UnityAdsRewardSkipped unityAdsRewardSkipped;
    public UnityAdsRewardFailed unityAdsRewardFailed;

    public void Init()
    {
        Advertisement.Initialize(GameId);
    }

    public bool RewardAdsIsReady()
    {
        return Advertisement.IsReady(RewardedVideo);
    }

    public void ShowRewardAds()
    {
        Advertisement.Show(RewardedVideo, new ShowOptions { resultCallback = HandleShowResult });
    }

    private void HandleShowResult(ShowResult result)
    {
        // If the delegate for a result is unset, that result does nothing; any other ShowResult
        // value matches no case and is ignored.
        switch (result)
        {
            case ShowResult.Finished:
                if (unityAdsRewardFinished != null) unityAdsRewardFinished();
                break;
            case ShowResult.Skipped:
                if (unityAdsRewardSkipped != null) unityAdsRewardSkipped();
                break;
            case ShowResult.Failed:
                if (unityAdsRewardFailed != null) unityAdsRewardFailed();
                break;
        }
    }
}
