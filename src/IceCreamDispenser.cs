/*
 * Adds a fresh IceCream1 to the inventory each time it is processed, with its extra cost read from
 * this station's upgrade config; a dispenser set to any other ingredient type does nothing.
 */
using System.Collections;
using UnityEngine;

public class IceCreamDispenser : BaseObject
{
	#region Preferences

	[SerializeField]
	private IceCreamIngredientTypes iceCreamType;

	#endregion Preferences

	#region PublicMethods

	public override IEnumerator Process()
	{
		if (iceCreamType == IceCreamIngredientTypes.IceCream)
		{
			IceCream1 iceCream = new IceCream1();
			iceCream.AdditionalCost += System.Convert.ToInt32(
				GlobalSingletonBehaviour<ConfigManager>.I.GetUpgradePropertieValue(BaseUpgradeableObject.GetFullKey(), "AdditionalCost"));
			LocalSingletonBehaviour<InventoryManager>.I.AddToInventory(iceCream);
		}

		yield return null;
	}

	#endregion
}
