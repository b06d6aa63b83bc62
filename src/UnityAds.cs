using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Wraps the Unity Ads video and rewarded video, the other network AdManager can choose.
/// </summary>
public class UnityAds : MonoBehaviour
{
    public static UnityAds singleton;

    string gameId = "YOUR_UNITY_ADS_GAME_ID";
    string videoPlacementId = "video";
    string rewardedVideoPlacementId = "rewardedVideo";

    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
    }

    void Start()
    {
        Advertisement.Initialize(gameId);
    }

    public bool isVideoReady()
    {
        return Advertisement.IsReady(videoPlacementId);
    }

    /// <summary>
    /// Loads sceneName when the video ends, however it ends.
    /// </summary>
    public void ShowVideoAd(string sceneName)
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = (result) => SceneManager.LoadScene(sceneName);
        Advertisement.Show(videoPlacementId, options);
    }

    public bool isRewardedVideoReady()
    {
        return Advertisement.IsReady(rewardedVideoPlacementId);
    }

    /// <summary>
    /// Only a video watched to the end frees the car, as Admob's reward does.
    /// </summary>
    public void ShowRewardedAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = (result) =>
        {
            if (result == ShowResult.Finished)
            {
                CarController.singleton.Released();
            }
        };
        Advertisement.Show(rewardedVideoPlacementId, options);
    }
}
