/*
 * Models a cake as an ordered list of CakeIngredientTypes held in the inherited Ingredients list
 * as boxed Enum values. Every ingredient added through the constructor or AddIngredient must pass
 * IngredientAvailable for the Cake product type. Static helpers sort ingredients into shortcake,
 * topping and decor groups and return placement offsets and size factors. The instance checks
 * depend on list order: a topping counts as belonging to the shortcake directly before it.
 * UpdateCakeIngredients and GetUpdatedCakeIngredients use that same rule to rebuild this cake's
 * list in the order of another cake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using UnityEngine;

[Serializable]
public class Cake : Product
{
    /// <summary>
    /// Type is set before any ingredient is added. Each ingredient goes through AddIngredient, so
    /// values that IngredientAvailable rejects are dropped, and an empty list gives an empty cake.
    /// </summary>
    public Cake( List<CakeIngredientTypes> ingredients )
    {
        Type = ProductTypes.Cake;

        foreach ( CakeIngredientTypes ingredient in ingredients )
        {
            AddIngredient( ingredient );
        }
    }

    /// <summary>
    /// Serialized under the name "Ingredients", with each value written as its enum name by
    /// StringEnumConverter. The getter builds a new typed list on every read, so adding to the
    /// returned list leaves the cake unchanged. The setter replaces the base list with a fresh list
    /// of boxed values and skips the availability check.
    /// </summary>
    [JsonProperty("Ingredients", ItemConverterType = typeof(StringEnumConverter))]
    public List<CakeIngredientTypes> CakeIngredients
    {
        get
        {
            return GetCakeIngredients( Ingredients );
        }
        set
        {
            List<Enum> ingredients = new List<Enum>();
            foreach ( CakeIngredientTypes ingredient in value )
            {
                ingredients.Add( ingredient );
            }
            Ingredients = ingredients;
        }
    }

    /// <summary>
    /// Builds a new typed list by casting each boxed Enum back to CakeIngredientTypes, in the same
    /// order.
    /// </summary>
    private List<CakeIngredientTypes> GetCakeIngredients( List<Enum> list )
    {
        List<CakeIngredientTypes> ingredients = new List<CakeIngredientTypes>();
        foreach ( Enum en in list )
        {
            ingredients.Add( (CakeIngredientTypes) en );
        }
        return ingredients;
    }

    /// <summary>
    /// A rejected ingredient is ignored without any signal. Duplicates are allowed.
    /// </summary>
    public void AddIngredient( CakeIngredientTypes type )
    {
        if ( IngredientAvailable( ProductTypes.Cake, type ) )
            Ingredients.Add( type );
    }
    /// <summary>
    /// Walks backward from startIndex to 0 and returns the nearest shortcake at or before that
    /// index. For example, [Shortcake2, Topping1, Shortcake3] with startIndex 1 checks Topping1,
    /// then returns Shortcake2. With the default of 0 only the first ingredient is checked. If no
    /// shortcake is found, every ingredient is logged as a warning and an exception is thrown. A
    /// startIndex past the end throws from the indexer.
    /// </summary>
    public CakeIngredientTypes GetFirstShortcakeType(int startIndex = 0)
    {
        for ( int i = startIndex; i >= 0; i-- )
        {
            if ( IsShortcake((CakeIngredientTypes) Ingredients[i]) )
                return (CakeIngredientTypes) Ingredients[i];
        }

        foreach (CakeIngredientTypes c in Ingredients)
        {
            Debug.LogWarning(c);
        }
        throw new Exception( "SHORTCAKE NOT FOUND!" );
    }
    /// <summary>
    /// Only the four Shortcake values return true. None and every other value fall to false, and
    /// IsTopping and IsDecor follow the same pattern for their groups.
    /// </summary>
    public static bool IsShortcake( CakeIngredientTypes type )
    {
        switch ( type )
        {
            case CakeIngredientTypes.Shortcake1:
                return true;
            case CakeIngredientTypes.Shortcake2:
                return true;
            case CakeIngredientTypes.Shortcake3:
                return true;
            case CakeIngredientTypes.Shortcake4:
                return true;
            default:
                return false;
        }
    }
    
    public static bool IsTopping( CakeIngredientTypes type )
    {
        switch ( type )
        {
            case CakeIngredientTypes.Topping1:
                return true;
            case CakeIngredientTypes.Topping2:
                return true;
            case CakeIngredientTypes.Topping3:
                return true;
            case CakeIngredientTypes.Topping4:
                return true;
            default:
                return false;
        }
    }

    public static bool IsDecor( CakeIngredientTypes type )
    {
        switch ( type )
        {
            case CakeIngredientTypes.Decor1:
                return true;
            case CakeIngredientTypes.Decor2:
                return true;
            case CakeIngredientTypes.Decor3:
                return true;
            case CakeIngredientTypes.Decor4:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Every topping gives (0, 15, -0.1) whatever the shortcake is. When shortcake is None or not a
    /// shortcake, the first switch matches nothing and the second switch decides. A value that is
    /// not a topping breaks out of the inner switch, also misses the second switch, and returns
    /// Vector3.zero.
    /// </summary>
    public static Vector3 GetToppingOffset( CakeIngredientTypes topping, CakeIngredientTypes shortcake = CakeIngredientTypes.None )
    {
        switch ( shortcake )
        {
            case CakeIngredientTypes.Shortcake1:
                switch ( topping )
                {
                    case CakeIngredientTypes.Topping1:
                        return new Vector3(0, 15, 0f-0.1f);

                    case CakeIngredientTypes.Topping2:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping3:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping4:
                        return new Vector3(0, 15, 0f - 0.1f);
                }
                break;
            case CakeIngredientTypes.Shortcake2:
                switch ( topping )
                {
                    case CakeIngredientTypes.Topping1:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping2:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping3:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping4:
                        return new Vector3(0, 15, 0f - 0.1f);
                }
                break;
            case CakeIngredientTypes.Shortcake3:
                switch ( topping )
                {
                    case CakeIngredientTypes.Topping1:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping2:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping3:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping4:
                        return new Vector3(0, 15, 0f - 0.1f);
                }
                break;
            case CakeIngredientTypes.Shortcake4:
                switch ( topping )
                {
                    case CakeIngredientTypes.Topping1:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping2:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping3:
                        return new Vector3(0, 15, 0f - 0.1f);

                    case CakeIngredientTypes.Topping4:
                        return new Vector3(0, 15, 0f - 0.1f);
                }
                break;
        }
        switch ( topping )
        {
            case CakeIngredientTypes.Topping1:
                return new Vector3(0, 15, 0f - 0.1f);

            case CakeIngredientTypes.Topping2:
                return new Vector3(0, 15, 0f - 0.1f);

            case CakeIngredientTypes.Topping3:
                return new Vector3(0, 15, 0f - 0.1f);

            case CakeIngredientTypes.Topping4:
                return new Vector3(0, 15, 0f - 0.1f);
        }
        return Vector3.zero;
    }
    /// <summary>
    /// The result depends only on decor. Decor1 and Decor2 give y 80, Decor3 gives 45 and Decor4
    /// gives 50, all with z -0.2. Anything else gives zero.
    /// </summary>
    public static Vector3 GetDecorOffset( CakeIngredientTypes decor, CakeIngredientTypes shortcake = CakeIngredientTypes.None )
    {
                switch ( decor )
                {
                    case CakeIngredientTypes.Decor1:
                        return new Vector3(0, 80, 0f-0.2f);

                    case CakeIngredientTypes.Decor2:
                        return new Vector3(0, 80, 0f - 0.2f);

                    case CakeIngredientTypes.Decor3:
                        return new Vector3(0, 45, 0f - 0.2f);

                    case CakeIngredientTypes.Decor4:
                        return new Vector3(0, 50, 0f - 0.2f);
                }
        return Vector3.zero;
    }
    /// <summary>
    /// Each shortcake gives (0, 72, -0.1) and any other value gives Vector3.zero.
    /// </summary>
    public static Vector3 GetShortcakeOffset(CakeIngredientTypes shortcake)
    {
        switch (shortcake)
        {
            case CakeIngredientTypes.Shortcake1:
                return new Vector3(0, 72, 0f - 0.1f);
            case CakeIngredientTypes.Shortcake2:
                return new Vector3(0, 72, 0f - 0.1f);
            case CakeIngredientTypes.Shortcake3:
                return new Vector3(0, 72, 0f - 0.1f);
            case CakeIngredientTypes.Shortcake4:
                return new Vector3(0, 72, 0f - 0.1f);            
        }
        return Vector3.zero;
    }
    /// <summary>
    /// Each shortcake gives 0.2 and every other value gives the neutral factor 1.
    /// </summary>
    public static float GetShortcakeSizeFactor(CakeIngredientTypes shortcake)
    {
        switch (shortcake)
        {
            case CakeIngredientTypes.Shortcake1:
                return 0.2f;
            case CakeIngredientTypes.Shortcake2:
                return 0.2f;
            case CakeIngredientTypes.Shortcake3:
                return 0.2f;
            case CakeIngredientTypes.Shortcake4:
                return 0.2f;
        }
        return 1;
    }

    /// <summary>
    /// Changes cake1 in place and returns that same object. cake2's ingredients are appended in
    /// order through AddIngredient, so the availability check runs again. cake2 itself is not
    /// changed.
    /// </summary>
    public static Cake MergeCakes( Cake cake1, Cake cake2 )
    {
        foreach ( CakeIngredientTypes ingredient in cake2.Ingredients )
        {
            cake1.AddIngredient( ingredient );
        }

        return cake1;
    }

    public string GetShortName()
    {
        return $"Cake #{GetHashProduct()}";
    }

    /// <summary>
    /// Joins the integer value of each ingredient with no separator, so order matters. For example,
    /// values 1 and 12 give "112". An empty cake gives an empty string, and GetShortName then shows
    /// "Cake #".
    /// </summary>
    public string GetHashProduct()
    {

        StringBuilder hash = new StringBuilder();

        foreach(CakeIngredientTypes ing in Ingredients)
        {
            hash.Append(((int)ing).ToString());
        }

        return hash.ToString();
    }

    /// <summary>
    /// True only when the cake holds exactly one ingredient and it is a shortcake.
    /// </summary>
    public bool AvailableToppingMixing()
    {
        if(Ingredients.Count == 0 || Ingredients.Count > 1)
        {
            return false;
        }

        if(IsShortcake((CakeIngredientTypes)Ingredients[Ingredients.Count - 1]))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when the cake is not empty and its last ingredient is not a decor.
    /// </summary>
    public bool AvailableDecorMixing()
    {
        if(Ingredients.Count == 0)
        {
            return false;
        }

        if(!IsDecor((CakeIngredientTypes)Ingredients[Ingredients.Count - 1]))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Reads the last ingredient, so the cake must not be empty. Returns false only when the last
    /// ingredient is a decor.
    /// </summary>
    public bool AvailableShortcakeMixing()
    {
        if(IsDecor((CakeIngredientTypes)Ingredients[Ingredients.Count - 1]))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Exactly one ingredient, and it is a decor. IsShortcakeOnly applies the same test to
    /// shortcakes.
    /// </summary>
    public bool IsDecorOnly()
    {
        return Ingredients.Count.Equals(1) && IsDecor((CakeIngredientTypes)Ingredients[0]);
    }

    public bool IsShortcakeOnly()
    {
        return Ingredients.Count.Equals(1) && IsShortcake((CakeIngredientTypes)Ingredients[0]);
    }

    /// <summary>
    /// Level 1 copies ingredients 0 and 1, and level 2 copies ingredients 2 and 3, into a new cake.
    /// The values are added straight to its list, so AddIngredient's availability check is skipped.
    /// Any other level, or a cake that is too short, returns null.
    /// </summary>
    public Cake GetToppedShortcake( int level )
    {
        Cake subCake = new Cake( new List<CakeIngredientTypes>() );

        if ( level == 1 )
        {
            if ( Ingredients.Count >= 2 )
            {
                subCake.Ingredients.Add( (CakeIngredientTypes) Ingredients[0] );
                subCake.Ingredients.Add( (CakeIngredientTypes) Ingredients[1] );
                return subCake;
            }
        }
        else if (level == 2)
        {
            if (Ingredients.Count >= 4)
            {
                subCake.Ingredients.Add((CakeIngredientTypes)Ingredients[2]);
                subCake.Ingredients.Add((CakeIngredientTypes)Ingredients[3]);
                return subCake;
            }
        }

        return null;
    }
    // it's important! for calculation shortcakes and toppings
    public void UpdateCakeIngredients(Cake cake)
    {
        // Walks cake's ingredients in order. A topping is kept only when the last kept item is a
        // shortcake. Any ingredient is kept only while this cake holds more copies of it than have
        // been kept so far. Example: this is [S1, T1, D1] and cake is [T2, S1, T1, S1, T1, D1]. T2
        // is skipped because nothing is kept yet, S1 and T1 are kept, the second S1 is skipped
        // because one copy is already kept, the second T1 follows T1 and is skipped, and D1 is
        // kept, giving [S1, T1, D1].
        List<Enum> newIngredients = new List<Enum>();

        for(int i = 0;i < cake.Ingredients.Count; i++)
        {
            if(Cake.IsTopping((CakeIngredientTypes)cake.Ingredients[i]))
            {
                if (newIngredients.Count == 0)
                    continue;

                if(!Cake.IsShortcake((CakeIngredientTypes)newIngredients[newIngredients.Count - 1]))
                    continue;
            }
            
            if (Ingredients.Contains(cake.Ingredients[i]))
            {
                if (Ingredients.Count(s => { return (CakeIngredientTypes)s == (CakeIngredientTypes)cake.Ingredients[i]; }) > newIngredients.Count(s => { return (CakeIngredientTypes)s == (CakeIngredientTypes)cake.Ingredients[i]; }))

                    newIngredients.Add(cake.Ingredients[i]);
            }
        }
        // Replaces this cake's list, dropping anything that the walk did not keep.
        this.Ingredients = newIngredients;
    }
    // it's important! for calculation shortcakes and toppings
    public Cake GetUpdatedCakeIngredients(Cake cake)
    {
        List<Enum> newIngredients = new List<Enum>();

        for (int i = 0; i < cake.Ingredients.Count; i++)
        {
            // if cout newIngredients equal 0 and topping - продолжить
            if (Cake.IsTopping((CakeIngredientTypes)cake.Ingredients[i]))
            {
                if (newIngredients.Count == 0)
                    continue;

                if (!Cake.IsShortcake((CakeIngredientTypes)newIngredients[newIngredients.Count - 1]))
                    continue;
            }

            if (Ingredients.Contains(cake.Ingredients[i]))
            {
                if (Ingredients.Count(s => { return (CakeIngredientTypes)s == (CakeIngredientTypes)cake.Ingredients[i]; }) > newIngredients.Count(s => { return (CakeIngredientTypes)s == (CakeIngredientTypes)cake.Ingredients[i]; }))

                    newIngredients.Add(cake.Ingredients[i]);
            }
        }

        // Applies the same filter as UpdateCakeIngredients, but gives the new list to a clone so
        // that this cake's Ingredients is not reassigned.
        Cake newCake = ObjectCopier.Clone<Cake>(this);
        newCake.Ingredients = newIngredients;
        return newCake;
    }

    
    // equals all ingredients with cake
    public bool NotFullEquals(Cake cake)
    {
        // Compares position by position for the length of cake only, so it returns true when
        // cake's ingredients are a prefix of this cake's. An empty cake returns true. This cake
        // must have at least as many ingredients as cake, or the indexer throws.
        for(int i = 0; i < cake.Ingredients.Count; i++)
        {
            if (!this.Ingredients[i].Equals(cake.Ingredients[i]))
                return false;
        }
        return true;
    }

    public bool AvailableCake(Cake cake)
    {
        // For each of cake's ingredients, this cake must hold at least as many copies of it as
        // cake does. Every shortcake in cake must also be directly followed in cake by a topping.
        // For example, cake [S1] fails, while [S1, T1] passes against [S1, T1, D1]. An empty cake
        // returns true.
        for(int i = 0; i < cake.Ingredients.Count; i++)
        {
            if (this.Ingredients.Contains(cake.Ingredients[i]) &&
                this.Ingredients.Count(s => { return (CakeIngredientTypes) s == (CakeIngredientTypes) cake.Ingredients[i]; }) >=
                cake.Ingredients.Count(s => { return (CakeIngredientTypes) s == (CakeIngredientTypes) cake.Ingredients[i]; }))
            {
                if (IsShortcake((CakeIngredientTypes)cake.Ingredients[i]))
                {
                    if (i + 1 >= cake.Ingredients.Count || !IsTopping((CakeIngredientTypes)cake.Ingredients[i + 1]))
                        return false;
                }
                
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Finds occurrence number offset (counting from zero) of ing, using a post-increment so that
    /// earlier matches are counted and skipped. It returns false when the next ingredient is a
    /// topping, true when the next one is not or when the occurrence is last, and false when there
    /// are too few occurrences. For example, offset 1 on [S1, T1, S1] skips index 0 and returns
    /// true at index 2.
    /// </summary>
    bool IsShortcakeWithoutTopping(CakeIngredientTypes ing, int offset = 0)
    {
        int shortcakeFound = 0;

        for (int i = 0; i < Ingredients.Count; i++)
        {
            if (ing == (CakeIngredientTypes)Ingredients[i])
            {
                if (shortcakeFound++ < offset)
                    continue;

                if (Ingredients.Count > i + 1)
                {
                    if (IsTopping((CakeIngredientTypes)Ingredients[i + 1]))
                        return false;
                    return true;
                }
                return true;
            }
        }
        return false;
    }

    private int CountCakeIngredientsBefore(List<Enum> ings, CakeIngredientTypes ing, int index)
    {
        int foundNumber = 0;

        // Counts matches from index - 1 down to index 1. Index 0 is never examined because the
        // loop stops at i > 0.
        for ( int i = index - 1; i > 0; i-- )
        {
            if((CakeIngredientTypes)ings[i] == ing)
                foundNumber++;
        }
        return foundNumber;
    }

    public bool AvailableCakeForTopping( CakeIngredientTypes shortcake )
    {
        // Scans from the end down to index 1 and takes the last occurrence of the requested
        // shortcake. Its offset comes from CountCakeIngredientsBefore. For example, [S2, T1, S1]
        // asked for S1 finds index 2 with offset 0, which has nothing after it, so the result is
        // true. A cake with one ingredient never enters the loop and returns false.
        for(int i = Ingredients.Count - 1; i > 0; i--)
        {
            if (IsShortcake((CakeIngredientTypes)Ingredients[i]))
            {
                if ((CakeIngredientTypes)Ingredients[i] == shortcake)
                    return IsShortcakeWithoutTopping((CakeIngredientTypes)Ingredients[i], CountCakeIngredientsBefore(Ingredients, (CakeIngredientTypes)Ingredients[i], i));
            }
        }
        
        return false;
    }

}
