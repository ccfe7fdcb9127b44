/*
 * Moves a single dog over the NavMesh to pick up coin targets queued with AddTarget, one at a
 * time. Its speed comes from the player's "speeddog" artifact level, and once level setup is done
 * the dog switches itself off when its upgrade value is 0. Each frame, Update either assigns the
 * next unvisited target or, when close enough, calls StartTake on the coin and moves on. With
 * nothing to chase, the agent heads to pointHome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

public class DogController : LocalSingletonBehaviour<DogController>
{
    [SerializeField]
    private string nameObject = "Default";
    private int upgradeValue;
    [SerializeField]
    private DogSpriteController dogSpriteController;
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Transform ttarget;
    [SerializeField]
    private float baseSpeed;
    private float speedFactor;
    [SerializeField]
    private NavMeshAgent agent;
    [SerializeField]
    private Transform pointHome;
    /// <summary>
    /// Queue of requested targets. IsActive marks entries the dog has already been sent to, and
    /// Update removes those while idle.
    /// </summary>
    private List<TargetDog> targets = new List<TargetDog>();
    /// <summary>
    /// Setting a target sends the agent there at height 0 and resumes it; null sends it back to
    /// pointHome.
    /// </summary>
    public Transform Target
    {
        get
        {
            return target;
        }

        set
        {
            target = value;
            if (target != null)
            {
                agent.SetDestination(new Vector3(target.position.x, 0, target.position.z));
                agent.Resume();
            }
            else {
                agent.SetDestination(pointHome.transform.position);
            }
        }
    }
    /// <summary>
    /// Agent speed is baseSpeed times this factor; for example, baseSpeed 10 with factor 1.5 gives
    /// 15.
    /// </summary>
    private float SpeedFactor
    {
        get
        {
            return speedFactor;
        }

        set
        {
            speedFactor = value;
            agent.speed = baseSpeed * value;
        }
    }
    /*----Base methods----*/
    public override void DoAwake()
    {
        ApplySpeed();
        StartCoroutine(Init());
    }
    private IEnumerator Init()
    {
        // Waits for LevelStarterManager to report AllDone before reading the upgrade.
        while (!LocalSingletonBehaviour<LevelStarterManager>.I.AllDone)
        {
            yield return null;
        }
        upgradeValue = LocalSingletonBehaviour<UpgradesManager>.I.GetUpgrade(nameObject);
        if (upgradeValue == 0)
        {
            dogSpriteController.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }
        
    }
    /*----Sub methods----*/
    private void ApplySpeed()
    {
        // The artifact level picks the config entry, so level 2 reads the "speed" property of
        // "speeddog_2".
        int level = GlobalSingletonBehaviour<UserData>.I.GetArtifact("speeddog");
        SpeedFactor = Convert.ToSingle(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(string.Format("speeddog_{0}", level), "speed"));
    }
    private void OnArtifactBought(Notification notification)
    {
        ApplySpeed();
    }

    private void Update()
    {
        // Mirrors Target into a serialized field, which shows it in the inspector.
        ttarget = this.Target;
        //Targets
        if (Target == null)
        {
            foreach(TargetDog dog in targets)
            {
                if(dog.Target != null && !dog.IsActive)
                {
                    Target = dog.Target;
                    dog.IsActive = true;
                    break;
                }
            }
            // Iterates a copy so active entries can be removed from targets without changing the
            // list being walked.
            targets.ToList().Where(dog => dog.IsActive).ToList().ForEach(dog => targets.Remove(dog));
        }
        else
        {

        
            // A target switched off elsewhere is dropped, and the dog waits for the next frame to
            // choose again.
            if (Target.gameObject.activeSelf == false)
            {
                Target = null;
                return;
            }
            Vector2 dog = new Vector2(transform.position.x, transform.position.z);
            Vector2 target = new Vector2(Target.transform.position.x, Target.transform.position.z);
            // Distance is measured in the horizontal x-z plane. Within 15 units, StartTake is
            // called on the target's CoinItem.
            if (Vector3.Distance(dog, target) < 15f)
            {
                Target.GetComponent<CoinItem>().StartTake();
                Target = null;
            
                if (targets.Count > 0)
                {
                    // Picks the first entry not yet visited; setting its IsActive flag keeps it
                    // from being chosen twice.
                    TargetDog first = targets.FirstOrDefault(e => e.IsActive == false);
                    if (first != null)
                    {
                        Target = first.Target.transform;
                        first.IsActive = true;
                    }
                }
            }
        }
    }

    public void AddTarget(Transform t)
    {
        targets.Add(new TargetDog(t));
    }

}
public class TargetDog
{
    public Transform Target;
    public bool IsActive;
    public TargetDog(Transform Target)
    {
        this.Target = Target;
    }
}
