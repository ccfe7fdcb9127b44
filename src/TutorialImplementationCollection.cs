/*
 * Walks the player through buying an artifact. Launch disables the start button, hides all objects
 * and points at the artifact shop trigger. Entering the shop clears the hint, and a coroutine
 * waits for the hint window to finish before pointing at the first artifact. Opening the accept
 * panel moves the arrow to the confirm button and blocks refusal. The buy callback stops the
 * tutorial, which restores every button it touched.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TutorialImplementationCollection : TutorialImplementation {
    /// <summary>
    /// Cached at launch so StopTutorial can re-enable it without another lookup.
    /// </summary>
    private Button btnStart;
    
    public TutorialImplementationCollection() : base()
    {
    }
    
    public override void Launch()
    {
        base.Launch();
        
        btnStart = GameObject.Find("ButtonStart").GetComponent<Button>();
        SetInteretableButton(btnStart, false);
        SetInteretableButton("Chest", true);

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("TriggerButtonArtifact").transform.position, SidesTutorialArrow.Top, 250);
        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_artifactshop_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Top));
        StartObserve("OnEnterInArtifactShop");
        
    }
    
    private void OnEnterInArtifactShop(Notification notification)
    {
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
        LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();
        StartCoroutine(DelayHint());
        StopObserve("OnEnterInArtifactShop");
        // The buy observation is armed now, while the accept-panel step is armed only after the
        // delayed hint.
        StartObserve("OnArtifactBuyCallback");
    }
    
    /// <summary>
    /// Polls each frame while PanelHint is open or closing, then waits a further 0.3 seconds before
    /// showing the next hint. Back navigation is disabled here, so the player stays in the shop.
    /// </summary>
    private IEnumerator DelayHint(){
        while (LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsOpen("PanelHint") || LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.IsClosing("PanelHint"))
        {            
            yield return null;
        }
        yield return new WaitForSeconds(0.3f);
        SetInteretableButton("ButtonBackArtifact", false);
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("artifact1"), SidesTutorialArrow.Right, 300);
        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_artifactshop_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right));
        StartObserve("OnPanelAcceptArtifactOpen");
    }
    
    private void OnPanelAcceptArtifactOpen(Notification notification)
    {
        GameObject button = GameObject.Find("AcceptArtifactBuy");
        LocalSingletonBehaviour<TutorialManager>.I.SetArrow(button, SidesTutorialArrow.Left, 170);
        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_artifactshop_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left));
        // Refuse is disabled so that only the accept button leads on.
        SetInteretableButton("Refuse", false);
        StopObserve("OnPanelAcceptArtifactOpen");
    }
    
    private void OnArtifactBuyCallback(Notification notification)
    {
        StopTutorial();
    }

    /// <summary>
    /// Re-enables every button this tutorial may have disabled before calling the base stop. The
    /// name-based overload skips objects that are not found.
    /// </summary>
    public override void StopTutorial()
    {
        SetInteretableButton(btnStart, true);
        SetInteretableButton("Chest", true);
        SetInteretableButton("Refuse", true);
        SetInteretableButton("ButtonBackArtifact", true);
        SetInteretableButton("AcceptArtifactBuy", true);

        base.StopTutorial();
    }

    private void SetInteretableButton(string nameObject, bool value)
    {
        // Looks the object up by name. If none is found nothing changes, which lets StopTutorial
        // name buttons from windows that may be closed.
        if(GameObject.Find(nameObject) != null){
            GameObject.Find(nameObject).GetComponent<Button>().interactable = value;
        }        
    }
    
    private void SetInteretableButton(Button btn, bool value)
    {
        btn.interactable = value;
    }
}
