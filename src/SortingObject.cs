/*
 * Sets an object's y position from its z position or a pivot's, plus zOffset. The default maps z
 * to −z·0.1, and CustomSort can replace it. Start sorts once, and callers such as CoinItem re-sort
 * after moving. For example, z 20 with zOffset 0.5 gives y −1.5.
 */
using System;
using UnityEngine;

public class SortingObject : MonoBehaviour
{
	public Func<float, float> CustomSort;
	[SerializeField]
	private GameObject pivotSort;
	[SerializeField]
	private float zOffset;
	private float sortValue = 0;

	protected virtual void Start()
	{
		Sort();
	}

	public void Sort()
	{
		if (CustomSort == null)
		{
			if (pivotSort != null)
			{
				sortValue = SortSprite(pivotSort.transform.position.z);
			}
			else
			{
				sortValue = SortSprite(transform.position.z);
			}
		}
		else
		{
			if (pivotSort != null)
			{
				sortValue = CustomSort(pivotSort.transform.position.z);
			}
			else
			{
				sortValue = CustomSort(transform.position.z);
			}
		}

		if (pivotSort != null)
		{
			transform.position = new Vector3(transform.position.x, sortValue + zOffset, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(transform.position.x, sortValue + zOffset, transform.position.z);
		}
	}

	private float SortSprite(float value)
	{
		return -value * .1f;
	}
}
