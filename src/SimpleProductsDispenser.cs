/*
 * Handles a dispenser for one serialized product. It adds a Product built from it, with the
 * upgrade's extra cost, to the inventory only when Product.IngredientsAvailable returns false for
 * that type. Soda also counts toward the cooksoda achievement. Otherwise it only logs.
 */
using System.Collections;
using UnityEngine;

public class SimpleProductsDispenser : BaseObject
{
	#region Preferences

	[SerializeField]
	private Product product;

	#endregion Preferences

	#region PublicMethods

	public override IEnumerator Process()
	{
		if (!Product.IngredientsAvailable(product.Type))
		{
			Product p = ObjectCopier.Clone(product);
			p.AdditionalCost += System.Convert.ToInt32(
				GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(BaseUpgradeableObject.GetFullKey(), "AdditionalCost"));
			LocalSingletonBehaviour<InventoryManager>.I.AddToInventory(p);

			if (product.Type == ProductTypes.Soda)
			{
				NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("cooksoda", 1, false, 1));
			}
		}
		else
		{
			Debug.Log("Unsuitable product for this dispenser");
		}

		yield return null;
	}

	#endregion
}
