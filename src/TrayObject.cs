/*
 * Works as a one-slot shelf. PutProduct accepts a product only while empty, and Process moves it
 * into the inventory. Draw rebuilds the child model to match whatever the slot holds.
 */
using System.Collections;
using UnityEngine;

public class TrayObject : BaseObject
{
	#region Preferences

	[SerializeField]
	protected GameObject productParent;

	[SerializeField]
	protected bool mixingAvailable;

	protected float sizeProduct = 0.35f;

	protected Product product;

	#endregion Preferences

	#region Properties

	public virtual event System.Action OnEmpty = delegate { };

	public bool IsEmpty
	{
		get
		{
			return product == null;
		}
	}

	#endregion Properties

	#region PublicMethods

	public virtual bool PutProduct(Product product)
	{
		if (this.product != null)
		{
			return false;
		}

		this.product = product;
		Draw();

		return true;
	}

	public override IEnumerator Process()
	{
		if (product == null)
		{
			yield break;
		}

		// When the inventory refuses the product, the tray keeps it and no OnEmpty is raised.
		if (!LocalSingletonBehaviour<InventoryManager>.I.AddToInventory(product))
		{
			yield break;
		}

		product = null;
		Draw();
		OnEmpty();

		yield return null;
	}

	#endregion PublicMethods
	#region PrivateMethods

	public void Draw()
	{
		// Every child of productParent is removed, so it must hold only the drawn product model.
		foreach (Transform item in productParent.transform)
		{
			Destroy(item.gameObject);
		}

		if (product == null)
		{
			return;
		}

		// The model is built for the current world at sizeProduct scale and then reset to the
		// parent's origin and rotation.
		GameObject productModel = BaseFactory.GetProduct(product, GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), sizeProduct);

		productModel.transform.SetParent(productParent.transform);
		productModel.transform.localPosition = Vector3.zero;
		productModel.transform.localEulerAngles = Vector3.zero;
	}

	#endregion PrivateMethods
}
