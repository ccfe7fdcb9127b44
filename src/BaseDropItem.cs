/*
 * Drives a pooled loot item through the states Ready, Appearing, Live, Taking and Dead using
 * coroutines. Init must run first to reset the item, then StartDrop flies it from its start to its
 * rest point. On landing, Live counts down liveDuration; a successful TryTake during that window
 * flies it to the take point, pays out through GiveProfit and returns it to the ObjectPool.
 * Otherwise Death frees it. Subclasses add behaviour through the On* hooks, and outside code
 * listens through the matching events.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseDropItem : MonoBehaviour
{
	public enum DropItemStates
	{
		Ready,
		Appearing,
		Live,
		Taking,
		Dead
	}

	/// <summary>
	/// Coroutines read this to cut each other short: Live stops counting once Take moves it off
	/// Live, and Take refuses any state but Live.
	/// </summary>
	public DropItemStates State;

	[SerializeField]
	protected float appearMoveSpeed;

	[SerializeField]
	protected float takeMoveSpeed;

	protected Vector3 appearStartPosition;
	protected Vector3 appearEndPosition;
	protected Vector3 takeEndPosition;
	protected float liveDuration;

	public Vector3 AppearEndPosition
	{
		get
		{
			return appearEndPosition;
		}
	}

	public Vector3 TakeEndPosition
	{
		get
		{
			return takeEndPosition;
		}
	}

	public float LiveDuration
	{
		get
		{
			return liveDuration;
		}
	}

	#region Events

	public event System.Action<BaseDropItem> OnAppearEvent = delegate { };

	public event System.Action<BaseDropItem> OnDeadEvent = delegate { };

	public event System.Action<BaseDropItem> OnLiveEvent = delegate { };

	public event System.Action<BaseDropItem> OnTakedEvent = delegate { };

	#endregion

	/// <summary>
	/// Silently ignored while LevelLoopManager forbids looting; Take itself also does nothing
	/// unless the item is Live.
	/// </summary>
	public void TryTake()
	{
		if (!LocalSingletonBehaviour<LevelLoopManager>.I.CanTakeLoot)
		{
			return;
		}

		StartCoroutine(Take());
	}

	public abstract void GiveProfit();

	public virtual void Init(Vector3 appearStartPosition, Vector3 appearEndPosition, Vector3 takeEndPosition, float liveDuration)
	{
		// A reused pooled item may still run Live or MoveToPoint from its last drop, so these are
		// stopped before the fields change.
		StopAllCoroutines();

		State = DropItemStates.Ready;
		this.appearStartPosition = appearStartPosition;
		this.appearEndPosition = appearEndPosition;
		this.takeEndPosition = takeEndPosition;
		this.liveDuration = liveDuration;

		transform.position = appearStartPosition;

		// Expects a TrailRenderer on child 0. Clearing it keeps the trail from streaking from the
		// item's previous pooled position.
		transform.GetChild(0).GetComponent<TrailRenderer>().Clear();
	}

	public virtual void StartDrop()
	{
		StartCoroutine(Appear());
	}

	public virtual IEnumerator Appear()
	{
		State = DropItemStates.Appearing;
		Cyvatix.Audio.AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("item_fly"),
			Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
		yield return MoveToPoint(appearStartPosition, appearEndPosition, appearMoveSpeed);

		// StartCoroutine runs Live up to its first yield at once, so OnLive and OnLiveEvent fire
		// before OnAppear and OnAppearEvent.
		StartCoroutine(Live());

		OnAppear();
		OnAppearEvent(this);
	}

	public virtual IEnumerator Live()
	{
		State = DropItemStates.Live;

		OnLive();
		OnLiveEvent(this);

		float liveTimeDown = liveDuration;

		while (liveTimeDown > 0 && State == DropItemStates.Live)
		{
			liveTimeDown -= Time.deltaTime;

			yield return null;
		}

		// Death only starts when the timer ran out; a Take that began mid-countdown leaves the
		// state as Taking and skips it.
		if (State == DropItemStates.Live)
		{
			StartCoroutine(Death());
		}
	}

	public virtual IEnumerator Take()
	{
		if (State != DropItemStates.Live)
		{
			yield break;
		}

		State = DropItemStates.Taking;

		yield return MoveToPoint(appearEndPosition, takeEndPosition, takeMoveSpeed);

		// Back to Ready before the pool takes the object, so a later Init finds a clean state.
		State = DropItemStates.Ready;

		OnTaked();
		OnTakedEvent(this);
		GiveProfit();

		LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject);
	}

	public virtual IEnumerator Death()
	{
		State = DropItemStates.Dead;

		OnDead();
		OnDeadEvent(this);

		LocalSingletonBehaviour<ObjectPool>.I.FreeItem(gameObject);
		yield return null;
	}

	public virtual void OnAppear()
	{
	}

	public virtual void OnLive()
	{
	}

	public virtual void OnTaked()
	{
	}

	public virtual void OnDead()
	{
	}

	public virtual IEnumerator MoveToPoint(Vector3 from, Vector3 to, float speed)
	{
		if (to.Equals(from))
		{
			yield break;
		}

		Vector3 fly_direction = to - from;
		float distance = fly_direction.magnitude;
		fly_direction.Normalize();
		Vector3 curr_direction = fly_direction;

		// The control point keeps the start's x and the end's z, which bends the path away from a
		// straight line; only its y comes from the true midpoint.
		Vector3 middle_pnt = from + fly_direction * (distance / 2);
		middle_pnt.x = from.x + 0.0001f;
		middle_pnt.z = to.z + 0.0001f;

		float curr_distance = 0;

		Vector3 currValue = Vector3.zero;
		Vector3 currPos = Vector3.zero;

		Cyvatix.Audio.AudioManager.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("item_fly"),
			Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);

		while (true)
		{
			// The curve fraction grows by speed·deltaTime/distance each frame. For example, with
			// distance 10 and speed 5, it reaches 1 after about 2 seconds.
			currValue = fly_direction * speed * Time.deltaTime;
			curr_distance += currValue.magnitude;

			currPos = Utils.GetBezier2Point(from, middle_pnt, to, curr_distance / distance);
			curr_direction = currPos - transform.position;
			curr_direction.Normalize();

			transform.position = currPos;

			bool isX = false;
			bool isZ = false;

			// Arrival is checked per axis against the direction of the last step. Both x and z
			// must have reached or passed the target before the loop ends.
			if ((curr_direction.x > 0 && currPos.x >= to.x) || (curr_direction.x < 0 && currPos.x <= to.x))
			{
				isX = true;
			}

			if ((curr_direction.z > 0 && currPos.z >= to.z) || (curr_direction.z < 0 && currPos.z <= to.z))
			{
				isZ = true;
			}

			if (isX && isZ)
			{
				break;
			}

			yield return 0;
		}
	}
}
