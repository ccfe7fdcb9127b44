/*
 * On Start, sets up each slot in artifactElements using the door at the same index in doors.
 * Locked slots are hidden behind their door, which is labelled with the unlock level; unlocked
 * slots are filled in.
 */
using UnityEngine;
using TMPro;

public class ArtifactShop : LocalSingletonBehaviour<ArtifactShop>
{
    [SerializeField] private GameObject[] doors;
    [SerializeField] private ArtifactElement[] artifactElements;

    /// <summary>
    /// Shared by all slots, so only one purchase awaits confirmation at a time.
    /// </summary>
    public bool IsBuy;

    private void Start()
    {
        for (int i = 0; i < artifactElements.Length; i++)
        {
            if (!artifactElements[i].CheckUnlock())
            {
                doors[i].gameObject.SetActive(true);

                doors[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = string.Format(LocalizationManager.GetLocalizedString("artifactshop_txt01") ,artifactElements[i].LevelUnlock);

                artifactElements[i].gameObject.SetActive(false);
            }
            else
            {
                artifactElements[i].SetActive();
            }
        }
    }
}
