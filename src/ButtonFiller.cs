/*
 * Sets the fill fraction of the Image on this GameObject, and does nothing when there is none.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonFiller : MonoBehaviour {
    private Image image;

    void Awake(){
        image = GetComponent<Image>();
    }

    public void setValue(float value)
    {
        if (image) {
            image.fillAmount = value;
        }
    }
}
