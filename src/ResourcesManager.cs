using UnityEngine;

/// <summary>
/// Менеджер ресурсов.
/// </summary>
public class ResourcesManager : GlobalSingletonBehaviour<ResourcesManager>
{
    #region Константы
    /// <summary>
    /// Ресурсы ингридиентов тортов.
    /// </summary>
    public const string CAKE_INGREDIENTS_PATH = "Sprites\\Ingredients\\World{0:00}\\cake\\";

    /// <summary>
    /// Ресурсы ингридиентов.
    /// </summary>
    public const string BASE_INGREDIENTS_PATH = "Sprites\\Ingredients\\World{0:00}\\";

    /// <summary>
    /// Ресурсы спрайтов продуктов.
    /// </summary>
    public const string PRODUCTS_PATH = "Sprites\\Products\\World{0:00}\\";

    /// <summary>
    /// Ресурсы общих спрайтов игровых элементов.
    /// </summary>
    public const string COMMON_GAME_PATH = "Sprites\\Common\\Game\\";

    /// <summary>
    /// Ресурсы спрайтов окружения.
    /// </summary>
    public const string ENVIRONMENT_PATH = "Sprites\\Environment\\Location{0:00}\\Upgrade{1}\\{2}";
    #endregion

    #region Методы
    /// <summary>
    /// Загрузить ингридиент торта.
    /// </summary>
    /// <param name="ingredient">Он собственно</param>
    /// <param name="shortcake">Название коржа</param>
    /// <param name="world">Мир</param>
    /// <returns></returns>
    public Sprite GetCakeIngredient(CakeIngredientTypes ingredient, CakeIngredientTypes shortcake, int world)
    {
        // Example: world 3, shortcake Base, ingredient Cream loads
        // "Sprites\Ingredients\World03\cake\base\cream".
        var sprite = Resources.Load<Sprite>
        (CAKE_INGREDIENTS_PATH.Mfs(world) + "{0}\\{1}".Mfs(shortcake.ToString().ToLower(), ingredient.ToString().ToLower()));
        if (sprite == null)
        {
            Debug.LogError("Cake ingredient with path not founded: {0}".Mfs(CAKE_INGREDIENTS_PATH.Mfs(world) + "{0}\\{1}".Mfs(shortcake.ToString().ToLower(), ingredient.ToString().ToLower())));
        }

        return sprite;
    }

    /// <summary>
    /// Загрузить ингридиент торта до 8 мира
    /// </summary>
    /// <param name="ingredient">Он собственно</param>
    /// <param name="world">Мир</param>
    /// <returns></returns>
    public Sprite GetCakeIngredient(CakeIngredientTypes ingredient, int world)
    {
        // The no-upgrade cake path, without a shortcake subfolder.
        var sprite = Resources.Load<Sprite>((CAKE_INGREDIENTS_PATH.Mfs(world) + "{0}".Mfs(ingredient.ToString().ToLower())));
        if (sprite == null)
        {
            Debug.LogError((CAKE_INGREDIENTS_PATH.Mfs(world) + "{0}".Mfs(ingredient.ToString().ToLower())));
        }

        return sprite;
    }

    /// <summary>
    /// Загрузить ингридиент торта после 8 мира
    /// </summary>
    /// <param name="ingredient">Он собственно</param>
    /// <param name="world">Мир</param>
    public Sprite GetCakeIngredient(CakeIngredientTypes ingredient, int world, int upgrade)
    {
        // Example: world 9, Cream, upgrade 2 loads "...World09\cake\cream\02\cream".
        var sprite = Resources.Load<Sprite>((CAKE_INGREDIENTS_PATH.Mfs(world) + "{0}\\{1:00}\\{0}".Mfs(ingredient.ToString().ToLower(), upgrade, ingredient.ToString().ToLower())));
        if (sprite == null)
        {
            Debug.LogError((CAKE_INGREDIENTS_PATH.Mfs(world) + "{0}\\{1:00}\\{0}".Mfs(ingredient.ToString().ToLower(), upgrade, ingredient.ToString().ToLower())));
        }

        return sprite;
    }

    public Sprite GetIceCreamIngredient(IceCreamIngredientTypes topping, IceCreamIngredientTypes icecream, int world, int upgrade)
    {
        // The upgrade is appended without padding to the ice cream folder name, e.g.
        // "vanilla2\choco".
        return Resources.Load<Sprite>((BASE_INGREDIENTS_PATH.Mfs(world) + "{0}" + upgrade + "\\{1}").Mfs(icecream.ToString().ToLower(), topping.ToString().ToLower()));
    }

