/*
 * Mirrors IceCream1: the parameterless constructor adds one IceCream ingredient, and the JSON
 * constructor replays a list through AddIngredient. Both constructors set Type to
 * ProductTypes.IceCream1.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[Serializable]
public class IceCream2 : BaseIceCream
{
    public IceCream2()
    {
        Type = ProductTypes.IceCream1;
        Ingredients.Add(  IceCreamIngredientTypes.IceCream );
    }
    
    [JsonConstructor]
    public IceCream2(List<IceCreamIngredientTypes> ingredients)
    {
        Type = ProductTypes.IceCream1;

        foreach ( IceCreamIngredientTypes ingredient in ingredients )
        {
            AddIngredient( ingredient );
        }
    }
}
