/*
 * Scaled, pausable time source: DeltaTime and FixedDeltaTime return Unity's frame steps multiplied
 * by TimeScale, or zero while paused.
 */
using UnityEngine;
using System;

public class GameTimer : LocalSingletonBehaviour<GameTimer>
{
    private bool isPause;
    private float timeScale = 1f;

    public bool IsPause
    {
        get
        {
            return isPause;
        }

        set
        {
            // PauseChanged fires before the field changes, so handlers reading IsPause still see
            // the old value.
            PauseChanged.Invoke(value);
            isPause = value;
        }
    }

    public float DeltaTime
    {
        get
        {
            return IsPause ? 0f : Time.deltaTime * timeScale;
        }
    }

    public float FixedDeltaTime
    {
        get
        {
            return IsPause ? 0f : Time.fixedDeltaTime * timeScale;
        }
    }

    public float TimeScale
    {
        get
        {
            return timeScale;
        }

        set
        {
            timeScale = value;
        }
    }

    public event Action<bool> PauseChanged = (a) => { };
}
