/*
 * Drives the trophy screen. Start calls ForceFadeIn on the fade manager, matches each serialized
 * achievement button to the user's achievement with the same short name and gives it that
 * achievement's progress and target, then waits 0.3 seconds and awaits a three-second FadeOut.
 * OpenPanelInfo and ClosePanelInfo show or hide one shared info panel. The transit flag makes Back
 * do nothing while the opening fade runs and after a menu load has started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrophyScreenController : LocalSingletonBehaviour<TrophyScreenController>
{   
    bool transit;

    [SerializeField]
    ButtonAchievment[] buttons;

    [SerializeField]
    PanelInfo panelInfo;

    IEnumerator delayOpenPanelInfo;

    IEnumerator delayClosePanelInfo;

    public bool flag = false;

    float timer;

    float needTime = 0.3f;
    
    IEnumerator Start()
    {
        transit = true;
        LocalSingletonBehaviour<FadeManager>.I.ForceFadeIn();
        List<Achievment> achs = GlobalSingletonBehaviour<UserData>.I.GetAchievments(AchievementManager._AchievmentNames);
        int countButtons = buttons.Length;
        int countAchs = achs.Count;
        // A button with no matching achievement keeps its serialized state; if several
        // achievements share a short name, the last one in the list wins.
        for (int a = 0; a < countButtons; a++)
        {
            for (int b = 0; b < countAchs; b++)
            {
                if (buttons[a].ShortName.Equals(achs[b].ShortName))
                {
                    buttons[a].Init(achs[b].GetProggressValue());
                    buttons[a].Target = achs[b].GetTargetValue();
                }
            }
        }
        yield return new WaitForSeconds(0.3f);
        yield return LocalSingletonBehaviour<FadeManager>.I.FadeOut(3f);
        transit = false;
    }
    
    public void OpenPanelInfo(string message, Vector2 pos)
    {
        panelInfo.gameObject.SetActive(true);
        panelInfo.Init(message, pos);
    }

    public void ClosePanelInfo()
    {
        panelInfo.gameObject.SetActive(false);
    }

    public void Back()
    {
        if (transit)
        {
            return;
        }
        transit = true;
        GlobalSingletonBehaviour<TransitionManager>.I.LoadMenu();
    }
}
