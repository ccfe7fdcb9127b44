using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class Product {

    public enum Types{
        BaseIceCream
    }

    public Types Type;
    public List<Enum> Ingredients;
    public bool VisualHelpsEnable;

    /// <summary>
    /// Leaves Ingredients null. Callers must assign it before adding ingredients.
    /// </summary>
    public Product(){
    }

    public Product(Types type, List<Enum> ingredients){
        Type = type;
        Ingredients = ingredients;
    }

    /// <summary>
    /// Every ingredient is accepted for BaseIceCream. Any other type accepts nothing.
    /// </summary>
    public static bool IngredientAvailable(Types type, Enum _ingredient){
		switch(type){
			case Types.BaseIceCream:
			return true;
		}
		return false;
	}
}
