/*
 * Keeps the music matched to the loaded scene. On Start and after each scene load it asks
 * TransitionManager for the current scene index and maps it to a track name. PlayMusic fades out
 * every other listed track and starts the chosen one looping on the Music source. Scenes with no
 * mapping fade out the listed tracks.
 */
using System.Collections.Generic;
using UnityEngine;
using Cyvatix.Audio;

public class MusicManager : GlobalSingletonBehaviour<MusicManager>
{
    /// <summary>
    /// Every track StopOtherMusic can fade; a track name used by PlayMusic but missing here is not
    /// stopped when another track starts.
    /// </summary>
    private readonly List<string> listMusic = new List<string>()
    {
        "mainmenu", "world01", "world02", "world03", "shop", "comics", "minigame"
    };

    private void Start()
    {
        HandleScene(GlobalSingletonBehaviour<TransitionManager>.I.GetIDCurrentScene());
    }

    /// <summary>
    /// The argument is not used; the index comes from TransitionManager, as in Start.
    /// </summary>
    private void OnLevelWasLoaded(int id)
    {
        HandleScene(GlobalSingletonBehaviour<TransitionManager>.I.GetIDCurrentScene());
    }

    /// <summary>
    /// Обрабатывает сцену по индексу её в билде.
    /// </summary>
    /// <param name="id"></param>
    private void HandleScene(int id)
    {

        // Several scenes share a track (main menu, map and trophy all use mainmenu), so moving
        // between them keeps the music running.
        if (id.Equals(TransitionManager.ID_SCENE_MAIN_MENU))
        {
            PlayMusic("mainmenu");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_MAP))
        {
            PlayMusic("mainmenu");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_WORLD_01))
        {
            PlayMusic("world01");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_WORLD_02))
        {
            PlayMusic("world02");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_WORLD_03))
        {
            PlayMusic("world03");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_SHOP_01))
        {
            PlayMusic("shop");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_SHOP_02))
        {
            PlayMusic("shop");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_SHOP_03))
        {
            PlayMusic("shop");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_COMICS1))
        {
            PlayMusic("comics");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_COMICS2))
        {
            PlayMusic("comics");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_COMICS3))
        {
            PlayMusic("comics");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_COMICS4))
        {
            PlayMusic("comics");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_COMICS5))
        {
            PlayMusic("comics");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_MINIGAME))
        {
            PlayMusic("minigame");
        }
        else if (id.Equals(TransitionManager.ID_SCENE_TROPHY))
        {
            PlayMusic("mainmenu");
        }
        else
        {
            // Unmapped scenes keep no track and fade the listed tracks out with a fade time of
            // 0.1.
            StopOtherMusic(string.Empty, 0.1f);
        }
    }

    /// <summary>
    /// Останавливает все музыкальные композиции, кроме исключения.
    /// </summary>
    /// <param name="exception">Название исключения.</param>
    /// <param name="time">Время затухания</param>
    private void StopOtherMusic(string exception = "", float time = 0.1f)
    {
        foreach (string nameMusic in listMusic)
        {
            if (!nameMusic.Equals(exception))
            {
                // Each name is resolved to a clip through ResourcesManager before being stopped.
                Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.StopSound(GlobalSingletonBehaviour<ResourcesManager>.I.GetMusic(nameMusic), time);
            }
        }
    }

    /// <summary>
    /// Проигрывает композицию по её названию.
    /// </summary>
    /// <param name="name">Имя музыкального трека.</param>
    private void PlayMusic(string name)
    {
        // Other tracks stop first; the chosen track starts only if it is not already playing, so
        // it carries on instead of restarting when the next scene uses it too.
        StopOtherMusic(name, 0.1f);
        if (!Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.IsPlaying(GlobalSingletonBehaviour<ResourcesManager>.I.GetMusic(name)))
        {
            Cyvatix.Core.SingletonGlobal<AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetMusic(name), Cyvatix.Audio.AudioManager.TypesAudioSource.Music, true);
        }
        
    }

}
