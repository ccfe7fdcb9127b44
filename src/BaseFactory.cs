/*
 * Builds GameObjects that carry a SpriteRenderer and turns products into display objects through
 * the shared singleton instance. The InstanceSpriteObject overloads each create a new GameObject
 * with a SpriteRenderer, and the longer overloads also parent it and place it in local space.
 * GetProduct picks a per-type factory singleton by the product's Type, then moves the returned
 * hierarchy onto layer 9 with MoveToLayer.
 */
using System;
using UnityEngine;

public class BaseFactory : LocalSingletonBehaviour<BaseFactory>
{
    public SpriteRenderer InstanceSpriteObject(Sprite sprite)
    {
        GameObject OBJECT = new GameObject();
        SpriteRenderer RESULT = OBJECT.AddComponent<SpriteRenderer>();
        RESULT.sprite = sprite;
        return RESULT;
    }

    public SpriteRenderer InstanceSpriteObject(Sprite sprite, Transform parent)
    {
        GameObject OBJECT = new GameObject();
        // SetParent uses Unity's default worldPositionStays of true, so the new object keeps its
        // world position and its local values are derived from the parent.
        OBJECT.transform.SetParent(parent);
        SpriteRenderer RESULT = OBJECT.AddComponent<SpriteRenderer>();
        RESULT.sprite = sprite;
        return RESULT;
    }

    public SpriteRenderer InstanceSpriteObject(Sprite sprite, Transform parent, Vector3 offset, float size = 1.0f)
    {
        GameObject OBJECT = new GameObject();
        OBJECT.transform.SetParent(parent);
        // Offset and scale are set after parenting, so both are relative to the parent; for
        // example, size 2 gives a uniform local scale of (2, 2, 2).
        OBJECT.transform.localPosition = offset;
        OBJECT.transform.localScale = new Vector3(size, size, size);
        SpriteRenderer RESULT = OBJECT.AddComponent<SpriteRenderer>();        
        RESULT.sprite = sprite;
        return RESULT;
    }

    public static GameObject GetProduct(Product product, int world, float size = 1.0f)
    {
        GameObject RESULT = null;
        // Cake and IceCream1 go to their own factories through casts, so the runtime type must
        // match Type; every other type falls through to SimpleProductFactory.
        if (product.Type == ProductTypes.Cake)        
            RESULT = LocalSingletonBehaviour<CakeFactory>.I.GetCakeObject((Cake)product, world, size);        
        else
        if (product.Type == ProductTypes.IceCream1)
            RESULT = LocalSingletonBehaviour<IceCreamFactory>.I.GetIceCreamObject((BaseIceCream)product, world, size);        
        else
            RESULT = LocalSingletonBehaviour<SimpleProductFactory>.I.GetSimpleProduct(product, world, size);
            
        MoveToLayer(RESULT.transform, 9);
        return RESULT;
    }

    public static void MoveToLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        // Recurses depth-first so that every descendant built by the sub-factories ends up on the
        // same layer as the root.
        foreach (Transform CHILD in root)
        {
            MoveToLayer(CHILD, layer);
        }
    }
}
