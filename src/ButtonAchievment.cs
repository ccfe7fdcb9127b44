/*
 * Shows one achievement as an icon and, while the pointer is over it, a localized description in
 * the trophy screen's info panel. Init must run first, because it stores the progress value that
 * both the icon and the hover text are chosen from.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Minigame;


public class ButtonAchievment : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler {
    public string ShortName;
    public int Target;
    public int proggressValue;

    /// <summary>
    /// A positive value picks the icon for that value at full opacity; zero or less shows the
    /// value-1 icon at 30% alpha.
    /// </summary>
    public void Init(int value) {
        proggressValue = value;
        if (value > 0) {
            GetComponent<Image>().sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetAchievmentIcon(ShortName, value.ToString());
            GetComponent<Image>().color = Color.white;
        } else {
            GetComponent<Image>().sprite = GlobalSingletonBehaviour<ResourcesManager>.I.GetAchievmentIcon(ShortName, 1.ToString());
            GetComponent<Image>().color = new Color(1, 1, 1, 0.3f);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Clamping and then truncating maps progress to 0 or 1: 0 or a negative value reads the
        // value0 text, and 3 reads value1. Target fills the format slot.
        int number=(int)Mathf.Clamp01(proggressValue);
        var id=AchievementManager.GetIdAchievementTemplate(ShortName);
        var localisedKey=$"{id}_value{number}_desc";
        string str = string.Format (LocalizationManager.GetLocalizedString(localisedKey), Target);
          
        // The panel anchors to the first child's position, or to the origin when the button has no
        // children.
        if(transform.childCount>0)
        LocalSingletonBehaviour<TrophyScreenController>.I.OpenPanelInfo(str,transform.GetChild(0).GetComponent<RectTransform>().position);
        else LocalSingletonBehaviour<TrophyScreenController>.I.OpenPanelInfo(str,Vector2.zero);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        LocalSingletonBehaviour<TrophyScreenController>.I.ClosePanelInfo();
    }
}
