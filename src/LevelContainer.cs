/*
 * Serializable wrapper that keeps the given array of levels as is.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelContainer
{
    public Level[] Levels;
    public LevelContainer(Level[] levels)
    {
        Levels = levels;
    }
}
