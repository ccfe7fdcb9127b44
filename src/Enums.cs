/// <summary>
/// Cake layers. The numbered ones are real layers and come first, so the values that
/// GetHashProduct concatenates stay single digits as far as they go. Shortcake, Topping and Decor
/// are the minigame's category tags; None is no ingredient.
/// </summary>
public enum CakeIngredientTypes
{
    Shortcake1, Shortcake2, Shortcake3, Shortcake4,
    Topping1, Topping2, Topping3, Topping4,
    Decor1, Decor2, Decor3, Decor4,
    Shortcake, Topping, Decor,
    None
}

public enum IceCreamIngredientTypes
{
    IceCream, Topping1, Topping2
}

public enum ProductTypes
{
    Cake, IceCream1, Soda, Biscuit
}

/// <summary>
/// Index of the decor tab, 0..4.
/// </summary>
public enum CakeDecorTypes
{
    First, Second, Third, Fourth, Fifth
}

/// <summary>
/// The minigame's shortcake item id, also its sprite index.
/// </summary>
public enum CakeShortcakeTypes
{
    First, Second, Third, Fourth
}

/// <summary>
/// The minigame's topping item id, also its sprite index.
/// </summary>
public enum CakeToppingTypes
{
    First, Second, Third, Fourth
}

public enum TaskTypes
{
    Counter, JustAction, MaxValue
}

/// <summary>
/// The four sides are 0..3, so a random side is Random.Range(0, 4); None asks for a random one.
/// </summary>
public enum SidesTutorialArrow
{
    Top, Bot, Left, Right, None
}
