/*
 * Models an ice-cream product on top of Product. Its ingredients are kept as boxed enums in the
 * inherited Ingredients list and exposed as a typed list for JSON. Static helpers sort ingredients
 * into kinds and give topping placement offsets. The hash joins the ingredient numbers into a
 * product key.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

[Serializable]
public class BaseIceCream : Product {
	public BaseIceCream() : base(){}

    /// <summary>
    /// Serialized under the name "Ingredients" with enum names instead of numbers. The getter
    /// builds a fresh typed copy each time, so adding to the returned list does not change the
    /// product.
    /// </summary>
    [Newtonsoft.Json.JsonProperty("Ingredients", ItemConverterType = typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
    public List<IceCreamIngredientTypes> IceCreamIngredients
    {
		get{ return GetIceCreamIngredients(this.Ingredients); }
		set{ 
			List<Enum> list = new List<Enum>();
			foreach(IceCreamIngredientTypes ingredient in value)
            {
                Debug.Log(ingredient);
                list.Add(ingredient);
            }
			Ingredients = list;
		}
	}
	
    List<IceCreamIngredientTypes> GetIceCreamIngredients(List<Enum> list)
    {
		List<IceCreamIngredientTypes> ingredients = new List<IceCreamIngredientTypes>();
		foreach(Enum ingredient in list){
			ingredients.Add((IceCreamIngredientTypes) ingredient);
		}
		return ingredients;
	}
	
    /// <summary>
    /// Appends only when Product.IngredientAvailable accepts the ingredient for this product's
    /// Type; otherwise the call does nothing.
    /// </summary>
    public void AddIngredient(IceCreamIngredientTypes type){
		if(Product.IngredientAvailable(Type, type)){
			Ingredients.Add(type);
		}
	}

	public static bool IsTopping(IceCreamIngredientTypes type){
		switch (type) {
			case IceCreamIngredientTypes.Topping1: return true;
			case IceCreamIngredientTypes.Topping2: return true;			
			default: return false;
		}
	}
	
	public static bool IsIceCream(IceCreamIngredientTypes type)
    {
		if (type == IceCreamIngredientTypes.IceCream) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Either topping gets an offset only over a plain IceCream base; any other base or ingredient
	/// gives Vector3.zero.
	/// </summary>
	public static Vector3 GetOffsetTopping(IceCreamIngredientTypes topping, IceCreamIngredientTypes iceCream){
		if (iceCream == IceCreamIngredientTypes.IceCream) {
			switch (topping) {
				case IceCreamIngredientTypes.Topping1	: return new Vector3 (-3.80f, 75.20f, -0.10f);
				case IceCreamIngredientTypes.Topping2	: return new Vector3 (-3.80f, 75.20f, -0.10f);
				
				default: return Vector3.zero;
			}
		} 
		return Vector3.zero;
	}
			
	public string GetShortName(){
		return string.Format("IceCream #{0}", GetHashProduct());
	}
	
	/// <summary>
	/// Joins the integer value of each ingredient with no separator, so values 0 and 2 give "02".
	/// This hides Product.GetHashProduct rather than overriding it.
	/// </summary>
	public string GetHashProduct(){
		StringBuilder sb = new StringBuilder();
		
		foreach(IceCreamIngredientTypes ingredient in this.Ingredients){
			sb.Append(((int) ingredient).ToString());	
		}
		
		return sb.ToString();
	}
	
	/// <summary>
	/// False for an empty list, and false whenever the last ingredient added is anything other than
	/// IceCream.
	/// </summary>
	public bool AvailableToppingMixing(){
		if(Ingredients.Count == 0){
			return false;
		}
		if (IsIceCream((IceCreamIngredientTypes) Ingredients[Ingredients.Count-1])){
			return true;
		}
		return false;
	}
}
