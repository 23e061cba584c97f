using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a fraction from 0 to 1 as the fill of its image.
/// </summary>
public class ProgressBar : MonoBehaviour {

    public Image fill;

    public void SetValue(float value)
    {
        fill.fillAmount = Mathf.Clamp01(value);
    }
}
