using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes by name, straight or behind a video ad. Level numbers are zero-based, as in
/// GameControl, and scene names one-based.
/// </summary>
public class SceneTransitions : MonoBehaviour
{
    public static SceneTransitions singleton;

    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
        }
    }

    public void TransitToSceneByName(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// The ad loads the scene when it closes; with no ad ready the scene loads at once.
    /// </summary>
    public void TransitToSceneByNameAfterAd(string sceneName)
    {
        if (AdManager.singleton.isVideoAdReady())
        {
            AdManager.singleton.showVideoAd(sceneName);
        }
        else
        {
            TransitToSceneByName(sceneName);
        }
    }

    public void TransitToSelectLevel()
    {
        TransitToSceneByName("SelectLevelScene");
    }

    public void TransitToSelectLevelAfterAd()
    {
        TransitToSceneByNameAfterAd("SelectLevelScene");
    }

    public void TransitToLevel(int level)
    {
        TransitToSceneByName(string.Format("Level{0}", level + 1));
    }
}
