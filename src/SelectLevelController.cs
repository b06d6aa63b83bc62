/*
 * Fills the level select's three store descriptions with prices read from Purchaser's static
 * strings. Once LevelData shows the ad removal or all levels owned, it hides the matching button,
 * and it forwards the selected level to Purchaser. The first instance to wake becomes singleton.
 * Start reads LevelData.singleton, so that object must exist by then.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level select's store panels: prices in the descriptions, the restore tips, and hiding what
/// has been bought.
/// </summary>
public class SelectLevelController : MonoBehaviour
{
    public static SelectLevelController singleton;

    /// <summary>
    /// Passed unchanged to Purchaser.BuyUnlockLevel, and stays 0 until something sets it.
    /// </summary>
    public int selectedLevel = 0;

    public GameObject removeAdPanel;
    public GameObject removeAdButton;
    public GameObject unlockLevelPanel;
    public GameObject unlockAllLevelPanel;
    public GameObject unlockAllButton;

    public Text removeAdDescriptionText;
    public Text unlockLevelDescriptionText;
    public Text unlockAllLevelDescriptionText;
    public Text restorePurchaseTipsText;

    void Awake()
    {
        // A later instance leaves an existing singleton in place.
        if (singleton == null)
        {
            singleton = this;
        }
    }

    void Start()
    {
        // The store may have answered in an earlier scene, so the prices are shown here too.
        InitDescription();

        if (LevelData.singleton.isAdRemoved)
        {
            HideRemoveAdButton();
        }
        if (LevelData.singleton.isAllLevelUnlocked())
        {
            HideUnlockAllButton();
        }
    }

    public void InitDescription()
    {
        removeAdDescriptionText.text = "Remove all ads.(" + Purchaser.productPriceStrRemoveAd + ")";
        unlockLevelDescriptionText.text = "Unlock this level.(" + Purchaser.productPriceStrUnlockLevel + ")";
        unlockAllLevelDescriptionText.text = "Unlock all levels.(" + Purchaser.productPriceStrUnlockAllLevel + ")";
    }

    public void SetRestorePurchaseTips(bool isRestoring)
    {
        // True shows the in-progress text; false shows the failure text.
        restorePurchaseTipsText.text = isRestoring ? "Restoring purchases." : "Restoring purchases failed.";
    }

    public void BuyUnlockLevel()
    {
        Purchaser.singleton.BuyUnlockLevel(selectedLevel);
    }

    public void HideRemoveAdPanel()
    {
        removeAdPanel.SetActive(false);
    }

    public void HideRemoveAdButton()
    {
        removeAdButton.SetActive(false);
    }

    public void HideUnlockLevelPanel()
    {
        unlockLevelPanel.SetActive(false);
    }

    public void HideUnlockAllLevelPanel()
    {
        unlockAllLevelPanel.SetActive(false);
    }

    public void HideUnlockAllButton()
    {
        unlockAllButton.SetActive(false);
    }
}
