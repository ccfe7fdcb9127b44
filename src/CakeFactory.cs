/*
 * Builds a layered cake sprite hierarchy under a new empty GameObject named by the cake's short
 * name, using sprites from ResourcesManager instanced by BaseFactory. A decor-only cake gets a
 * single decor sprite. Otherwise the ingredients are walked in list order: each shortcake becomes
 * a tier parented to the root, and each topping or decor is parented to the most recent tier, so a
 * shortcake must come before them. The root is scaled uniformly by size last, so every child
 * offset scales with it.
 */
using UnityEngine;

public class CakeFactory : LocalSingletonBehaviour<CakeFactory>
{
    public GameObject GetCakeObject(Cake cake, int world, float size = 1)
    {
        if(cake == null)
        {
            Debug.Log("CAKE IS NULL");
        }

        // create the structure
        GameObject structure = new GameObject(cake.GetShortName());

        // cnt counts the tiers placed so far; it drives both the stacking offset and the shrinking
        // scale of the next tier.
        int cnt = 0;
        float cakeSizeFactor = 1;
        SpriteRenderer shortcakeRenderer = null;
        SpriteRenderer toppingRenderer = null;
        SpriteRenderer decorRenderer = null;

        // Only Ingredients[0] is used on this path, and its sprite also depends on the upgrade
        // looked up by the lower-cased text of that entry; any later entries in the list are
        // ignored.
        if (cake.IsDecorOnly())
        {
             //attach the decor part
            decorRenderer = LocalSingletonBehaviour<BaseFactory>.I.InstanceSpriteObject(GlobalSingletonBehaviour<ResourcesManager>.I.GetCakeIngredient((CakeIngredientTypes)cake.Ingredients[0], world, LocalSingletonBehaviour<UpgradesManager>.I.GetUpgradeForProduct(cake.Ingredients[0].ToString().ToLower())), structure.transform);
            decorRenderer.gameObject.name = ((CakeIngredientTypes)cake.Ingredients[0]).ToString();
            structure.transform.localScale = new Vector3(size, size, size);
            return structure;
        }
        for (int i = 0; i < cake.Ingredients.Count; i++)
        {
            // Tier n (n = cnt) sits at n times the shortcake offset less MultiplyVectors of
            // (1,1,0) with that offset times 0.05·n, and at scale 1 - n·GetShortcakeSizeFactor;
            // e.g. with a factor of 0.1 the first tier is at the root origin with scale 1, the
            // second at 0.9 and the third at 0.8.
            if (Cake.IsShortcake((CakeIngredientTypes)cake.Ingredients[i]))
            {

                // attach the shortcake part
                shortcakeRenderer = LocalSingletonBehaviour<BaseFactory>.I.InstanceSpriteObject(GlobalSingletonBehaviour<ResourcesManager>.I.GetCakeIngredient((CakeIngredientTypes)cake.Ingredients[i], world), structure.transform, 
                    cnt * (Cake.GetShortcakeOffset((CakeIngredientTypes)cake.Ingredients[i]) - KBCakeMath.Math.MultiplyVectors(new Vector3 (1, 1, 0), Cake.GetShortcakeOffset((CakeIngredientTypes)cake.Ingredients[i]) * cnt * 0.05f)),
                    1 - cnt * Cake.GetShortcakeSizeFactor((CakeIngredientTypes)cake.Ingredients[i]));
                cakeSizeFactor = 1 - cnt * Cake.GetShortcakeSizeFactor((CakeIngredientTypes)cake.Ingredients[i]);
                cnt++;
                shortcakeRenderer.gameObject.name = ((CakeIngredientTypes)cake.Ingredients[i]).ToString();
            }
            else if (Cake.IsTopping((CakeIngredientTypes)cake.Ingredients[i]))
            {
                // attach the topping part
                toppingRenderer = LocalSingletonBehaviour<BaseFactory>.I.InstanceSpriteObject(GlobalSingletonBehaviour<ResourcesManager>.I.GetCakeIngredient((CakeIngredientTypes)cake.Ingredients[i], cake.GetFirstShortcakeType(i), world),
                    shortcakeRenderer.transform, KBCakeMath.Math.MultiplyVectors(new Vector3(1, 1, 0.9f), Cake.GetToppingOffset((CakeIngredientTypes)cake.Ingredients[i], cake.GetFirstShortcakeType(i))), 1f);
                toppingRenderer.gameObject.name = ((CakeIngredientTypes)cake.Ingredients[i]).ToString();
            }
            else if (Cake.IsDecor((CakeIngredientTypes)cake.Ingredients[i]))
            {
                // attach the decor part
                decorRenderer = LocalSingletonBehaviour<BaseFactory>.I.InstanceSpriteObject(GlobalSingletonBehaviour<ResourcesManager>.I.GetCakeIngredient((CakeIngredientTypes)cake.Ingredients[i], world, LocalSingletonBehaviour<UpgradesManager>.I.GetUpgradeForProduct(cake.Ingredients[i].ToString().ToLower())),
                    shortcakeRenderer.transform, KBCakeMath.Math.MultiplyVectors(new Vector3(1, 1, 0.9f), Cake.GetDecorOffset((CakeIngredientTypes)cake.Ingredients[i], cake.GetFirstShortcakeType(i))), 1f);
                decorRenderer.gameObject.name = ((CakeIngredientTypes)cake.Ingredients[i]).ToString();
            }
        }
        structure.transform.localScale = new Vector3(size, size, size);
        return structure;
    }
}
