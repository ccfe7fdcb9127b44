/*
 * Singleton, reached as TransitionManager.I, that moves the game between scenes. Most loads run as
 * coroutines that first wait for FadeManager's fade-in and then load a scene by name, while
 * LoadScene and LoadComics switch at once by build index. Level loads record the target level,
 * which GetCurrentLevel, LoadNextLevel and RestartCurrentLevel reuse. Each level load then picks
 * comics, a minigame, the world's shop or the world scene itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TransitionManager : GlobalSingletonBehaviour<TransitionManager> {

    //CONSTANTS
    public const int ID_SPLASH_SCREEN = 0;
    /// <summary>
    /// Build indices used by LoadScene; world and shop scenes alternate from index 3 to 8.
    /// </summary>
    public const int ID_SCENE_MAIN_MENU = 1;
    public const int ID_SCENE_MAP = 2;
    public const int ID_SCENE_WORLD_01 = 3;
    public const int ID_SCENE_WORLD_02 = 5;
    public const int ID_SCENE_WORLD_03 = 7;
    public const int ID_SCENE_SHOP_01 = 4;
    public const int ID_SCENE_SHOP_02 = 6;
    public const int ID_SCENE_SHOP_03 = 8;
    public const int ID_SCENE_COMICS1 = 9;
    public const int ID_SCENE_COMICS2 = 10;
    public const int ID_SCENE_COMICS3 = 11;
    public const int ID_SCENE_COMICS4 = 12;
    public const int ID_SCENE_COMICS5 = 13;
    public const int ID_SCENE_TROPHY = 14;
    public const int ID_SCENE_MINIGAME = 15;
    public const int ID_SCENE_CONCEPTS = 16;
    public const int ID_SCENE_SOUNDTRACKS = 17;
    /// <summary>
    /// Inclusive level ranges for each world, twenty levels apiece, used by GetWorldNum.
    /// </summary>
    public const int WORLD1_FIRST_LEVEL_NUM = 1;
    public const int WORLD1_END_LEVEL_NUM = 20;
    public const int WORLD2_FIRST_LEVEL_NUM = 21;
    public const int WORLD2_END_LEVEL_NUM = 40;
    public const int WORLD3_FIRST_LEVEL_NUM = 41;
    public const int WORLD3_END_LEVEL_NUM = 60;
    
    // VARIABLES
    private int targetLevel = -1;
    /// <summary>
    /// -1 means no minigame is pending; IELoadLevel sends any other value to the Minigame scene.
    /// </summary>
    private int numberMinigame = -1;
    
    // PROPERTIES
    public int TargetLevel {
		get{return targetLevel;}
		private set{targetLevel = value;}
	}

    public int NumberMinigame
    {
        get { return numberMinigame; }
        set { numberMinigame = value; }
    }
    
    // METHODS
    public void LoadMap() {
	    StartCoroutine(IELoadMap());
    }

	IEnumerator IELoadMap() {
		yield return FadeManager.I.FadeIn(3f);
		SceneManager.LoadScene("Map");
	}

    public void LoadMenu() {
	    StartCoroutine(IELoadMenu());
    }
	
	IEnumerator IELoadMenu() {
		yield return FadeManager.I.FadeIn(3f);
		SceneManager.LoadScene("Menu");
	}

    public void LoadTrophy() {
	    StartCoroutine(IELoadTrophy());
    }
	
	IEnumerator IELoadTrophy() {
        yield return FadeManager.I.FadeIn(3f);
        SceneManager.LoadScene("Trophy");
    }

    public void LoadConcepts() {
        StartCoroutine(IELoadConcepts());
    }

    IEnumerator IELoadConcepts() {
        yield return FadeManager.I.FadeIn(3f);
        SceneManager.LoadScene("Concepts");
    }

    public void LoadSoundtracks() {
        StartCoroutine(IELoadSoundtracks());
    }

    IEnumerator IELoadSoundtracks() {
        yield return FadeManager.I.FadeIn(3f);
        SceneManager.LoadScene("Soundtracks");
    }
	
	/// <summary>
	/// Before any level load the current level is -1, so this asks for level 0, which IELoadLevel
	/// sends to the map.
	/// </summary>
	public void LoadNextLevel(){
		LoadLevel(GetCurrentLevel() + 1);
	}
	
    public void RestartCurrentLevel() {
        LoadLevel(GetCurrentLevel());
    }

    public void LoadLevel(int targetLevel, bool shop = true, bool comics = true, bool minigame = true) {
        StartCoroutine(IELoadLevel(targetLevel, shop, comics, minigame));
	}

    public void LoadScene(int idScene)
    {
        SceneManager.LoadScene(idScene, LoadSceneMode.Single);
    }

    public void LoadMinigame()
    {
        StartCoroutine(IELoadMinigame());
    }

    IEnumerator IELoadMinigame()
    {
        yield return FadeManager.I.FadeIn(3f);
        SceneManager.LoadScene("Minigame");
    }

    /// <summary>
    /// Numbers outside 1..5, including the default -1, load nothing, and no fade runs here.
    /// </summary>
    public void LoadComics(int numberComics = -1)
    {
        switch (numberComics)
        {
            case 1:
                LoadScene(ID_SCENE_COMICS1);
                break;
            case 2:
                LoadScene(ID_SCENE_COMICS2);
                break;
            case 3:
                LoadScene(ID_SCENE_COMICS3);
                break;
            case 4:
                LoadScene(ID_SCENE_COMICS4);
                break;
            case 5:
                LoadScene(ID_SCENE_COMICS5);
                break;
        }
    }

	/// <summary>
	/// The checks run in a fixed order and the first match wins. A level beyond 60 goes to the
	/// fifth comics, and a level outside every world or without LevelData goes to the map. After
	/// that come comics, then the minigame, then the shop or world scene. With all flags on, level
	/// 21 shows comics 2, level 13 the minigame and level 5 "World01_Shop".
	/// </summary>
	IEnumerator IELoadLevel(int targetLevel, bool shop, bool comics, bool minigame) {
        yield return FadeManager.I.FadeIn(3f);

        // Set before any branch, so the level is remembered even when comics or a minigame is
        // shown first.
        TargetLevel = targetLevel;

        if(targetLevel > WORLD3_END_LEVEL_NUM){
            TransitionManager.I.LoadComics(5);
		    yield break;
		}

		Level level = LevelData.I.GetLevel(targetLevel);		
		if(GetWorldNum(targetLevel).Equals(-1) || level == null){
            TransitionManager.I.LoadMap();
			yield break;
		}

        // Comics come before levels 1, 21, 25 and 41; callers pass comics as false to skip past
        // them.
        if (comics)
        {
            if (targetLevel == WORLD1_FIRST_LEVEL_NUM)
            {
                TransitionManager.I.LoadComics(1);
                yield break;
            }

            if (targetLevel == WORLD2_FIRST_LEVEL_NUM)
            {
                TransitionManager.I.LoadComics(2);
                yield break;
            }

            if (targetLevel == 25)
            {
                TransitionManager.I.LoadComics(3);
                yield break;
            }

            if (targetLevel == WORLD3_FIRST_LEVEL_NUM)
            {
                TransitionManager.I.LoadComics(4);
                yield break;
            }
        }

        // Nothing here resets NumberMinigame. Any value other than -1, including one set by an
        // earlier load, sends this level to the Minigame scene.
        if (minigame)
        {
            if (targetLevel == 13)
            {
                NumberMinigame = 1;
            }

            if (targetLevel == 26)
            {
                NumberMinigame = 2;
            }

            if (targetLevel == 33)
            {
                NumberMinigame = 3;
            }

            if (targetLevel == 46)
            {
                NumberMinigame = 4;
            }

            if (targetLevel == 53)
            {
                NumberMinigame = 5;
            }

            if (NumberMinigame != -1)
            {
                SceneManager.LoadScene("Minigame");
                yield break;
            }
        }

        // Without the shop, the world scene is loaded by its world number, so level 37 opens
        // "World02".
        if (!shop)
        {
            SceneManager.LoadScene (string.Format ("World{0:00}", GetWorldNum (targetLevel)));
			yield break;
		}
		
        // The first level of each world skips the shop and opens the world scene directly.
        if(targetLevel == WORLD1_FIRST_LEVEL_NUM) {
			SceneManager.LoadScene (string.Format ("World{0:00}", GetWorldNum (targetLevel)));
			yield break;
		}

        if (targetLevel == WORLD2_FIRST_LEVEL_NUM)
        {
            SceneManager.LoadScene(string.Format("World{0:00}", GetWorldNum(targetLevel)));
            yield break;
        }

        if (targetLevel == WORLD3_FIRST_LEVEL_NUM)
        {
            SceneManager.LoadScene(string.Format("World{0:00}", GetWorldNum(targetLevel)));
            yield break;
		}
		
		// All remaining levels go to the world's shop scene, so level 45 opens "World03_Shop".
		SceneManager.LoadScene (string.Format ("World{0:00}_Shop", GetWorldNum (targetLevel)));
	}
	
	public void ReloadCurrentScene(){
		StartCoroutine(IEReloadCurrentScene());
	}
	
	IEnumerator IEReloadCurrentScene(){
		yield return FadeManager.I.FadeIn(3f);
		SceneManager.LoadScene (GetIDCurrentScene());
	}
	
	/// <summary>
	/// Returns 1, 2 or 3 for levels 1-20, 21-40 and 41-60, and -1 for anything else, such as 0 or
	/// 61.
	/// </summary>
	public int GetWorldNum(int levelNum){
		if(levelNum >= WORLD1_FIRST_LEVEL_NUM && levelNum <= WORLD1_END_LEVEL_NUM)
			return 1;
		if(levelNum >= WORLD2_FIRST_LEVEL_NUM && levelNum <= WORLD2_END_LEVEL_NUM)
			return 2;
		if(levelNum >= WORLD3_FIRST_LEVEL_NUM && levelNum <= WORLD3_END_LEVEL_NUM)
			return 3;
		return -1;
	}
	
	public int GetCurrentWorld(){
		return GetWorldNum(GetCurrentLevel());
	}
	
	/// <summary>
	/// Returns -1 until the first level load sets the target.
	/// </summary>
	public int GetCurrentLevel(){
        return targetLevel;
	}

	/// <summary>
	/// Treats every scene whose name lacks "shop", in any letter case, as a game scene, so menu and
	/// map scenes count too.
	/// </summary>
	public bool IsGame()
	{
		return !SceneManager.GetActiveScene().name.ToLower().Contains("shop");
	}
	
	public bool IsShop()
	{
		return !IsGame();
	}
	
	public int GetIDCurrentScene(){
		return SceneManager.GetActiveScene().buildIndex;
	}
}
