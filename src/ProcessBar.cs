/*
 * Shows a fill-style progress bar; SetValue drives the image fill, which Unity clamps to 0..1.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessBar : MonoBehaviour
{
    public Image content;

    void Awake()
    {
        
    }

    public void SetEnable(bool enable)
    {
        gameObject.SetActive(enable);
    }

    public void SetValue(float value)
    {
        content.fillAmount = value;
    }
}
