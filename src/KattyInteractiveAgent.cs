/*
 * Moves a NavMeshAgent toward a target and ties its speed to the bought level of the speedwaiter
 * artifact. On Awake the speed factor is read from config under speedwaiter_ plus the level,
 * property speed. It is read again whenever UserData reports that artifact bought, and the
 * subscription is removed on destroy.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

public class KattyInteractiveAgent : LocalSingletonBehaviour<KattyInteractiveAgent>
{
    [SerializeField] private NavMeshAgent navmeshagent;
    [SerializeField] private float baseSpeed;
    private float speedFactor;

    private float SpeedFactor
    {
        get { return speedFactor; }
        set {
            speedFactor = value;
            // Agent speed is baseSpeed scaled by the factor, so a baseSpeed of 3 and a factor of
            // 1.5 give 4.5.
            navmeshagent.speed = baseSpeed * value;
        }
    }


    public void SetTarget(GameObject t = null)
    {
        // A null target stops the agent; otherwise it heads to the target's current position.
        if (t == null)
        {
            navmeshagent.Stop();
        }
        else
        {
            navmeshagent.SetDestination(t.transform.position);
            navmeshagent.Resume();
        }
    }

    void Awake()
    {
        ApplySpeed();
        GlobalSingletonBehaviour<UserData>.I.OnArtifactBought += OnArtifactBought;
    }

    private void ApplySpeed()
    {
        int level = GlobalSingletonBehaviour<UserData>.I.GetArtifact("speedwaiter");
        SpeedFactor = Convert.ToSingle(
            GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(
                string.Format("speedwaiter_{0}", level), "speed"
                )
            );
    }

    private void OnArtifactBought(string key)
    {
        if (key.Equals("speedwaiter"))
            ApplySpeed();
    }

    void OnDestroy()
    {
        GlobalSingletonBehaviour<UserData>.I.OnArtifactBought -= OnArtifactBought;
    }
}
