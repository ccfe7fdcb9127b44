/*
 * Runs one level from start to result. StartLevel sets the permission flags, stores the Level and
 * resets earned money, then DelayStart shows LevelStartPanel after half a second. When that panel
 * finishes closing, the tutorial may launch and LevelWorker begins. LevelWorker advances Time
 * while clients remain and waits for serviced clients, dropped items and achievements. It then
 * pays task rewards, saves the best score and opens the expert, goal or fail panel. Money and time
 * changes reach other objects through OnEarnedMoneyChanged and OnTimeChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cyvatix.Audio;
using Cyvatix.Core;
using UnityEngine;

public class LevelLoopManager : LocalSingletonBehaviour<LevelLoopManager>
{
    public Level Level = null;

    private float time = 0;
    /// <summary>
    /// Both events start with an empty handler, so they can be invoked without a null check even
    /// when nobody subscribed.
    /// </summary>
    public event Action<int> OnEarnedMoneyChanged = (a) => { };
    public event Action<int> OnTimeChanged = (a) => { };


    public float Time
    {
        get
        {
            return time;
        }

        private set
        {
            time = value;
            // OnTimeChanged fires only when the whole-second part rises: going from 2.9 to 3.05
            // reports 3, while 3.05 to 3.9 reports nothing.
            if ((int)time > lastTimeInt)
            {
                lastTimeInt = (int)time;
                OnTimeChanged(lastTimeInt);
            }
        }
    }

    private int earnedMoney = 0;
    private int lastTimeInt = 0;
    private bool paused = false;
    private bool sfxExpertPlayed;
    private bool sfxGoalPlayed;

    public bool Paused
    {
        get
        {
            return paused;
        }

        set
        {
            paused = value;
        }
    }

    public bool CafeClosed
    {
        get
        {
            // Compares elapsed Time with the level's time limit, so Level must already be set by
            // StartLevel.
            return this.Time >= this.Level.Time;
        }
    }

    public bool OrderIsOpen { get; set; }
    public bool TimerIsUnlock { get; set; }
    public bool CanEnd { get; set; }
    public bool CanClientLeave { get; set; }
    public bool CanDropTakedInFly { get; set; }
    public bool CanTakeLoot { get; set; }
    public bool LevelOver = false;
    public bool CanClosePanelBuy = true;

    public int EarnedMoney
    {
        get
        {
            return earnedMoney;
        }

        set
        {
            // The EarnTask receives the difference, not the total: going from 50 to 80 posts 30,
            // and resetting to 0 posts minus the old amount.
            LocalSingletonBehaviour<LevelTasksManager>.I.PostTaskData("EarnTask", value - earnedMoney);
            // The goal sound plays only while the amount is at least Goal and below Expert, so a
            // jump from below Goal straight to Expert plays only the expert sound. Each flag
            // limits its sound to one play.
            if (value >= Level.Goal && value < Level.Expert && !sfxGoalPlayed)
            {
                SingletonGlobal<AudioManager>.Instance.PlaySound(
                    GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("complete_goal"),
                    AudioManager.TypesAudioSource.Sfx, false);
                sfxGoalPlayed = true;
            }

            if (value >= Level.Expert && !sfxExpertPlayed)
            {
                SingletonGlobal<AudioManager>.Instance.PlaySound(
                    GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("complete_expert"),
                    AudioManager.TypesAudioSource.Sfx, false);
                sfxExpertPlayed = true;
            }

            earnedMoney = value;
            OnEarnedMoneyChanged(value);
        }
    }

    public void StartLevel(Level level)
    {
        Debug.Log("LevelLoopManager:Level Started");
        this.OrderIsOpen = true;
        this.TimerIsUnlock = true;
        this.CanDropTakedInFly = true;
        this.CanEnd = true;
        this.CanClientLeave = true;
        this.CanTakeLoot = true;
        // Level must be assigned before EarnedMoney, because the setter reads Level.Goal and
        // Level.Expert.
        this.Level = level;
        EarnedMoney = 0;
        StartCoroutine(DelayStart());
    }

    


    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(0.5f);

        var levelStartPanel = LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("LevelStartPanel").GetComponent<LevelStartPanel>();

        // Subscribed before the window opens so the close is caught; LevelWorker starts only from
        // this handler, so the level clock waits for this panel to close.
        levelStartPanel.OnCloseFinish += () =>
            {
                if (!GlobalSingletonBehaviour<UserData>.I.GetTutorialTurnState())
                {
                    // The tutorial id is the level number padded to two digits, so 7 becomes "07".
                    LocalSingletonBehaviour<TutorialManager>.I.DoInit(this.Level.Number.ToString("00"));
                    LocalSingletonBehaviour<TutorialManager>.I.LaunchTutorialImplementation();
                }
                
                StartCoroutine(LevelWorker()); 
            };
        levelStartPanel.Init();
        LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "LevelStartPanel");
    }

    public void Continue()
    {
        GlobalSingletonBehaviour<TransitionManager>.I.LoadNextLevel();
    }

    public void Restart()
    {
        GlobalSingletonBehaviour<TransitionManager>.I.RestartCurrentLevel();
    }

    private IEnumerator LevelWorker()
    {
        LocalSingletonBehaviour<ClientManager>.I.StartManager(Level.ClientPoints);
        NotificationCenter.DefaultCenter().PostNotification(this, "OnLevelStart", this.Level.Number);
        // Sends 0 directly because the Time setter only reports increases and lastTimeInt starts
        // at 0.
        OnTimeChanged(0);
        // The loop ends when ClientManager reports no existing clients; reaching the time limit
        // does not end it by itself.
        while (LocalSingletonBehaviour<ClientManager>.I.CountExistClients() > 0)
        {
            while (TimerIsUnlock != true)
            {
                yield return null;
            }

            while (Paused == true)
            {
                yield return null;
            }

            // While CanEnd is false the clock stops short of the end. For a Level.Time of 120, it
            // advances only while below 114, so it passes 114 by at most one frame's delta and
            // never reaches 120.
            if (!CanEnd)
            {
                if (Time < Mathf.FloorToInt(this.Level.Time * 0.95f))
                {
                    Time += LocalSingletonBehaviour<GameTimer>.I.DeltaTime;
                }
            }
            else
            {
                Time += LocalSingletonBehaviour<GameTimer>.I.DeltaTime;
            }
            yield return null;
        }
        Debug.Log("LevelLoopManager:Cafe Closed");
        Debug.Log("*** WAIT EXIST SERVICED CLIENTS STARTED!!! ***");
        while (LocalSingletonBehaviour<ClientManager>.I.ExistServicedClients())
        {
            yield return null;
        }
        Debug.Log("*** WAIT EXIST SERVICED CLIENTS WAS END!!! ***");

        LevelOver = true;
        LocalSingletonBehaviour<LevelTasksManager>.I.PostTaskData("NotToMissTask", JustActionTask.JustActionTaskStates.Done);
        yield return new WaitForSeconds(1f);

        yield return LocalSingletonBehaviour<ItemManager>.I.WaitDroppedItems();

        //Показ полученных ачивок
        yield return LocalSingletonBehaviour<AchievementManager>.I.StartShowAchievements();

        // Rewards and saving happen only when the goal is met; a result below Goal stores nothing.
        if (EarnedMoney >= Level.Goal)
        {
            // GetReward pays only for tasks that are unlocked now and were not marked done in the
            // saved progress.
            GlobalSingletonBehaviour<UserData>.I.AddPiasters(LocalSingletonBehaviour<LevelTasksManager>.I.GetReward());

            // GetDoneTasks also skips tasks saved as done, so this matches only when every task
            // was completed in this run. With two tasks and one saved as done, the counts are at
            // most 1 and 2.
            if (LocalSingletonBehaviour<LevelTasksManager>.I.GetDoneTasks().Count.Equals(LocalSingletonBehaviour<LevelTasksManager>.I.Tasks.Count))
            {
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passtasks", Level.Number, true, 1));
            }
	     
	        AchievmentHandlerWorlds();	


            LevelDump savedLevelDump = GlobalSingletonBehaviour<UserData>.I.GetLevelDump(this.Level.Number, true);
            int savedScore = 0;
            if (savedLevelDump != null)
            {
                savedScore = savedLevelDump.Scores;
            }


            // The stored score is the better of this run and the saved one: earning 300 with 450
            // saved keeps 450.
            LevelDump newLevelDump = new LevelDump(this.Level.Number, Mathf.Max(EarnedMoney, savedScore));
            newLevelDump.ProgressTasks = LocalSingletonBehaviour<LevelTasksManager>.I.GetNewTaskProgress();

            GlobalSingletonBehaviour<UserData>.I.SaveLevelDump(newLevelDump);
        }
        // Expert is checked first and the branches are exclusive, so a result at or above Expert
        // never opens the goal panel.
        if (EarnedMoney >= Level.Expert)
        {
            SingletonGlobal<AudioManager>.Instance.PlaySound(
                GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("level_expert"),
                AudioManager.TypesAudioSource.Sfx, false);

            NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passlevels", Level.Number, true, 1));
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("LevelFinishExpertPanel").GetComponent<LevelFinishPanel>().Init();
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "LevelFinishExpertPanel");
        }
        else if (EarnedMoney >= Level.Goal && EarnedMoney < Level.Expert)
        {
            SingletonGlobal<AudioManager>.Instance.PlaySound(
                GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("level_goal"),
                AudioManager.TypesAudioSource.Sfx, false);

            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("LevelFinishGoalPanel").GetComponent<LevelFinishPanel>().Init();
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "LevelFinishGoalPanel");
        }
        else
        {
            SingletonGlobal<AudioManager>.Instance.PlaySound(
                GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("level_fail"),
                AudioManager.TypesAudioSource.Sfx, false);

            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.GetWindow("LevelFinishFailPanel").GetComponent<LevelFinishPanel>().Init();
            LocalSingletonBehaviour<RENDATIA.RENDATIA_WindowManager>.I.OpenWindow(null, null, "LevelFinishFailPanel");
        }

        Debug.Log("LevelLoopManager:Level Finish");
    }


    public void AchievmentHandlerWorlds()
    {
        // Only the three world-end level numbers post an achievement; any other level posts
        // nothing.
        switch (this.Level.Number)
        {
            case TransitionManager.WORLD1_END_LEVEL_NUM:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld1", 1, true, 1));
                break;
            case TransitionManager.WORLD2_END_LEVEL_NUM:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld2", 2, true, 1));
                break;
            case TransitionManager.WORLD3_END_LEVEL_NUM:
                NotificationCenter.DefaultCenter().PostNotification(this, "AchievmentHandler", new AchievmentInfo("passworld3", 3, true, 1));
                break;
        }
    }
}
