/*
 * An ice cream product typed IceCream1. The parameterless constructor starts it with a single
 * IceCream ingredient. The JSON constructor rebuilds it by passing each listed ingredient to the
 * inherited AddIngredient.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[Serializable]
public class IceCream1 : BaseIceCream
{
    public IceCream1()
    {
        Type = ProductTypes.IceCream1;
        Ingredients.Add(  IceCreamIngredientTypes.IceCream );
    }

    [JsonConstructor]
    public IceCream1(List<IceCreamIngredientTypes> ingredients)
    {
        Type = ProductTypes.IceCream1;

        foreach ( IceCreamIngredientTypes ingredient in ingredients )
        {
            AddIngredient( ingredient );
        }
    }

}
