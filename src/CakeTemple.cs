/*
 * Keeps a public ingredient list and, on the first read of Cake, builds a Cake from it and caches
 * it. Later edits to Ingredients do not reach the cached cake.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CakeTemple
{
    private Cake cake;
    public CakeTemple()
    {
    }

    public Cake Cake
    {
        get
        {
            if ( cake == null )
            {
                cake = new Cake( Ingredients );
            }

            return cake;
        }
    }

    public List<CakeIngredientTypes> Ingredients;
}
