/*
 * Shared confirmation panel for artifact purchases: Init sets its name and description texts and
 * stores the caller's callback, and the accept and refuse buttons report true or false to it.
 */
using System;
using UnityEngine;
using TMPro;

public class PanelArtifactBuy : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI textNameUpgrade;
    [SerializeField] private TextMeshProUGUI textDescUpgrade;
    [SerializeField] public SkillMeterProgressBar SkillMeterProgressBar;
    [SerializeField] private GameObject[] Buttons;

    private Action<bool> callback;

    public void Init(string nameUpgrade, string descUpgrade, Action<bool> callback)
    {
        this.callback = callback;
        textNameUpgrade.text = nameUpgrade;
        textDescUpgrade.text = descUpgrade;
    }

    public void AcceptButton()
    {
        if (callback != null) 
        {
            callback.Invoke(true);
            // Cleared after one call, so further presses do nothing until Init stores a new
            // callback.
            callback = null;
        }
    }

    public void RefuseButton()
    {
        if (callback != null)
        {
            callback.Invoke(false);
            callback = null;
        }
    }

    public void SetActiveButtons(bool value) 
    {
        foreach (var item in Buttons)
        {
            item.gameObject.SetActive(value);
        }
    }
}
