/*
 * Shows a firework amount as the fill of the first child's Image, which is looked up on first use.
 */
using UnityEngine;
using UnityEngine.UI;
public class FireworkHudBar : MonoBehaviour
{


    private float value;
    private Image image;
    public float MaxValue { get; private set; }
    public float Value {
        get { return value; }
        set {
            this.value = value;
            // Fill is value over max minus 0.06, clamped: 50 of 100 gives 0.44, and 6 or less of
            // 100 shows empty.
            Image.fillAmount = Mathf.Clamp01((Value / MaxValue) - 0.06f);
        }
    }

    private Image Image
    {
        get {
            if (image == null)
                image = transform.GetChild(0).GetComponent<Image>();

            return image; }
    }

    public void Init(float maxValue, float value)
    {
        MaxValue = maxValue;
        Value = value;
    }
}
