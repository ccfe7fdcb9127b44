/*
 * Specialises the drop item as a coin worth a fixed amount by type. It raises the sprite sorting
 * order while the coin flies in or out. On landing it posts OnCoinDropped and may register itself
 * as a dog target. On take it posts achievement and OnCoinTaked notifications, then adds its value
 * to the level's earned money.
 */
using System.Collections;
using UnityEngine;

public class CoinItem : BaseDropItem
{
	public enum Types
	{
		None = -1,
		Copper = 0,
		Silver = 1,
		Gold = 2,
		Extra = 3
	}

	[SerializeField]
	private Types coinType;

	public override IEnumerator Appear()
	{
		// Sorting order runs 1 in flight, 0 once landed and 2 while being taken.
		GetComponent<SpriteRenderer>().sortingOrder = 1;

		return base.Appear();
	}

	public override void OnAppear()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "OnCoinDropped", gameObject);

		GetComponent<SpriteRenderer>().sortingOrder = 0;
		GetComponent<SortingObject>().Sort();
		Debug.Log(LocalSingletonBehaviour<DogController>.Inited);

		// The dog is only given a target when its singleton exists in this level.
		if (LocalSingletonBehaviour<DogController>.Inited)
		{
			LocalSingletonBehaviour<DogController>.I.AddTarget(transform);
		}

		base.OnAppear();
	}

	/// <summary>
	/// Starts Take directly, without the CanTakeLoot check that TryTake makes.
	/// </summary>
	public void StartTake()
	{
		StartCoroutine(Take());
	}

	public override IEnumerator Take()
	{
		GetComponent<SpriteRenderer>().sortingOrder = 2;

		return base.Take();
	}

	public override void OnTaked()
	{
		NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("taketips", GetCostCoin(), false, 1));

		NotificationCenter.DefaultCenter().PostNotification(this, "OnCoinTaked");

		base.OnTaked();
	}

	public override void GiveProfit()
	{
		LocalSingletonBehaviour<LevelLoopManager>.I.EarnedMoney += GetCostCoin();
	}

	/// <summary>
	/// Copper 10, Silver 20, Gold 50, Extra 100. None or any other value gives 0, so a coin set to
	/// None adds nothing.
	/// </summary>
	private int GetCostCoin()
	{
		switch (coinType)
		{
		case Types.Copper:
			return 10;

		case Types.Silver:
			return 20;

		case Types.Gold:
			return 50;

		case Types.Extra:
			return 100;

		default:
			return 0;
		}
	}
}
