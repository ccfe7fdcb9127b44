/*
 * Shows an upgrade offer with a title, description and cost, closes itself on Ok or Close, and
 * reports the outcome through OnResultPurchase. A successful purchase also posts "OnUpgradeBought"
 * through NotificationCenter before the event is raised.
 */
using RENDATIA;
using TMPro;
using UnityEngine;

public class UpgradePanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI descriptionText;
    [SerializeField] private TextMeshProUGUI costText;

    [SerializeField] private GameObject[] Buttons;
    [SerializeField] private GameObject buttonClose;

    public SkillMeterProgressBar SkillMeterProgressBar;


    /// <summary>
    /// Starts with an empty handler, so raising the event needs no null check.
    /// </summary>
    public event System.Action<bool> OnResultPurchase = (bool a) => { };


    public void Init(string title, string description, int cost, Vector3 position)
    {
        // The panel is placed at a world-space position given by the caller.
        transform.position = position;
        titleText.text = title;
        descriptionText.text = description;
        costText.text = string.Format(LocalizationManager.GetLocalizedString("shop_txt1"),
                                          "<color=#5f7402>",
                                          cost,
                                          "</color>");
    }

    public void Close()
    {
        // The result callback is handed to CloseWindow as its first action, so the outcome is
        // reported as part of closing rather than at the moment of the click.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(UnsuccessPurchase, null, "UpgradePanel", false, false);
    }

    public void Ok()
    {
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(SuccessPurchase, null, "UpgradePanel", false, false);
    }

    private void SuccessPurchase()
    {
		// The notification is posted before OnResultPurchase, so its observers run ahead of event
		// subscribers.
		NotificationCenter.DefaultCenter().PostNotification(this, "OnUpgradeBought");
        OnResultPurchase(true);
    }

    private void UnsuccessPurchase()
    {
        OnResultPurchase(false);
    }

    /// <summary>
    /// Shows or hides every object in Buttons at once.
    /// </summary>
    public void SetActiveButtons(bool value)
    {
        foreach (GameObject button in Buttons)
        {
            button.gameObject.SetActive(value); 
        }
    }
    
    public void SetActiveButtonClose(bool value)
    {
        buttonClose.gameObject.SetActive(value);
    }
}
