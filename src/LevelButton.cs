/*
 * Shows one level slot as either locked or unlocked with its earned stars. When pressed, a locked
 * slot plays a deny sound and records the level in SelectLevelController, while an unlocked slot
 * plays an ok sound and loads the level through SceneTransitions.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public Image image;
    public Image lockImage;


    public Image[] starsImage;

    public AudioSource denyAudio;
    public AudioSource okAudio;

    private bool isLocked = true;

    void Awake()
    {
    }

    /// <summary>
    /// stars must lie between 0 and starsImage.Length. Stars up to that count are filled and the
    /// rest cleared, and a locked slot clears all of them.
    /// </summary>
    public void Load(bool isLocked, int stars)
    {
        this.isLocked = isLocked;
        if(isLocked)
        {
            lockImage.enabled = true;
            image.enabled = false;
            for(int i=0; i<starsImage.Length; i++)
            {
                starsImage[i].fillAmount = 0;
            }
        }
        else
        {
            lockImage.enabled = false;
            image.enabled = true;
            for(int i=0; i<stars; i++)
            {
                starsImage[i].fillAmount = 1;
            }
            for(int i=stars; i< starsImage.Length; i++)
            {
                starsImage[i].fillAmount = 0;
            }
        }

    }

    /// <summary>
    /// A newly opened slot shows no stars until Load is called with a count.
    /// </summary>
    public void Unlock()
    {
        isLocked = false;
        lockImage.enabled = false;
        image.enabled = true;
        for(int i=0; i<starsImage.Length; i++)
        {
            starsImage[i].fillAmount = 0;
        }
    }

    public void transitToLevel(int level)
    {
        // A locked press still stores the level as selectedLevel.
        if(isLocked)
        {
            denyAudio.Play();
            SelectLevelController.singleton.selectedLevel = level;
        }
        else 
        {   
            okAudio.Play();
            SceneTransitions.singleton.TransitToLevel(level);
        }
    }
}
