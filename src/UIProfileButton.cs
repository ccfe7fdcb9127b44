/*
 * Profile list button: setting Profile writes the profile name into a text component on the first
 * child, which is found once and cached. Selected shows the selection by enabling or disabling the
 * button's own Image.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIProfileButton : MonoBehaviour
{
    Jin.Profiles.Profile profile;
    public Jin.Profiles.Profile Profile
    {
        get
        {
            return profile;
        }
        set
        {
            profile = value;
            ProfileNameText.text = value.Name;
        }
    }

    TextMeshProUGUI profileNameText;
    TextMeshProUGUI ProfileNameText
    {
        get
        {
            if (profileNameText == null)
            {
                // The first child must carry a TextMeshProUGUI for the name to show.
                profileNameText = transform.GetChild(0).GetComponent<TextMeshProUGUI>();
            }
            return profileNameText;
        }
    }

    bool selected;
    public bool Selected
    {
        get
        {
            return selected;
        }
        set
        {
            selected = value;
            GetComponent<Image>().enabled = value;
        }
    }
}
