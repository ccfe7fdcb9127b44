/*
 * Checks a built cake against a template cake and reports the result for each ingredient.
 * EqualCakes and GetComparers make the same three passes over two CakeInfo objects. Shortcakes are
 * compared by sprite and index. Toppings are compared by sprite and by the truncated x scale of
 * the shortcake under them. Decors are compared by sprite, parent scale and local position within
 * a tolerance. EqualCakes folds the passes into one bool and stops a pass at its first miss.
 * GetComparers keeps going and returns one Compare per template item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ComparerCakes : LocalSingletonBehaviour<ComparerCakes> {
    //Info Cake vs Info templates
    //Si son iguales
    public bool EqualCakes(CakeInfo cake, CakeInfo template, float errorDecorDistance = 1)
    {
        bool shortcakeCheck = false;
        bool toppingCheck = true;
        bool decorCheck = true;

        List<GameObject> toppings = new List<GameObject>();
        List<GameObject> decors = new List<GameObject>();

        //Hay misma cantidad de shortcakes?
        // --> No, false
        // --> Si, revisar si los sprites son los mismos, sino, false  
        if (cake.Shortcakes.Count.Equals(template.Shortcakes.Count))
        {
            // Only the first two shortcakes are compared. With one template shortcake only index 0
            // is checked, so both cakes must hold at least one.
            if(template.Shortcakes.Count > 1)
            {
                if(cake.Shortcakes.Count > 1)
                {
                    shortcakeCheck = cake.Shortcakes[0].GetComponent<Image>().sprite.Equals(template.Shortcakes[0].GetComponent<Image>().sprite) &&
                        cake.Shortcakes[1].GetComponent<Image>().sprite.Equals(template.Shortcakes[1].GetComponent<Image>().sprite);
                }
                else
                {
                    shortcakeCheck = false;
                }
            }
            else
            {
                shortcakeCheck = cake.Shortcakes[0].GetComponent<Image>().sprite.Equals(template.Shortcakes[0].GetComponent<Image>().sprite);
            }
        }
        else
        {
            shortcakeCheck = false;
        }

        //Hay misma cantidad de toppings?
        // --> No, false
        // --> Si, revisar si los sprites son los mismos, sino, false  
        // --> Si, revisar si los sprites son los mismos y sus parents son de igual medida, sino, false  
        if (cake.Toppings.Count.Equals(template.Toppings.Count))
        {
            foreach (ToppingInfo tempTopping in template.Toppings)
            {
                // Truncating the scale tells layers apart: a base shortcake has scale 1 and gives
                // 1, while a stacked layer drawn at 0.8 gives 0.
                GameObject obj = GetToppingWithSpriteAndParent(cake.Toppings, (int)tempTopping.Shortcake.transform.localScale.x, tempTopping.Topping.GetComponent<Image>().sprite);
                if(obj == null)
                {
                    toppingCheck = false;
                    break;
                }
                toppings.Add(tempTopping.Topping);
            }
        }
        else
        {
            toppingCheck = false;
        }

        //Al igual los toppings, pero con decorators
        //Adicionalmente, si  los decors y los ingredients tiene la misma posicion

        Dictionary<GameObject, List<GameObject>> tempDictionary = template.DictionaryDecors;
        Dictionary<GameObject, List<GameObject>> cakeDictionary = cake.DictionaryDecors;

        foreach (GameObject key in tempDictionary.Keys)
        {
            foreach (GameObject tempDecor in tempDictionary[key])
            {
                // Candidates are cake decors with this sprite on any cake shortcake whose
                // truncated scale matches this template decor's shortcake.
                List<GameObject> results = GetDecorsWithSpriteAndParentSize(cakeDictionary, tempDecor.GetComponent<Image>().sprite, key.transform.localScale.x);
                bool isDecorCorrect = false;
                foreach (GameObject decorObj in results)
                {
                    // A candidate must be unclaimed by an earlier template decor and within
                    // tolerance. For example, local positions (10,20,0) and (10.6,20.8,0) are
                    // exactly 1.0 apart and pass at the default tolerance of 1.
                    if (!decors.Contains(decorObj) && Vector3.Distance(decorObj.transform.localPosition, tempDecor.transform.localPosition) <= errorDecorDistance)
                    {
                        // A candidate that has any other cake decor within the tolerance is passed
                        // over, so a crowded decor never counts.
                        if (cake.Decors.Exists(x =>
                        !x.Decor.Equals(decorObj) &&
                        Vector3.Distance(decorObj.transform.localPosition, x.Decor.transform.localPosition) <= errorDecorDistance))
                        {
                            continue;
                        }
                        isDecorCorrect = true;
                        decors.Add(decorObj);
                        break;
                    }
                }

                if (!isDecorCorrect)
                {
                    decorCheck = false;
                    // Leaves only this key's inner loop; decorCheck is already false, so the
                    // result stays false.
                    break;
                }
            }
        }

        // The number of claimed cake decors must equal the template's decor count, so a template
        // decor left unmatched fails the pass.
        if(!decors.Count.Equals(template.Decors.Count))
        {
            decorCheck = false;
        }

        return shortcakeCheck && toppingCheck && decorCheck;
    }

    // devuelve las diferencias de la tortas para mostrar en el minigame UI
    public List<Compare> GetComparers(CakeInfo cake, CakeInfo template, float errorDecorDistance = 1f) {
        List<Compare> comparers = new List<Compare>();

        bool shortcakeCheck = false;
        bool toppingCheck = false;
        bool decorCheck = false;

        List<GameObject> toppings = new List<GameObject>();
        List<GameObject> decors = new List<GameObject>();

        //Hay misma cantidad de shortcakes?
        // --> No, false
        // --> Si, debe tener 2 shortcakes, sino, false
        // --> Si, revisar si los sprites son los mismos, sino, false  
        if (cake.Shortcakes.Count.Equals(template.Shortcakes.Count)) {
            if (template.Shortcakes.Count > 1) {
                if (cake.Shortcakes.Count > 1) {
                    shortcakeCheck = cake.Shortcakes[0].GetComponent<Image>().sprite.Equals(template.Shortcakes[0].GetComponent<Image>().sprite) &&
                        cake.Shortcakes[1].GetComponent<Image>().sprite.Equals(template.Shortcakes[1].GetComponent<Image>().sprite);
                } else {
                    shortcakeCheck = false;
                }
            }
        } else {
            shortcakeCheck = false;
        }

        // Index 0 is read from both cakes unconditionally, so each must hold at least one
        // shortcake. This entry is added even when the shortcake counts differ.
        comparers.Add(new Compare(template.Shortcakes[0], cake.Shortcakes[0].GetComponent<Image>().sprite.Equals(template.Shortcakes[0].GetComponent<Image>().sprite), TypeIngredient.Shortcake));
        if (template.Shortcakes.Count > 1) {
            if (cake.Shortcakes.Count > 1) {

                comparers.Add(new Compare(template.Shortcakes[1], cake.Shortcakes[1].GetComponent<Image>().sprite.Equals(template.Shortcakes[1].GetComponent<Image>().sprite), TypeIngredient.Shortcake));

            } else {
                // A template second layer with no counterpart on the cake is reported as a miss.
                comparers.Add(new Compare(template.Shortcakes[1], false, TypeIngredient.Shortcake));

            }
        }

        //Hay misma cantidad de toppings?
        // --> No, false
        // --> Si, revisar si los sprites son los mismos, sino, false  
        // --> Si, revisar si los sprites son los mismos y sus parents son de igual medida, sino, false  
        if (cake.Toppings.Count.Equals(template.Toppings.Count)) {
            foreach (ToppingInfo tempTopping in template.Toppings) {
                GameObject obj = GetToppingWithSpriteAndParent(cake.Toppings, (int)tempTopping.Shortcake.transform.localScale.x, tempTopping.Topping.GetComponent<Image>().sprite);
                comparers.Add(new Compare(tempTopping.Topping, obj != null, TypeIngredient.Topping));
                if (obj == null) {
                    toppingCheck = false;
                } else {
                    toppings.Add(tempTopping.Topping);
                }
            }
        } else {
            toppingCheck = false;
        }

        //Al igual los toppings, pero con decorators
        //Adicionalmente, si  los decors y los ingredients tiene la misma posicion

        Dictionary<GameObject, List<GameObject>> tempDictionary = template.DictionaryDecors;
        Dictionary<GameObject, List<GameObject>> cakeDictionary = cake.DictionaryDecors;

        foreach (GameObject key in tempDictionary.Keys) {
            foreach (GameObject tempDecor in tempDictionary[key]) {
                List<GameObject> results = GetDecorsWithSpriteAndParentSize(cakeDictionary, tempDecor.GetComponent<Image>().sprite, key.transform.localScale.x);
                bool isDecorCorrect = false;
                foreach (GameObject decorObj in results) {
                    if (!decors.Contains(decorObj) && Vector3.Distance(decorObj.transform.localPosition, tempDecor.transform.localPosition) <= errorDecorDistance) {
                        if (cake.Decors.Exists(x =>
                        !x.Decor.Equals(decorObj) &&
                        Vector3.Distance(decorObj.transform.localPosition, x.Decor.transform.localPosition) <= errorDecorDistance)) {
                            continue;
                        }
                        isDecorCorrect = true;
                        decors.Add(decorObj);
                        break;
                    }
                }
                // There is no break on a miss, so every template decor gets an entry. A decor
                // claimed here stays unavailable to later template decors.
                comparers.Add(new Compare(tempDecor, isDecorCorrect, TypeIngredient.Decor));
            }
        }

        if (!decors.Count.Equals(template.Decors.Count)) {
            decorCheck = false;
        }

        return comparers;
    }

    /// <summary>
    /// Returns the first topping whose shortcake's truncated x scale equals sizeParent and whose
    /// sprite equals sprite, or null.
    /// </summary>
    GameObject GetToppingWithSpriteAndParent(List<ToppingInfo> toppings, int sizeParent, Sprite sprite) {
        foreach(ToppingInfo tp in toppings)
        {
            if (sizeParent.Equals((int)tp.Shortcake.transform.localScale.x) && tp.Topping.GetComponent<Image>().sprite.Equals(sprite))
            {
                return tp.Topping;
            }
        }
        return null;
    }

    /// <summary>
    /// Gathers matches from every key whose truncated scale equals truncated size, so shortcakes at
    /// 0.8 and 0.5 both match a size of 0.
    /// </summary>
    List<GameObject> GetDecorsWithSpriteAndParentSize(Dictionary<GameObject, List<GameObject>> decors, Sprite sprite, float size)
    {
        List<GameObject> results = new List<GameObject>();
        foreach(GameObject key in decors.Keys)
        {
            if (!((int)key.transform.localScale.x).Equals((int)size))
            {
                continue;
            }

            foreach(GameObject decor in decors[key])
            {
                if(decor.GetComponent<Image>().sprite.Equals(sprite))
                {
                    results.Add(decor);
                }
            }
        }
        return results;
    }

    // The values of Compare.Type.
    public static class TypeIngredient { public const int Shortcake = 0, Topping = 1, Decor = 2; }

    /// <summary>
    /// One result row: the template ingredient, whether the built cake matched it, and its kind as
    /// a TypeIngredient value.
    /// </summary>
    public class Compare {
        //0 shortcake
        //1 topping
        //2 decor

        public GameObject Ingredient;
        public bool Success;
        public int Type;

        public Compare(GameObject ing, bool success, int type)
        {
            Ingredient = ing;
            Success = success;
            Type = type;
        }
    }
}
