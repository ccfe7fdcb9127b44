/*
 * Teaches buying an upgrade. Launch blocks closing the buy panel; after half a second it disables
 * the start and chest buttons, hides all objects and shows an intro hint, and closing that hint
 * leads to the oven trays with an arrow. When the buy panel opens, its close button is hidden, and
 * once the previous hint is gone the arrow points at the accept button. Buying the upgrade
 * restores objects and buttons and stops the tutorial half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using RENDATIA;
using System.Collections.Generic;

public class TutorialImplementationShop : TutorialImplementation
{
	public TutorialImplementationShop() : base()
	{
	}

	public override void Launch()
	{
		base.Launch();
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy = false;
		StartCoroutine(DelayLaunch());		
	}	

	private IEnumerator DelayLaunch()
	{
		yield return new WaitForSeconds(0.5f);
		OnEnterUpgradesShop();
	}

	private void OnEnterUpgradesShop()
	{
		GameObject.Find("ButtonStart").GetComponent<Button>().interactable = false;
		GameObject.Find("Chest").GetComponent<Button>().interactable = false;


		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);        				
		LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_shop_hint1"), true, null, new System.Action(OnPanelHintAfterClose01), null, true, true, 7f, false);		
	}	

	private void OnPanelHintAfterClose01()
	{
		// The close callback may arrive after the tutorial is no longer working. When IsWork is
		// false, nothing further is started.
		if(IsWork == false) return;
		
		StartCoroutine(DelayPanelHintAfterClose01());
	}

	private IEnumerator DelayPanelHintAfterClose01()
	{
		yield return new WaitForSeconds(0.2f);

        SendEventRotateArrow("CakeOvenTrays", 170, SidesTutorialArrow.Left);

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "CakeOvenTrays");

        LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_shop_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left));

		StartObserve("OnPanelBuyOpen");
	}

	private void OnPanelBuyOpen()
	{
		if(IsWork == false) return;

		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();
		LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();
		
		// Hides the upgrade panel's close button so the player must buy. It is shown again both
		// after the purchase and in StopTutorial.
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("UpgradePanel").GetComponent<UpgradePanel> ().SetActiveButtonClose (false);

		StartCoroutine(WaitOpen());
	}
	
	private IEnumerator WaitOpen()
	{
		// ClosePanelHint was just called, so this waits frame by frame until PanelHint is neither
		// open nor opening before showing the next hint.
		while(LocalSingletonBehaviour<RENDATIA_WindowManager>.I.IsOpenOrOpening("PanelHint"))
		{
			yield return null;
		}
		
		GameObject buttonBuy = GameObject.Find("ButtonAcceptUpgrade");

		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(buttonBuy, SidesTutorialArrow.Left, 170);
		LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_shop_hint3"), false, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left));
		StartObserve("OnUpgradeBought");

		// OnPanelBuyOpen is released only here, after the wait, so a second panel-open
		// notification before then would run the handler again.
		StopObserve("OnPanelBuyOpen");
	}

	private void OnUpgradeBought(Notification notification)
	{
		if(IsWork == false) return;

		LocalSingletonBehaviour<TutorialManager>.I.ClosePanelHint();
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow();

        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", true);
		
		StartCoroutine(DelayStartCollectionTutorial());
		StopObserve("OnUpgradeBought");
		
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("UpgradePanel").GetComponent<UpgradePanel> ().SetActiveButtonClose (true);
		
	}

	private IEnumerator DelayStartCollectionTutorial()
	{
		yield return new WaitForSeconds(0.5f);

		// Stops the tutorial half a second after the purchase.
		StopTutorial();

		if(GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter") != -1)
		{
			yield break;
		}
	}

	/// <summary>
	/// Undoes the locks set at launch: panel closing, the start and chest buttons, and the upgrade
	/// panel's close button. It then lets the base class finish.
	/// </summary>
	public override void StopTutorial ()
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.CanClosePanelBuy = true;
		GameObject.Find("ButtonStart").GetComponent<Button>().interactable = true;
		GameObject.Find("Chest").GetComponent<Button>().interactable = true;
		
		LocalSingletonBehaviour<RENDATIA_WindowManager>.I.GetWindow("UpgradePanel").GetComponent<UpgradePanel> ().SetActiveButtonClose (true);
		
		base.StopTutorial ();
	}
}
