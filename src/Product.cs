/*
 * Base product that records a ProductTypes value and a list of ingredients of any enum type.
 * Static tables say which product types take ingredients, which ingredients fit each type and
 * where each ingredient sits visually. Only Type is serialized; the ingredients and the extra cost
 * stay out of JSON. GetHashProduct routes to the Cake or BaseIceCream hash by Type, so an object
 * whose Type is Cake or IceCream1 must really be an instance of that subclass.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

[Serializable]
public partial class Product
{

    public ProductTypes Type;
    [JsonIgnore]
    public int AdditionalCost = 0;

    [JsonIgnore]
    public List<Enum> Ingredients = new List<Enum>();
    
    /// <summary>
    /// Type is stored only for types that take no ingredients. For Cake or IceCream1 a message is
    /// logged and Type keeps its default value.
    /// </summary>
    public Product( ProductTypes type )
    {
        if ( !IngredientsAvailable( type ) )
        {
            Type = type;
        }
        else
        {
            Debug.Log( "Не используйте этот тип для базового класса!" );
        }
    }
    
    public Product( List<Enum> ingredients )
    {
    
    }
    
    public Product()
    {
    
    }

    /// <summary>
    /// Instance form of the static check below, applied to this product's own Type: true only for
    /// Cake and IceCream1.
    /// </summary>
    public bool IngredientsAvailable()
    {
        switch ( Type )
        {
            case ProductTypes.Cake:
                return true;
            case ProductTypes.IceCream1:
                return true;
            case ProductTypes.Soda:
                return false;
            case ProductTypes.Biscuit:
                return false;
            default:
                return false;
        }
    }
    
    public static bool IngredientsAvailable( ProductTypes type )
    {
        switch ( type )
        {
            case ProductTypes.Cake:
                return true;
            case ProductTypes.IceCream1:
                return true;
            case ProductTypes.Soda:
                return false;
            case ProductTypes.Biscuit:
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// The ingredient is cast to the enum that matches the product type, so a Cake expects
    /// CakeIngredientTypes and IceCream1 expects IceCreamIngredientTypes. Listed ingredients give
    /// true. Unlisted values leave the inner switch and reach the final false, as do Soda, Biscuit
    /// and every other type.
    /// </summary>
    public static bool IngredientAvailable( ProductTypes product, Enum ingredient )
    {
        switch ( product )
        {
            case ProductTypes.Cake:
                switch ( (CakeIngredientTypes)ingredient )
                {
                    case CakeIngredientTypes.Topping1:
                        return true;

                    case CakeIngredientTypes.Topping2:
                        return true;

                    case CakeIngredientTypes.Topping3:
                        return true;

                    case CakeIngredientTypes.Topping4:
                        return true;

                    case CakeIngredientTypes.Shortcake1:
                        return true;

                    case CakeIngredientTypes.Shortcake2:
                        return true;

                    case CakeIngredientTypes.Shortcake3:
                        return true;

                    case CakeIngredientTypes.Shortcake4:
                        return true;

                    case CakeIngredientTypes.Decor1:
                        return true;

                    case CakeIngredientTypes.Decor2:
                        return true;

                    case CakeIngredientTypes.Decor3:
                        return true;

                    case CakeIngredientTypes.Decor4:
                        return true;
                }
                break;
            case ProductTypes.IceCream1:
                switch ( (IceCreamIngredientTypes)ingredient )
                {
                    case IceCreamIngredientTypes.IceCream:
                        return true;

                    case IceCreamIngredientTypes.Topping1:
                        return true;

                    case IceCreamIngredientTypes.Topping2:
                        return true;
                }
                break;
            case ProductTypes.Biscuit:
                return false;
            default:
                return false;
        }
        
        return false;
    }

    /// <summary>
    /// Chooses by the ingredient's runtime enum type. Cake toppings sit at (0, 3, -0.1) and cake
    /// decor at (0, 35, -0.2). Shortcakes, all ice-cream ingredients and other enum types give
    /// zero; the Vector2.zero returns become a zero Vector3.
    /// </summary>
    public static Vector3 GetIngredientOffset( Enum ingredient )
    {
        if ( ingredient.GetType() == typeof( CakeIngredientTypes ) )
        {
            switch ( (CakeIngredientTypes)ingredient )
            {
                case CakeIngredientTypes.Topping1:
                    return new Vector3(0,3, 0f-0.1f);
                
                case CakeIngredientTypes.Topping2:
                    return new Vector3(0,3, 0f - 0.1f);

                case CakeIngredientTypes.Topping3:
                    return new Vector3(0, 3, 0f - 0.1f);

                case CakeIngredientTypes.Topping4:
                    return new Vector3(0, 3, 0f - 0.1f);

                case CakeIngredientTypes.Decor1:
                    return new Vector3(0, 35, 0f-0.2f);

                case CakeIngredientTypes.Decor2:
                    return new Vector3(0, 35, 0f - 0.2f);

                case CakeIngredientTypes.Decor3:
                    return new Vector3(0, 35, 0f - 0.2f);

                case CakeIngredientTypes.Decor4:
                    return new Vector3(0, 35, 0f - 0.2f);
            }
        }
        else if ( ingredient.GetType() == typeof( IceCreamIngredientTypes ) )
        {
            switch ( (IceCreamIngredientTypes)ingredient )
            {
                case IceCreamIngredientTypes.Topping1:
                    return Vector2.zero;

                case IceCreamIngredientTypes.Topping2:
                    return Vector2.zero;
                
                default:
                    return Vector2.zero;
            }
        }

        return Vector3.zero;
    }
    
    public static Product GetProductByHash( string hash )
    {
        return null;
    }

    /// <summary>
    /// Cake and IceCream1 products hand off to their subclass hash through a cast. Any other type
    /// hashes to its numeric Type, so a type with value 2 gives "2".
    /// </summary>
    public string GetHashProduct()
    {
        if ( Type == ProductTypes.Cake )
        {
            return ((Cake)this).GetHashProduct();
        }
        else if ( Type == ProductTypes.IceCream1 )
        {
            return ((BaseIceCream)this).GetHashProduct();
        }

        return ((int)Type).ToString();
    }

    /// <summary>
    /// Boxes each cake ingredient into an Enum so the result fits the List&lt;Enum&gt; shape of
    /// Ingredients.
    /// </summary>
    private List<Enum> GetEnumList( List<CakeIngredientTypes> ingredient )
    {
        List<Enum> enums = new List<Enum>();

        foreach ( CakeIngredientTypes en in ingredient )
        {
            enums.Add( en );
        }

        return enums;
    }
}
