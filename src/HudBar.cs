/*
 * Shows value divided by maxValue as the Fill image's amount, starting empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudBar : MonoBehaviour
{

    public Image Fill;
    public Image Background;

    void Start()
    {
        Fill.fillAmount = 0;
    }

    public void RefreshUI(float value, float maxValue, bool smooth = false)
    {
        Fill.fillAmount = value / maxValue;
    }
}
