/*
 * A progress slot with three states. Setting Type stores the value and shows the coin icon for
 * Coin, the green icon for Green, or neither for Grey.
 */
using UnityEngine;

public class ProgressBarSlot : MonoBehaviour
{
    public enum Types
    {
        Grey, Coin, Green
    }
    [SerializeField]
    private Types type;
    [SerializeField]
    private GameObject coinIcon;
    [SerializeField]
    private GameObject greenIcon;

    public Types Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
            switch (value)
            {
                case Types.Coin:
                    greenIcon.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(true);
                    break;
                case Types.Green:
                    greenIcon.gameObject.SetActive(true);
                    coinIcon.gameObject.SetActive(false);
                    break;
                case Types.Grey:
                    greenIcon.gameObject.SetActive(false);
                    coinIcon.gameObject.SetActive(false);
                    break;
            }
        }
    }

    void Start()
    {
        // Assigning the serialized value to itself runs the setter, so the icons match the state
        // chosen in the inspector.
        Type = Type;
    }
}
