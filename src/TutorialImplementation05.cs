/*
 * Guides the player through serving one ice cream order with a topping. The first client's table
 * is cached and made usable, then locked again once the menu is handed over. The order brings an
 * arrow to that table and a hint whose close starts a coroutine that shows the ice cream. A count
 * of inventory additions moves the hint to the topping after the first item and back to the table
 * after the second. A completed order ends the tutorial.
 */
using UnityEngine;
using System.Collections;

public class TutorialImplementation05 : TutorialImplementation
{
	private BaseObject cacheTable;
	/// <summary>
	/// Counts AddToInventory notifications. A value of 1 selects the topping step, and any later
	/// value selects the serve step.
	/// </summary>
	private int countItemsAdded = 0;

	public TutorialImplementation05() : base()
	{
	}

	public override void Launch()
	{
		base.Launch();
        NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        StartObserve("OnClientAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		// The notification data is expected to be the client's table. It is kept for the later
		// arrows and availability changes.
		cacheTable = (notification.data as BaseObject);
		cacheTable.Available = true;
		LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
		StartObserve("OnMenuGived");
		StopObserve("OnClientAppear");
	}

	/// <summary>
	/// The table stays unavailable from here until the second item is added to the inventory.
	/// </summary>
	private void OnMenuGived()
	{
		cacheTable.Available = false;
		StartObserve("OnOrderAppear");
		StopObserve("OnMenuGived");
	}

	private void OnOrderAppear(Notification notification)
	{
		LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject.transform.position, SidesTutorialArrow.Bot, 100);

		LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level5_hint1"), true, null, new System.Action (OnPanelHintClosed), null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot), true, true, 3f, false);
		StopObserve("OnOrderAppear");
	}

	private void OnPanelHintClosed()
	{
		StartCoroutine (IEOnPanelHintClosed ());
	}

	/// <summary>
	/// Waits one frame after the close callback before turning on the ice cream and showing the
	/// next hint. That hint has no close action, so progress depends only on AddToInventory.
	/// </summary>
	private IEnumerator IEOnPanelHintClosed()
	{
		yield return null;

        NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "IceCream");
        SendEventRotateArrow("IceCream", 150, SidesTutorialArrow.Top);

		LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level5_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Top));
		StartObserve ("AddToInventory");
	}

	private void AddToInventory(Notification notification)
	{
		countItemsAdded++;

		// Example: the first added item gives a count of 1, which swaps the ice cream for the
		// topping. The second gives 2 and falls to the else branch, which re-enables the table.
		if (countItemsAdded == 1)
		{
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOffObject", "IceCream");
            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "IceCreamTopping1");
            SendEventRotateArrow("IceCreamTopping1", 150, SidesTutorialArrow.Top);
			LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level5_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Top));
		}
		else
		{
			cacheTable.Available = true;
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(cacheTable.gameObject.transform.position, SidesTutorialArrow.Bot, 100);
			LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level5_hint4"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Bot));
			StopObserve("AddToInventory");
			StartObserve("OnOrderCompleted");
		}
	}

	private void OnOrderCompleted(Notification notification)
	{
		StopTutorial();
	}
}
