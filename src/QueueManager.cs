/*
 * Moves the agent through player-ordered stations one at a time. Stations enqueue themselves
 * through AddTargetToQueue, and ProcessQueue then dequeues each one. It points the agent at the
 * station, waits until the agent is close in the ground plane, removes a checkmark and runs the
 * station's Process. A right click cancels pending orders and restarts the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QueueManager : LocalSingletonBehaviour<QueueManager>
{
	private Queue<BaseObject> orderQueue = new Queue<BaseObject>();

	private BaseObject currentObject;

	private bool processing;

	public void DoInit()
	{
		StartCoroutine(ProcessQueue());
	}

	private void Update()
	{
		// A right click empties the queue and restarts ProcessQueue, which also abandons the
		// running WaitForArrival. Stations trimmed here keep at most the one checkmark already in
		// progress.
		if (Input.GetMouseButtonDown(1))
		{
			NotificationCenter.DefaultCenter().PostNotification(this, "ClearUnusedCheckmarks");

			LocalSingletonBehaviour<KattyInteractiveAgent>.I.SetTarget(null);

			foreach (var obj in orderQueue)
			{
				ClearUnusedCheckmarks(obj);
			}

			orderQueue.Clear();

			StopAllCoroutines();
			StartCoroutine(ProcessQueue());

			if (currentObject != null)
			{
				ClearUnusedCheckmarks(currentObject);
			}
		}
	}

	private void ClearUnusedCheckmarks(BaseObject obj)
	{
		if (obj.CanCancelNotStartedAction)
		{
			if (obj.Processing)
			{
				if (obj.CountCheckmarks > 1)
				{
					while (obj.CountCheckmarks > 1)
					{
						obj.RemoveLastCheckmark();
					}
				}
			}
			else
			{
				obj.ClearAllCheckmarks();
			}
		}
	}

	public Vector3 GetAgentPos()
	{
		return LocalSingletonBehaviour<KattyInteractiveAgent>.I.transform.position;
	}

	public bool AddTargetToQueue(BaseObject sender)
	{
		// At most three queued uses per station, counted by its checkmarks.
		if (sender.CountCheckmarks < 3)
		{
			orderQueue.Enqueue(sender);

			return true;
		}

		return false;
	}

	/// <summary>
	/// The first call after a dequeue only clears the processing flag. A further call drops the
	/// next queued order.
	/// </summary>
	public void NextOrder()
	{
		if (processing)
		{
			processing = false;
		}
		else
		{
			orderQueue.Dequeue();
		}
	}

	private IEnumerator ProcessQueue()
	{
		while (!LocalSingletonBehaviour<LevelLoopManager>.I.LevelOver)
		{
			if (orderQueue.Count > 0)
			{
				currentObject = orderQueue.Dequeue();
				LocalSingletonBehaviour<KattyInteractiveAgent>.I.SetTarget(currentObject.TargetPoint);
				processing = true;
				yield return WaitForArrival();
				currentObject = null;
			}

			yield return null;
		}
	}

	private IEnumerator WaitForArrival()
	{
		// необходимо убедиться, что позиция агента находится рядом с позицией таргетной кнопки
		while (Vector3.Distance(GetCorrectPosition(currentObject.TargetPoint.transform.position), GetCorrectPosition(GetAgentPos())) > currentObject.GetMaxSize())
		{
			yield return null;
		}

		LocalSingletonBehaviour<KattyInteractiveAgent>.I.SetTarget(null);

		// Stations that set RemoveCheckmarkManualy remove their own checkmark.
		if (!currentObject.RemoveCheckmarkManualy)
		{
			currentObject.RemoveLastCheckmark();
		}

		yield return currentObject.StartCoroutine(currentObject.Process());
	}

	public Vector3 GetCorrectPosition(Vector3 input)
	{
		return new Vector3(input.x, 0, input.z);
	}
}
