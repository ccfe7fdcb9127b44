/*
 * Before a level starts, shows the level number, the money goal, the expert target and the titles
 * of up to two tasks. When the player continues, it closes its window and raises OnCloseFinish.
 */
using RENDATIA;
using System;
using TMPro;
using UnityEngine;

public class LevelStartPanel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI titleText;
    [SerializeField] private TextMeshProUGUI goalText;
    [SerializeField] private TextMeshProUGUI expertText;

    [SerializeField] private TextMeshProUGUI taskTitleText;
    [SerializeField] private TextMeshProUGUI task1Text;
    [SerializeField] private TextMeshProUGUI task2Text;


    /// <summary>
    /// Starts with an empty handler, so the delegate handed to the window manager is never null.
    /// </summary>
    public event Action OnCloseFinish = () => { };


    public void Init()
    {
        Level level = LocalSingletonBehaviour<LevelLoopManager>.I.Level;
        titleText.text = string.Format(LocalizationManager.GetLocalizedString("game_txt1"), level.Number);
        goalText.text = string.Format("${0}", level.Goal);
        expertText.text = string.Format("${0}", level.Expert);
        // Task rows start hidden and are enabled only for tasks that exist, at most two.
        taskTitleText.enabled = false;
        task1Text.enabled = false;
        task2Text.enabled = false;
        if (level.Tasks.Count > 0)
        {
            taskTitleText.enabled = true;
            task1Text.enabled = true;
            task1Text.text = level.Tasks[0].GetTitle();
            if (level.Tasks.Count > 1)
            {
                task2Text.enabled = true;
                task2Text.text = level.Tasks[1].GetTitle();
            }
        }
    }


    public void Continue()
    {
        // The delegate value is read when this call is made, so handlers subscribed after Continue
        // is pressed are not called for this close.
        LocalSingletonBehaviour<RENDATIA_WindowManager>.I.CloseWindow(null, OnCloseFinish, "LevelStartPanel", false, false);
    }
}
