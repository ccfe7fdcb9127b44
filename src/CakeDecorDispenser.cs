/*
 * Hands the player a decor item: processing adds a new single-ingredient Cake holding the
 * configured decor to the inventory, or only logs a message when that ingredient is not a decor
 * type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CakeDecorDispenser : BaseObject
{
    [SerializeField]
    private CakeIngredientTypes decor;

    public override IEnumerator Process()
    {
        if (Cake.IsDecor(decor))
        {
            var decors = new List<CakeIngredientTypes>();
            decors.Add(decor);
            InventoryManager.I.AddDecorToInventory(new Cake(decors));
        }
        else
        {
            Debug.Log("Unsuitable product for this dispenser");
        }
        yield return null;
    }
}
