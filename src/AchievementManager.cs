/*
 * Tracks achievement progress and shows unlock popups one at a time. DoInit, run from DoAwake when
 * autoInit is set, loads the achievements named in _AchievmentNames from UserData and subscribes
 * to AchievmentHandler notifications. Each AchievmentInfo received updates every Achievment with
 * that short name. A reached target is queued through ShowUnlockAchivement, and the
 * StartShowAchievements coroutine drains that queue, keeping one pooled UIAchievment on screen
 * until it reports IsDone. DoDestroy writes every achievement back to UserData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AchievementManager : LocalSingletonBehaviour<AchievementManager> {
    /// <summary>
    /// Each short name here needs a matching case in GetIdAchievementName and
    /// GetIdAchievementTemplate, or those return string.Empty for it.
    /// </summary>
    public static string[] _AchievmentNames = new string[]{
        "cookshortcake",
        "cooksoda",
        "servecustomers",
        "sellcakes",
        "usefirework",
        "taketips",
        "passworld1",
        "passworld2",
        "passworld3",
        "passtasks",
        "passlevels",
        "buyallartifacts"
    };

    [SerializeField] GameObject parent;
    [SerializeField] RectTransform pointStart;
    [SerializeField] RectTransform pointEnd;

    private List<Achievment> achievments = new List<Achievment>();

    private UIAchievment observerUIAchievment;
    private List<AchievmentTarget> queueTargets = new List<AchievmentTarget>();
    private bool achievmentShowing;

    private int i = 1;
    [SerializeField] bool autoInit;

    public void DoInit()
    {
        // With trophies disabled nothing subscribes, so posted achievement notifications change
        // nothing here and the list stays empty.
        if (!GlobalSingletonBehaviour<ProjectSettings>.I.isTrophiesEnabled)
        {
            return;
        }

        NotificationCenter.DefaultCenter().AddObserver(this, "AchievmentHandler");

        achievments = GlobalSingletonBehaviour<UserData>.I.GetAchievments(_AchievmentNames);
    }

    public override void DoAwake()
    {
        base.DoAwake();
        if (!autoInit)
        {
            return;
        }
        DoInit();   
    }

    /// <summary>
    /// The coroutine ends once the queue is empty and no popup is showing. ShowUnlockAchivement
    /// only queues, so targets queued after it ends wait for another start.
    /// </summary>
    public IEnumerator StartShowAchievements()
    {

        // Each pass is one frame: it either shows the next target or, once the current popup is
        // done, drops it so the following frame can show another.
        while (queueTargets.Count > 0 || observerUIAchievment!=null)
        {

            if (observerUIAchievment == null)
            {
                // The popup text is the localized name for the achievement, formatted with the
                // target's Value as argument {0}.
                observerUIAchievment = LocalSingletonBehaviour<ObjectPool>.I.GetItem(5, parent.transform).GetComponent<UIAchievment>();
                observerUIAchievment.Init(pointStart.localPosition, pointEnd.localPosition,
                    string.Format(LocalizationManager.GetLocalizedString(GetIdAchievementName(queueTargets[0].ShortNameAchivement)),
                    queueTargets[0].Value),
                    queueTargets[0].Index,
                    queueTargets[0].ShortNameAchivement);
                observerUIAchievment.transform.SetAsFirstSibling();

                queueTargets.RemoveAt(0);
            }
            else if (observerUIAchievment.IsDone)
            {
                observerUIAchievment = null;
            }

            yield return null;
        }

        yield return null;
    }

    private static string GetIdAchievementName(string name)
    {
        switch (name)
        {
            case "cookshortcake":
                return "achievments_txt_achievement01_name";
            case "cooksoda":
                return "achievments_txt_achievement02_name";
            case "servecustomers":
                return "achievments_txt_achievement03_name";
            case "sellcakes":
                return "achievments_txt_achievement04_name";
            case "usefirework":
                return "achievments_txt_achievement05_name";
            case "taketips":
                return "achievments_txt_achievement06_name";
            case "passworld1":
                return "achievments_txt_achievement07_name";
            case "passworld2":
                return "achievments_txt_achievement08_name";
            case "passworld3":
                return "achievments_txt_achievement09_name";
            case "passtasks":
                return "achievments_txt_achievement10_name";
            case "passlevels":
                return "achievments_txt_achievement11_name";
            case "buyallartifacts":
                return "achievments_txt_achievement12_name";
        }
        return string.Empty;
    }

    public static string GetIdAchievementTemplate(string name)
    {
        switch (name)
        {
            case "cookshortcake":
                return "achievments_txt_achievement01";
            case "cooksoda":
                return "achievments_txt_achievement02";
            case "servecustomers":
                return "achievments_txt_achievement03";
            case "sellcakes":
                return "achievments_txt_achievement04";
            case "usefirework":
                return "achievments_txt_achievement05";
            case "taketips":
                return "achievments_txt_achievement06";
            case "passworld1":
                return "achievments_txt_achievement07";
            case "passworld2":
                return "achievments_txt_achievement08";
            case "passworld3":
                return "achievments_txt_achievement09";
            case "passtasks":
                return "achievments_txt_achievement10";
            case "passlevels":
                return "achievments_txt_achievement11";
            case "buyallartifacts":
                return "achievments_txt_achievement12";
        }
        return string.Empty;
    }

    private void AchievmentHandler(Notification notification)
    {
        Debug.Log("AchievmentHandler");
        // notification.data must be a non-null AchievmentInfo. Another type throws
        // InvalidCastException, and null fails on ShortName.
        var achievmentInfo = (AchievmentInfo)notification.data;
        var name = achievmentInfo.ShortName;
        // Every achievement with a matching short name is updated, not just the first.
        // DeltaProgress is the value added and Count is how many times it is added.
        foreach (Achievment achievment in achievments)
        {
            if (achievment.ShortName == name)
            {
                achievment.UpdateProgress(achievmentInfo.DeltaProgress, achievmentInfo.Count);
            }
        }
    }


    public void ShowUnlockAchivement(AchievmentTarget ach)
    {
        queueTargets.Add(ach);
    }

    public void CreateAchievment(string shortName, List<AchievmentTarget> target, List<int> progress,bool single)
    {
        achievments.Add(new Achievment(shortName, target,progress,single));
    }

    void Update()
    {

    }

    public override void DoDestroy()
    {
        var length = achievments.Count;
        for (int i = 0; i < length; i++)
            GlobalSingletonBehaviour<UserData>.I.SaveAchievment(achievments[i]);
    }
}


/// <summary>
/// With Single set, each distinct value in Progress counts once and progress is how many values
/// there are. Otherwise the values are summed. Targets are thresholds compared with that result.
/// </summary>
public class Achievment
{

    private List<int> progress = new List<int>();

    public Achievment(string shortName, List<AchievmentTarget> targets, List<int> progress,bool single)
    {
        this.ShortName = shortName;
        this.Targets = targets;
        // Single is set before Progress so the Progress setter knows whether to collapse the list.
        this.Single = single;
        this.Progress = progress;
    }

    public string ShortName { get; set; }

    public List<int> Progress
    {
        get
        {
            return progress;
        }
        set
        {
            // This stores the caller's list itself, so the collapse below clears and refills that
            // same list object.
            progress = value;
            OptimizationProgress();
        }
    }

    public List<AchievmentTarget> Targets { get; set; }
    public bool Single { get; set; }

    /// <summary>
    /// Turns a non-single list into one element holding its sum, so [2, 3, 5] becomes [10] and
    /// GetSumProgress still gives 10.
    /// </summary>
    private void OptimizationProgress()
    {
        if (Single)
            return;
        if (this.Progress.Count <= 1)
            return;
        var count = this.Progress.Count;

        var sum = 0;
        for (int i = 0; i < count; i++)
            sum += this.Progress[i];
        this.Progress.Clear();
        this.Progress.Add(sum);
    }

    /// <summary>
    /// Of the not-yet-Done targets the sum reaches, only the last one in list order is marked and
    /// queued per call. With targets 10 and 50 and a sum of 60, 50 unlocks now and 10 waits for a
    /// later call.
    /// </summary>
    public void CheckUnlock()
    {
        AchievmentTarget doneAch = null;
        foreach (var targ in Targets)
            if (!targ.Done && GetSumProgress() >= targ.Value)
                doneAch = targ;


        if (doneAch != null)
        {
            doneAch.Done = true;
            LocalSingletonBehaviour<AchievementManager>.I.ShowUnlockAchivement(doneAch);
        }
    }

    public int GetSumProgress()
    {
        var count = this.Progress.Count;
        var sum = 0;
        if (!Single)
        {
            for (int i = 0; i < count; i++)
                sum += this.Progress[i];
        }
        else
            sum = count;
        return sum;
    }


    public void UpdateProgress(int value,int count=1)
    {
        // A Single achievement ignores a value it already holds, so passing the same level again
        // does not raise its count.
        if (Single)
            if (Progress.Contains(value))
                return;

        // Appends value count times, so UpdateProgress(5, 3) adds 15 to a non-single sum.
        for (int i = 0; i < count; i++)
            this.Progress.Add(value);
        CheckUnlock();

    }

    /// <summary>
    /// Returns the 1-based position of the last target the sum reaches, or 0. Targets 10, 50 and
    /// 100 with a sum of 60 give 2, and GetTargetValue gives 50.
    /// </summary>
    public int GetProggressValue()
    {
        var done = 0;
        for (int i = 0; i < this.Targets.Count; i++)
        {
            if (GetSumProgress() >= this.Targets[i].Value)
                done = i + 1;
        }

        return done;
    }

    public int GetTargetValue()
    {
        var done = 0;
        for (int i = 0; i < this.Targets.Count; i++)
        {
            if (GetSumProgress() >= this.Targets[i].Value)
                done = this.Targets[i].Value;
        }

        return done;
    }
}


public class AchievmentInfo
{
    public AchievmentInfo(string shortName, int deltaProgress, bool single, int count = 1)
    {
        this.ShortName = shortName;
        this.DeltaProgress = deltaProgress;
        this.Count = count;
        this.Single = single;
    }

    public string ShortName { get; set; }
    public int DeltaProgress { get; set; }
    public int Count { get; set; }
    public bool Single { get; set; }
}

/// <summary>
/// Value is the sum to reach, Index is passed to the popup, and Done is set once the target has
/// been queued.
/// </summary>
public class AchievmentTarget
{
    public AchievmentTarget(string shortNameAchievment, int value, bool done, int index)
    {
        this.ShortNameAchivement = shortNameAchievment;
        this.Value = value;
        this.Done = done;
        this.Index = index;
    }

    public string ShortNameAchivement { get; set; }
    public int Value { get; set; }
    public int Index { get; set; }
    public bool Done { get; set; }

    public override string ToString()
    {
        return string.Format("{0}: {1}, {2}", ShortNameAchivement, Value, Done);
    }
}