    public Sprite GetIceCreamIngredient(IceCreamIngredientTypes icecream, int world, int upgrade)
    {
        // Folder and file share the name with the upgrade appended, e.g. "vanilla2\vanilla2"; no
        // error is logged when missing.
        return Resources.Load<Sprite>((BASE_INGREDIENTS_PATH.Mfs(world) + "{0}" + upgrade + "\\{0}" + upgrade).Mfs(icecream.ToString().ToLower()));
    }

    /// <summary>
    /// Спрайт продукта.
    /// </summary>
    /// <param name="product"></param>
    /// <param name="world"></param>
    /// <returns></returns>
    public Sprite GetProductSprite(ProductTypes product, int world, int upgrade)
    {
        var sprite = Resources.Load<Sprite>((PRODUCTS_PATH.Mfs(world) + "{0}\\{1:00}\\{0}".Mfs(product.ToString().ToLower(), upgrade, product.ToString().ToLower())));
        if (sprite == null)
        {
            Debug.LogError(PRODUCTS_PATH.Mfs(world) + "{0}\\{1:00}\\{0}".Mfs(product.ToString().ToLower(), upgrade, product.ToString().ToLower()));
        }

        return sprite;
    }

    /// <summary>
    /// Получить спрайт - галочка.
    /// </summary>
    /// <returns></returns>
    public Sprite GetCheckmark()
    {
        return Resources.Load<Sprite>((COMMON_GAME_PATH + "{0}").Mfs("checkmark"));
    }

    /// <summary>
    /// Получить аниматор для клиента
    /// </summary>
    /// <returns></returns>
    public RuntimeAnimatorController GetClientAnimator(int type, int world)
    {
        // Example: type 2, world 5 loads "Animations/Clients/02/05/Client02".
        var controller = Resources.Load<RuntimeAnimatorController>("Animations/Clients/{0:00}/{1:00}/Client{0:00}".Mfs(type, world));
        if (controller == null)
        {
            // Falls back to the world 1 animator when the world-specific one is missing; may still
            // return null.
            controller = Resources.Load<RuntimeAnimatorController>("Animations/Clients/{0:00}/{1:00}/Client{0:00}".Mfs(type, 1));
        }

        return controller;
    }

    public Sprite GetAchievmentIcon(string title, string value)
    {
        return Resources.Load<Sprite>("Sprites/Achievments/{0}/{0}_{1}".Mfs(title, value));
    }
    /// <summary>
    /// Загрузка имплементации обучения.
    /// </summary>
    public GameObject GetTutorialImplement(string name)
    {
        // Callers test this for null before instantiating, so a missing prefab just skips the
        // tutorial.
        string path = "TutorialImplementations/TutorialImplement{0}".Mfs(name);
        return Resources.Load<GameObject>(path);
    }

    /// <summary>
    /// Получить префаб торта для минигры.
    /// </summary>
    public GameObject GetMinigameCake(int numberMinigame)
    {
        string path = "MinigameCakes/{0}".Mfs(numberMinigame);
        return Resources.Load<GameObject>(path);
    }

    /// <summary>
    /// Загрузка префаба прогрессбара минигры.
    /// </summary>
    public GameObject GetMinigameProgressBar(int numberMinigame)
    {
        string path = "MinigameProgressBars/{0}".Mfs(numberMinigame);
        return Resources.Load<GameObject>(path);
    }

    /// <summary>
    /// Получить спрайт - меню.
    /// </summary>
    /// <returns></returns>
    public Sprite GetMenu()
    {
        return Resources.Load<Sprite>((COMMON_GAME_PATH + "{0}").Mfs("menu"));
    }


    /// <summary>
    /// Получить спрайт - монета.
    /// </summary>
    /// <returns></returns>
    public Sprite GetMoney()
    {
        return Resources.Load<Sprite>((COMMON_GAME_PATH + "{0}").Mfs("money"));
    }

    /// <summary>
    /// Получить элемент окружения.
    /// </summary>
    public Sprite GetEnvironment(string name, int world, int level)
    {
        // World is zero-padded to two digits, level is not: world 4, level 2, "tree" gives
        // "...Location04\Upgrade2\tree".
        return Resources.Load<Sprite>(ENVIRONMENT_PATH.Mfs(world, level, name));
    }

    /// <summary>
    /// Получить аудиоклип.
    /// </summary>
    public AudioClip GetMusic(string title)
    {
        return Resources.Load<AudioClip>("Audio/Music/{0}".Mfs(title));
    }

    /// <summary>
    /// Получить аудиоклип.
    /// </summary>
    public AudioClip GetSfx(string title)
    {
        return Resources.Load<AudioClip>((@"Audio/Sfx/{0}").Mfs(title));
    }

    public Sprite GetSpriteArtifact(int upgrade, string key)
    {
        return Resources.Load<Sprite>("Sprites/Artifacts/{0}/{1}".Mfs(upgrade, key));
    }

    #endregion
}
