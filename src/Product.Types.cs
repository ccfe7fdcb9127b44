/*
 * Adds a nested Types enum, plus an ingredient check that accepts any ingredient for BaseIceCream
 * and rejects it for every other type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class Product {

    public enum Types{
        BaseIceCream
    }

    public bool VisualHelpsEnable;

    public static bool IngredientAvailable(Types type, Enum _ingredient){
		switch(type){
			case Types.BaseIceCream:
			return true;
		}
		return false;
	}
}
