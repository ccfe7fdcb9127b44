/*
 * Builds an ice-cream sprite hierarchy under a new empty GameObject named by the product's short
 * name. Ice-cream entries become sprites at the root's origin. Each topping is parented to the
 * latest ice-cream sprite, with its sprite and offset chosen by the topping together with
 * Ingredients[0], so the first entry is treated as the base and an ice-cream entry must come
 * before any topping. Other entry types are skipped, and the root is scaled uniformly by size at
 * the end.
 */
using UnityEngine;

public class IceCreamFactory : LocalSingletonBehaviour<IceCreamFactory>
{
    public GameObject GetIceCreamObject(BaseIceCream iceCream, int world, float size = 1)
    {
        if (iceCream == null)
            Debug.Log("ICE CREAM IS NULL");
        // create the structure
        GameObject structure = new GameObject(iceCream.GetShortName());

        SpriteRenderer productRenderer = null;
        SpriteRenderer toppingRenderer = null;

        for (int i = 0; i < iceCream.Ingredients.Count; i++)
        {
            // attach the iceCream part
            if (BaseIceCream.IsIceCream((IceCreamIngredientTypes)iceCream.Ingredients[i]))
            {
                // The sprite follows the given world and the "icecream" upgrade level.
                productRenderer = LocalSingletonBehaviour<BaseFactory>.I.InstanceSpriteObject(GlobalSingletonBehaviour<ResourcesManager>.I.GetIceCreamIngredient((IceCreamIngredientTypes)iceCream.Ingredients[i], world, 
                    LocalSingletonBehaviour<UpgradesManager>.I.GetUpgradeForProduct("icecream")), structure.transform, Vector3.zero, 1f);
                productRenderer.name = ((IceCreamIngredientTypes)iceCream.Ingredients[i]).ToString();
            }
            else if(BaseIceCream.IsTopping((IceCreamIngredientTypes)iceCream.Ingredients[i]))
            {
                // attach the topping part
                toppingRenderer = LocalSingletonBehaviour<BaseFactory>.I.InstanceSpriteObject(GlobalSingletonBehaviour<ResourcesManager>.I.GetIceCreamIngredient((IceCreamIngredientTypes)iceCream.Ingredients[i], (IceCreamIngredientTypes)iceCream.Ingredients[0], world,
                    LocalSingletonBehaviour<UpgradesManager>.I.GetUpgradeForProduct("icecream")), productRenderer.transform, BaseIceCream.GetOffsetTopping((IceCreamIngredientTypes)iceCream.Ingredients[i], (IceCreamIngredientTypes)iceCream.Ingredients[0]), 1f);
                toppingRenderer.name = ((IceCreamIngredientTypes)iceCream.Ingredients[i]).ToString();
            }   
        }

        // Scaling the root last scales the topping offsets with it.
        structure.transform.localScale = new Vector3(size, size, size);
        return structure;
    }
}
