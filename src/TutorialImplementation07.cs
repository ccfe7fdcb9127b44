/*
 * Teaches serving three clients at once. Client appearances are counted and the three tables
 * cached; on the third, all tables become usable, an arrow points at their average position, and
 * the timer, ordering and client leaving are blocked. Menu deliveries, order appearances and
 * completed orders each have their own counter and each react on reaching three. The last of these
 * ends with an arrow to the artifact trigger and a final hint that stops the tutorial. The whole
 * tutorial is skipped when exactly two level tasks are already done.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialImplementation07 : TutorialImplementation
{
	private int countAppearClients = 0;
	private int countMenuGived = 0;
	private int countOrdersAppear = 0;
	private int countOrdersComplete = 0;
	private BaseObject cacheTable1;
	private BaseObject cacheTable2;
	private BaseObject cacheTable3;

	public TutorialImplementation07() : base()
	{
	}

	public override void Launch()
	{
		base.Launch();

		// Returning here leaves nothing observed, so none of the handlers below run.
		if(LocalSingletonBehaviour<LevelTasksManager>.I.GetDoneTasks().Count.Equals(2) == true)
		{
			return;
		}

		NotificationCenter.DefaultCenter().PostNotification(this, "SetActiveAllObjects", false);
        StartObserve("OnClientAppear");
		// OnOrderAppear is observed from the start, in parallel with the client step, so its
		// counter runs independently of the others.
		StartObserve("OnOrderAppear");
	}

	private void OnClientAppear(Notification notification)
	{
		countAppearClients++;

		if(countAppearClients == 1)
		{
			// The nth client's notification data fills the nth table field. No further appearances
			// are counted after the third, because observation stops below.
			cacheTable1 = (notification.data as BaseObject);
		}
		else if(countAppearClients == 2)
		{
			cacheTable2 = (notification.data as BaseObject);
		}
		else if(countAppearClients == 3)
		{
			cacheTable3 = (notification.data as BaseObject);
			cacheTable1.Available = true;
			cacheTable2.Available = true;
			cacheTable3.Available = true;

			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GetAveragePosition(new List<GameObject>(){cacheTable1.gameObject, cacheTable2.gameObject, cacheTable3.gameObject}), SidesTutorialArrow.Right, 200);
			LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level7_hint1"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right));

			LocalSingletonBehaviour<LevelLoopManager>.I.TimerIsUnlock = false;
			LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen = false;
			LocalSingletonBehaviour<LevelLoopManager>.I.CanClientLeave = false;
			StartObserve("OnMenuGived");
			StopObserve("OnClientAppear");
		}
	}

	private void OnMenuGived(Notification notification)
	{
		countMenuGived++;
		(notification.data as BaseObject).Available = false;

		if(countMenuGived == 3)
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("BoxTasks"), SidesTutorialArrow.Top, 225);
			LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint (LocalizationManager.GetLocalizedString("tutorial_hnt_level7_hint2"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(0, 0, LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().z), SidesTutorialArrow.Top));
			StopObserve("OnMenuGived");
		}
	}

	private void OnOrderAppear(Notification notification)
	{
		countOrdersAppear++;

		// Reads all three cached tables, so it expects the third client to have been counted
		// before the third order.
		if(countOrdersAppear == 3)
		{
			cacheTable1.Available = true;
			cacheTable2.Available = true;
			cacheTable3.Available = true;

            NotificationCenter.DefaultCenter().PostNotification(this, "TurnOnObject", "Biscuit");
            SendEventRotateArrow("Biscuit", 150, SidesTutorialArrow.Right);

            LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level7_hint3"), true, null, null, null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Right));

			StartObserve("OnOrderCompletedClientReturn");
			StopObserve("OnOrderAppear");
		}
	}

	private void OnOrderCompletedClientReturn(Notification notification)
	{
		(notification.data as BaseObject).Available = false;
		countOrdersComplete++;

		if(countOrdersComplete == 3)
		{
			LocalSingletonBehaviour<TutorialManager>.I.SetArrow(GameObject.Find("TriggerButtonArtifact"), SidesTutorialArrow.Left, 225);
			LocalSingletonBehaviour<TutorialManager>.I.ShowPanelHint(LocalizationManager.GetLocalizedString("tutorial_hnt_level7_hint7"), true, null, new System.Action(StopTutorial), null, LocalSingletonBehaviour<TutorialManager>.I.GetPositionPanelHint(new Vector3(LocalSingletonBehaviour<TutorialManager>.I.GetSizePanelHint().x, 0, 0), SidesTutorialArrow.Left), true, true, 7f, false);
			LocalSingletonBehaviour<TutorialManager>.I.MovePanelHint(Vector3.forward * 100);
			StopObserve("OnOrderCompletedClientReturn");
		}
	}

	/// <summary>
	/// Returns the component-wise mean of the objects' world positions. For example, (0,0,0),
	/// (2,0,4) and (4,0,2) sum to (6,0,6) and give (2,0,2). It is called here only with three
	/// objects; an empty list would divide by zero.
	/// </summary>
	private Vector3 GetAveragePosition(List<GameObject> objects)
	{
		Vector3 pos = Vector3.zero;

		int length = objects.Count;

		for(int i = 0; i < length; i++)
		{
			pos.x += objects[i].transform.position.x;
			pos.y += objects[i].transform.position.y;
			pos.z += objects[i].transform.position.z;
		}

		return pos/ length;
	}
}
