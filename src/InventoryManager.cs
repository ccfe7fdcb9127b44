/*
 * Holds the player's carried products, at most GetMaxProducts (two), and redraws them after each
 * change. Take methods remove the first product that matches a hash, a type or a cake rule. Each
 * removal, add or clear goes through DrawInventory, which raises OnInventoryChanged, picks the
 * tray sprite by count and rebuilds the product models in a centered row. Adding a cake may
 * instead merge its ingredients into a cake already held when a waiting client's first order
 * accepts the combination, so partial cakes build up across pickups. Order lookups read the public
 * clients of ClientManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvatix.Audio;
using UnityEngine;

public class InventoryManager : LocalSingletonBehaviour<InventoryManager>
{
    [SerializeField]
    private Sprite[] inventorySprites;
    [SerializeField]
    private SpriteRenderer inventory;
    /// <summary>
    /// Index 0 is the oldest product; the take methods scan from the front, so earlier pickups win
    /// when several match.
    /// </summary>
    private List<Product> products = new List<Product>();

    /// <summary>
    /// Base model scale; one of the three SIZE_OFFSET values is added to it per product in
    /// DrawInventory, e.g. 0.35 - 0.075 = 0.275 for an ordinary cake.
    /// </summary>
    private const float SIZE_PRODUCTS = 0.35f;
    /// <summary>
    /// Horizontal spacing between product models and their height above the tray, in the tray's
    /// local units.
    /// </summary>
    private const float PRODUCT_OFFSET_X = 80f;
    private const float PRODUCT_OFFSET_Y = 10f;
    private const float SIZE_OFFSET_CAKES = -0.075f;
    private const float SIZE_OFFSET_DECOR = 0.15f;
    private const float SIZE_OFFSET_OTHER = -0.025f;

    public List<Product> Products
    {
        get
        {
            return products;
        }
    }

    /// <summary>
    /// Match is by the hash string from GetHashProduct; a miss is only logged.
    /// </summary>
    public bool ProductExist(string hashProduct)
    {
        foreach (Product prod in products)
        {
            if (prod.GetHashProduct().Equals(hashProduct))
            {
                return true;
            }
        }
        Debug.Log(string.Format("Inventory doesn't contains product with hash: {0}", hashProduct));
        return false;
    }

    /// <summary>
    /// Returns null on an empty inventory and then skips the redraw, since nothing changed.
    /// </summary>
    public Product TakeFirstProduct()
    {
        Product product = null;
        if (products.Count > 0)
        {
            product = products[0];
            products.RemoveAt(0);
        }
        if (product == null)
        {
            Debug.Log("Inventory is empty");
        }
        else
        {
            DrawInventory();
        }
        return product;
    }

    /// <summary>
    /// Only the first product with an equal hash is removed, so duplicates leave the list one per
    /// call.
    /// </summary>
    public Product TakeFromInventory(string hashProduct)
    {
        Product product = null;
        foreach (Product prod in products)
        {
            if (prod.GetHashProduct().Equals(hashProduct))
            {
                product = prod;
                break;
            }
        }
        if (product != null)
        {
            products.Remove(product);
            DrawInventory();
        }
        else
        {
            Debug.Log(string.Format("Inventory doesn't contains product with hash: {0}", hashProduct));
        }
        return product;
    }

    /// <summary>
    /// Removes the first stored product whose hash matches productNeed's, which need not be the
    /// productNeed instance itself.
    /// </summary>
    public Product TakeFromInventory(Product productNeed)
    {
        return TakeFromInventory(productNeed.GetHashProduct());
    }

    public Product TakeFromInventory(ProductTypes type)
    {
        Product product = null;
        foreach (Product prod in products)
        {
            if (prod.Type.Equals(type))
            {
                product = prod;
                break;
            }
        }
        if (product != null)
        {
            products.Remove(product);
            DrawInventory();
        }
        else
        {
            Debug.Log(string.Format("Inventory doesn't contains product with type: {0}", type));
        }
        return product;
    }

    /// <summary>
    /// Looks without removing: returns the first held cake whose only ingredient is the given
    /// shortcake, or null, and does not redraw.
    /// </summary>
    public Cake GetShortcakeOnlyView(CakeIngredientTypes shortcake)
    {
        Product product = null;
        foreach (Product prod in products)
        {
            if (prod.Type.Equals(ProductTypes.Cake) 
                && prod.Ingredients.Count <= 1
                && Cake.IsShortcake((CakeIngredientTypes)prod.Ingredients[0])
                && (CakeIngredientTypes)prod.Ingredients[0] == shortcake)
            {
                
                product = prod;
                break;
            }
        }

        return (Cake)product;
    }

    /// <summary>
    /// Picks a cake to finish with this topping, preferring what clients are waiting for. For each
    /// client in WaitForOrder whose first order is a cake, it takes GetToppedShortcake(2) of the
    /// order; if its ingredient at index 3 is the topping, it looks for a held cake made only of
    /// the ingredient at index 2. Failing that it tries GetToppedShortcake(1), matching index 1 and
    /// looking for index 0. Only when no client yields a cake does it fall back to the first held
    /// cake that allows topping mixing.
    /// </summary>
    public Cake TakeCakeForToppingMixing(CakeIngredientTypes topping)
    {
        Cake product = null;
        Cake productOrder = null;

        foreach (BaseClientObject client in LocalSingletonBehaviour<ClientManager>.I.PublicClients)
        {
            if (client.Client == null || client.Client.Orders == null || client.Client.Orders.Count.Equals(0) || client.Client.Orders[0] == null || client.State != BaseClientObject.States.WaitForOrder)
            {
                continue;
            }

            if (client.Client.Orders[0].Product.Type.Equals(ProductTypes.Cake))
            {
                productOrder = ((Cake)client.Client.Orders[0].Product).GetToppedShortcake(2);
                if (productOrder != null && productOrder.Ingredients.Count >= 4 && (CakeIngredientTypes)productOrder.Ingredients[3] == topping)
                {
                    // GetShortcakeOnlyView does not remove anything; the single removal happens at
                    // the end for whichever cake was chosen.
                    product = GetShortcakeOnlyView((CakeIngredientTypes)productOrder.Ingredients[2]);
                }

                if (product == null)
                {
                    productOrder = ((Cake)client.Client.Orders[0].Product).GetToppedShortcake(1);
                    if (productOrder != null && productOrder.Ingredients.Count >= 2 && (CakeIngredientTypes)productOrder.Ingredients[1] == topping)
                    {
                        product = GetShortcakeOnlyView((CakeIngredientTypes)productOrder.Ingredients[0]);
                    }
                }

                // Stops at the first client that yields a held cake, so earlier clients in
                // PublicClients take priority.
                if (product != null)
                {
                    break;
                }
            }
        }

        if (product == null)
        {
            foreach (Product prod in products)
            {
                if (prod.Type.Equals(ProductTypes.Cake) && ((Cake)prod).AvailableToppingMixing())
                {
                    product = (Cake)prod;
                    break;
                }
            }
        }

        if (product != null)
        {
            products.Remove(product);
            DrawInventory();
        }
        else
        {
            Debug.Log(string.Format("Inventory doesn't contains available cake for topping mixing"));
        }
        return product;
    }

    /// <summary>
    /// Only IceCream1 products are considered; other ice cream types are never taken here.
    /// </summary>
    public BaseIceCream TakeIceCreamForToppingMixing()
    {
        BaseIceCream product = null;
        foreach (Product prod in products)
        {
            if (prod.Type.Equals(ProductTypes.IceCream1) && ((BaseIceCream)prod).AvailableToppingMixing())
            {
                product = (BaseIceCream)prod;
                break;
            }
        }
        if (product != null)
        {
            products.Remove(product);
            DrawInventory();
        }
        else
        {
            Debug.Log(string.Format("Inventory doesn't contains available icecream for topping mixing"));
        }
        return product;
    }

    public Cake TakeCakeDecorOnly()
    {
        Cake product = null;
        foreach (Product prod in products)
        {
            if (prod.Type.Equals(ProductTypes.Cake) && ((Cake)prod).IsDecorOnly())
            {
                product = (Cake)prod;
                break;
            }
        }
        if (product != null)
        {
            products.Remove(product);
            DrawInventory();
        }
        else
        {
            Debug.Log(string.Format("Inventory doesn't contains available cake decor only"));
        }
        return product;
    }

    /// <summary>
    /// Cakes contained in ignoredCakes are skipped; a null list ignores none.
    /// </summary>
    public Cake TakeFirstCake(List<Cake> ignoredCakes = null)
    {
        Cake product = null;
        foreach (Product prod in products)
        {
            if (prod.Type.Equals(ProductTypes.Cake))
            {
                if (ignoredCakes != null && ignoredCakes.Contains((Cake)prod))
                {
                    continue;
                }
                product = (Cake)prod;
                break;
            }
        }
        if (product != null)
        {
            products.Remove(product);
            DrawInventory();
        }
        else
        {
            Debug.Log(string.Format("Inventory doesn't contains cake"));
        }
        return product;
    }

    /// <summary>
    /// Starts with an empty handler so DrawInventory can raise it without a null check.
    /// </summary>
    public event Action<List<Product>> OnInventoryChanged = (a) => { };

    /// <summary>
    /// Adds a decoration piece, first trying to pour its ingredients into a held cake. For each
    /// client whose first order is a cake that accepts the new product, it clones each held cake,
    /// appends the new ingredients to the clone and, if the order still accepts it, appends them to
    /// the real held cake, lets UpdateCakeIngredients reshape it against the order and returns
    /// true. Otherwise the product is appended only while fewer than GetMaxProducts are held, and
    /// true is returned even when it was not stored.
    /// </summary>
    public bool AddDecorToInventory(Product product)
    {
        if (product == null)
        {
            Debug.Log("Product is null");
            return false;
        }

        int startCount = Products.Count;

        NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", product);
        Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_take"), AudioManager.TypesAudioSource.Sfx, false);

        bool previousCakeFind = false;
        Cake productCopy = null;
        if (product.Type == ProductTypes.Cake)
        {
            foreach (BaseClientObject client in LocalSingletonBehaviour<ClientManager>.I.PublicClients)
            {
                if (client.Client == null || client.Client.Orders == null || client.Client.Orders.Count.Equals(0) || client.Client.Orders[0] == null)
                {
                    continue;
                }

                if (client.Client.Orders[0].Product.Type == ProductTypes.Cake && ((Cake)client.Client.Orders[0].Product).AvailableCake((Cake)product))
                {
                    foreach (Product prod in Products)
                    {
                        if (prod.Type != ProductTypes.Cake)
                        {
                            continue;
                        }

                        // Testing on the clone means a failed trial leaves the held cake
                        // unchanged.
                        productCopy = ObjectCopier.Clone<Cake>((Cake)prod);
                        productCopy.Ingredients.AddRange(product.Ingredients);

                        if (((Cake)client.Client.Orders[0].Product).AvailableCake(productCopy))
                        {
                            ((Cake)prod).Ingredients.AddRange(product.Ingredients);
                            ((Cake)prod).UpdateCakeIngredients((Cake)client.Client.Orders[0].Product);
                            previousCakeFind = true;
                            DrawInventory();
                            return true;
                        }
                    }
                }



            }
        }

        if (!previousCakeFind)
        {
            if (products.Count < GetMaxProducts())
            {
                products.Add(product);
            }
        }

        if (startCount < Products.Count)
        {
            Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_take"), AudioManager.TypesAudioSource.Sfx, false);
        }
        DrawInventory();

        return true;
    }

    /// <summary>
    /// Same merge search as AddDecorToInventory, with one more condition: the merged clone, passed
    /// through GetUpdatedCakeIngredients, must be NotFullEquals to the order before the held cake
    /// is changed. Without a merge, the product is stored while space remains and true is returned;
    /// a full inventory stores nothing and returns false.
    /// </summary>
    public bool AddToInventory(Product product)
    {
        if (product == null)
        {
            Debug.Log("Product is null");
            return false;
        }
        int startCount = Products.Count;

        // The notification and pickup sound come before the merge and capacity checks, so they
        // also happen when the product is not stored.
        NotificationCenter.DefaultCenter().PostNotification(this, "AddToInventory", product);
        Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_take"), AudioManager.TypesAudioSource.Sfx, false);

        bool previousCakeFind = false;
        Cake productCopy = null;
        if (product.Type.Equals(ProductTypes.Cake))
        {
            foreach (BaseClientObject client in LocalSingletonBehaviour<ClientManager>.I.PublicClients)
            {
                if (client.Client == null || client.Client.Orders == null || client.Client.Orders.Count.Equals(0) || client.Client.Orders[0] == null)
                {
                    continue;
                }

                if (client.Client.Orders[0].Product.Type.Equals(ProductTypes.Cake) && ((Cake)client.Client.Orders[0].Product).AvailableCake((Cake)product))
                {
                    foreach (Product prod in Products)
                    {
                        if (prod.Type != ProductTypes.Cake)
                        {
                            continue;
                        }

                        productCopy = ObjectCopier.Clone<Cake>((Cake)prod);
                        productCopy.Ingredients.AddRange(product.Ingredients);

                        if (((Cake)client.Client.Orders[0].Product).AvailableCake(productCopy))
                        {
                            Cake updatedCopy = productCopy.GetUpdatedCakeIngredients((Cake)client.Client.Orders[0].Product);
                            if (((Cake)client.Client.Orders[0].Product).NotFullEquals(updatedCopy))
                            {
                                ((Cake)prod).Ingredients.AddRange(product.Ingredients);
                                ((Cake)prod).UpdateCakeIngredients((Cake)client.Client.Orders[0].Product);
                                previousCakeFind = true;
                                DrawInventory();
                                return true;
                            }
                            
                        }
                    }
                }



            }
        }
        if (startCount < Products.Count)
        {
            Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("waiter_take"), AudioManager.TypesAudioSource.Sfx, false);
        }
        if (!previousCakeFind && products.Count < GetMaxProducts())
        {
            products.Add(product);
            DrawInventory();

            return true;
        }

        DrawInventory();

        return false;
    }

    /// <summary>
    /// Rebuilds the visual from scratch: listeners are told first, every child model under the tray
    /// is destroyed, and the tray sprite is indexed by count minus one. With no products the sprite
    /// is cleared and no models are built.
    /// </summary>
    private void DrawInventory()
    {
        OnInventoryChanged(products);

        foreach (Transform child in inventory.transform)
        {
            // Destroy takes effect at the end of the frame, so old models are still children while
            // the new ones are added.
            Destroy(child.gameObject);
        }
        if (products.Count > 0)
        {
            inventory.GetComponent<SpriteRenderer>().sprite = inventorySprites[products.Count - 1];
        }
        else
        {
            inventory.GetComponent<SpriteRenderer>().sprite = null;
            return;
        }

        GameObject productModel = null;
        int offsetX = 0;
        float sizeProduct = 0.0f;
        for (int i = 0; i < products.Count; i++)
        {
            // Scale is reset each iteration before the type offset is added: decor-only cakes
            // 0.50, other cakes 0.275, everything else 0.325.
            sizeProduct = SIZE_PRODUCTS;
            switch (products[i].Type)
            {
                case ProductTypes.Cake:
                    if (((Cake)products[i]).IsDecorOnly())
                    {
                        sizeProduct += SIZE_OFFSET_DECOR;
                    }
                    else
                    {
                        sizeProduct += SIZE_OFFSET_CAKES;
                    }
                    break;
                default:
                    sizeProduct += SIZE_OFFSET_OTHER;
                    break;

            }

            productModel = BaseFactory.GetProduct(products[i], GlobalSingletonBehaviour<TransitionManager>.I.GetCurrentWorld(), sizeProduct);
            productModel.transform.SetParent(inventory.transform, true);
            productModel.transform.localPosition = Vector3.zero;
            productModel.transform.localEulerAngles = Vector3.zero;

            // Centers the row on the tray: with 2 products offsetX is -1 and 0, and the half-step
            // shift gives x = -40 and 40; with 1 product offsetX is 0 and x = 0.
            offsetX = i - products.Count / 2;
            if (products.Count % 2 == 0)
            {
                productModel.transform.localPosition = new Vector3(offsetX * PRODUCT_OFFSET_X + PRODUCT_OFFSET_X / 2, PRODUCT_OFFSET_Y, -0.1f);
            }
            else
            {
                productModel.transform.localPosition = new Vector3(offsetX * PRODUCT_OFFSET_X, PRODUCT_OFFSET_Y, -0.1f);
            }
        }
    }

    /// <summary>
    /// Drops all products at once; DrawInventory then clears the tray sprite and models and raises
    /// OnInventoryChanged with the empty list.
    /// </summary>
    public void CleanInventory()
    {
        products.Clear();
        DrawInventory();
    }

    /// <summary>
    /// Capacity checked by both add methods; DrawInventory indexes inventorySprites by count, so
    /// the array must cover this many entries.
    /// </summary>
    public int GetMaxProducts()
    {
        return 2;
    }
}
