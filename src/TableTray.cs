/*
 * Holds at most one product on a table. Process fills the empty tray from inventory with a product
 * matching TargetProduct's hash and raises OnFilled. TakeProduct hands the product out only when
 * the hashes match, then raises OnEmpty. GetExistOrder describes the contents as strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TableTray : BaseObject
{
	private Product product;
	public Product TargetProduct;

	public Product Product
	{
		get
		{
			return product;
		}
	}

	public bool HasProduct(Product product)
	{
		if (this.product == null)
		{
			return false;
		}

		return this.product.GetHashProduct().Equals(product.GetHashProduct());
	}

	public Product TakeProduct(Product product)
	{
		if (this.product == null)
		{
			return null;
		}

		if (this.product.GetHashProduct().Equals(product.GetHashProduct()))
		{
			Product p = this.product;
			this.product = null;
			OnEmpty();
			return p;
		}

		return null;
	}

	public override IEnumerator Process()
	{
		if (product == null && TargetProduct != null)
		{
			// The result stays null when the inventory has no matching product, and OnFilled is
			// then not raised.
			product = LocalSingletonBehaviour<InventoryManager>.I.TakeFromInventory(TargetProduct.GetHashProduct());

			if (product != null)
			{
				OnFilled();
				yield break;
			}
		}

		yield return null;
	}

	/// <summary>
	/// Returns null when empty. Cakes and IceCream1 list one name per ingredient; other products
	/// give just their type name.
	/// </summary>
	public List<string> GetExistOrder()
	{
		if (product == null)
		{
			return null;
		}

		List<string> list = new List<string>();

		if (product.Type == ProductTypes.Cake)
		{
			foreach (CakeIngredientTypes ingr in product.Ingredients)
			{
				list.Add(ingr.ToString());
			}
		}
		else if (product.Type == ProductTypes.IceCream1)
		{
			foreach (IceCreamIngredientTypes ingr in product.Ingredients)
			{
				list.Add(ingr.ToString());
			}
		}
		else
		{
			list.Add(product.Type.ToString());
		}

		return list;
	}

	public event System.Action OnFilled = delegate { };

	public event System.Action OnEmpty = delegate { };
}
