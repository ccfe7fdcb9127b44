/*
 * Builds a single-sprite product: a new empty GameObject named by the product type holds one
 * sprite for that type, chosen by world and by the upgrade looked up under the lower-cased type
 * name, and the root is then scaled uniformly by size.
 */
using UnityEngine;
using RENDATIA;
using Cyvatix.Core;
using System;


public class SimpleProductFactory : LocalSingletonBehaviour<SimpleProductFactory>
{
    public GameObject GetSimpleProduct(Product product, int world, float size = 1)
    {
        if (Product.IngredientsAvailable(product.Type))
            Debug.Log("Not suitable type for this factory");

        // create the structure
        GameObject structure = new GameObject(string.Format("{0}", product.Type.ToString()));
        
        // attach the product part

        SpriteRenderer productRenderer = LocalSingletonBehaviour<BaseFactory>.I.InstanceSpriteObject(GlobalSingletonBehaviour<ResourcesManager>.I.GetProductSprite(product.Type,world,
            LocalSingletonBehaviour<UpgradesManager>.I.GetUpgradeForProduct(product.Type.ToString().ToLower())), structure.transform, Vector3.zero, 1f);
        productRenderer.name = product.Type.ToString();

        structure.transform.localScale = new Vector3(size, size, size);
        return structure;
    }
}
