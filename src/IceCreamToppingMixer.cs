/*
 * Puts the configured topping on an ice cream taken from the inventory and adds the upgrade's
 * extra cost. The ice cream then goes back to the inventory. A non-topping type only logs.
 */
using System.Collections;
using UnityEngine;

public class IceCreamToppingMixer : BaseObject
{
	#region Preferences

	[SerializeField]
	private IceCreamIngredientTypes toppingType;

	#endregion Preferences

	#region PublicMethods

	public override IEnumerator Process()
	{
		if (BaseIceCream.IsTopping(toppingType))
		{
			BaseIceCream iceCream = LocalSingletonBehaviour<InventoryManager>.I.TakeIceCreamForToppingMixing();

			if (iceCream == null)
			{
				// Nothing to top, so the inventory is left unchanged.
				yield break;
			}

			iceCream.AddIngredient(toppingType);
			iceCream.AdditionalCost += System.Convert.ToInt32(
				GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(BaseUpgradeableObject.GetFullKey(), "AdditionalCost"));
			LocalSingletonBehaviour<InventoryManager>.I.AddToInventory(iceCream);
		}
		else
		{
			Debug.Log(string.Format("{0} is not topping, please select another icecream ingredient type", toppingType));
		}

		yield return null;
	}

	#endregion
}
