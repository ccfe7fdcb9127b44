/*
 * Seats queued clients on fixed client objects as level time moves on. StartManager must run
 * first. It stores the points, empties every object, sorts each queue by time and hooks Tick to
 * the level loop's time updates. While orders are open, each tick lets a point with an empty
 * object seat its queue head once that client's time is reached. The head is seated at once, or
 * after a countdown if it is two or more units late. The count event reports how many clients are
 * still waiting in all queues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0618

public class ClientManager : LocalSingletonBehaviour<ClientManager>
{
    /// <summary>
    /// Lateness, in level time units, at or above which a due client is seated after its own Delay
    /// instead of at once.
    /// </summary>
    private const float MAX_TIME_CLIENT_ERROR=2f;
    [SerializeField]
    private BaseClientObject[] Clients;
    public BaseClientObject[] PublicClients => Clients;

    /// <summary>
    /// Starts with an empty handler, so Invoke needs no null check; the argument is the number of
    /// clients still queued.
    /// </summary>
    public event Action<int> OnCountExistClientsChanged=(a)=>{};

    private List<ClientPoint> clientPoints;
    /// <summary>
    /// Point count taken at start; ExistClients and CountExistClients loop over this many points.
    /// </summary>
    private int countClients;

    public void StartManager(List<ClientPoint> clientPoints)
    {
        Debug.Log("ClientManager:Client manager Started");
        this.clientPoints = clientPoints;
        countClients = clientPoints.Count;
        for (int i = 0; i < Clients.Length; i++)
        {
            // Clear every object so no client from an earlier run counts as occupying it.
            Clients[i].Client = null;

        }

        var comparer = new ClientComparer();

        for (int i = 0; i < clientPoints.Count; i++)
        {
            // Ascending by Time, so index 0 is the earliest client, which Tick and
            // InitClientImmediately rely on.
            clientPoints[i].Clients.Sort(comparer);
        }

        LocalSingletonBehaviour<LevelLoopManager>.I.OnTimeChanged += Tick;

        if (!countClients.Equals(Clients.Length))
        {
            Debug.LogWarning("Count client points not equals count client points object");
        }

        OnCountExistClientsChanged.Invoke(CountExistClients());
    }

    private void Tick(int time)
    {
        if (!LocalSingletonBehaviour<LevelLoopManager>.I.OrderIsOpen)
        {
            return;
        }         
        for (int i = 0; i < clientPoints.Count; i++)
        {
            if (clientPoints[i].Clients.Count>0&& GetClientObjectByID(clientPoints[i].ID).Client==null)
            {
                if (clientPoints[i].Clients[0].IsActual && clientPoints[i].Clients[0].Time <= time)
                {
                    // Cleared before seating so a head still counting down in InitClientDelay is
                    // not started again on later ticks. Example: Time 5 first seen at tick 7 is 2
                    // late and waits its Delay; seen at tick 6 it is 1 late and is seated now.
                    clientPoints[i].Clients[0].IsActual = false;
                    if (Mathf.Abs(time - clientPoints[i].Clients[0].Time) >= MAX_TIME_CLIENT_ERROR)
                    {
                        StartCoroutine(InitClientDelay(clientPoints[i]));
                    }
                    else
                    {
                        InitClientImmediately(clientPoints[i]);
                    }
                  
                }
            }

        }

    }

    private void InitClientImmediately(ClientPoint clientPoint)
    {
        GetClientObjectByID(clientPoint.ID).Init(clientPoint.Clients[0]);
        // The seated client leaves the queue, which moves the next one to index 0.
        clientPoint.Clients.RemoveAt(0);
        OnCountExistClientsChanged.Invoke(CountExistClients());
    }

    IEnumerator InitClientDelay(ClientPoint clientPoint)
    {
        float downTime = clientPoint.Clients[0].Delay;

        // Counts down in game time one frame at a time; because the loop runs while the value is
        // zero or more, even a zero Delay waits at least one frame.
        while (downTime>=0)
        {
            downTime -= LocalSingletonBehaviour<GameTimer>.I.DeltaTime;

            yield return null;
        }
        
        InitClientImmediately(clientPoint);
       
        yield break;
    }

    private BaseClientObject GetClientObjectByID(int id)
    {
        for (int i = 0; i < Clients.Length; i++)
        {
            if (Clients[i].ID.Equals(id))
            {
                return Clients[i];
            }
        }

        // Null when no object carries this ID.
        return null;

    }
    public int GetFreeClientType()
    {
       // Range with int arguments excludes the upper bound, so types run 1 to 7; it rerolls until
       // no occupied object has that type.
       int clientType = UnityEngine.Random.Range(1, 8);

        while (ClientTypeExist(clientType))
        {
            clientType = UnityEngine.Random.Range(1, 8);
        }
        return clientType;
    }

    private bool ClientTypeExist(int type)
    {
        for (int i = 0; i < Clients.Length; i++)
        {
            if (Clients[i].Client != null)
            {
                if (Clients[i].Client.Type.Equals(type))
                {
                    return true;
                }                
            }
        }
        return false;

    }
    public bool ExistServicedClients()
    {
        for (int i = 0; i < Clients.Length; i++)
        {
            if (Clients[i].Client != null)
            {
                return true;
            }
        }

        return false;
    }
    public bool ExistClients()
    {
        for (int i = 0; i < countClients; i++)
        {
            if (clientPoints[i].Clients.Count>0)
            {
                return true;
            }            
        }

        return false;
    }

    public int CountExistClients()
    {
        int count = 0;
        for (int i = 0; i < countClients; i++)
        {
            count += clientPoints[i].Clients.Count;
        }

        return count;
    }

    public void UpdateMoodClients(int delta)
    {
        foreach (var item in Clients)
        {
            if (item.Client!=null)
            {
                item.UpdateMood(delta);
            }
        }
    }
    public void SetMoodClients(int value)
    {
        foreach (var item in Clients)
        {
            if (item.Client != null)
            {
                item.SetMood(value);
            }
        }
    }

    public void FireworkEffect()
    {
        bool isPlaySound = false;
        foreach (var item in Clients)
        {
            if (item.Client!=null)
            {
                isPlaySound = true;
                // Each occupied client gets mood 9; the coin comes from the tips value set for the
                // player's firework artifact, and values other than 20, 50 or 100 drop nothing.
                item.SetMood(9);
                int tips = Convert.ToInt32(GlobalSingletonBehaviour<ConfigManager>.I.GetArtifactPropertieValue(
                           $"firework_{GlobalSingletonBehaviour<UserData>.I.GetArtifact("firework")}", "tips"));
                if (tips == 20)
                {
                    LocalSingletonBehaviour<ItemManager>.I.DropCoin(item, CoinItem.Types.Copper);
                }
                else if (tips == 50)
                {
                    LocalSingletonBehaviour<ItemManager>.I.DropCoin(item, CoinItem.Types.Silver);
                }
                else if (tips == 100)
                {
                    LocalSingletonBehaviour<ItemManager>.I.DropCoin(item, CoinItem.Types.Gold);
                }
            }
        }

        // The sound plays once, and only if at least one object was occupied.
        if (isPlaySound)
        {
            Cyvatix.Core.SingletonGlobal<Cyvatix.Audio.AudioManager>.Instance.PlaySound(GlobalSingletonBehaviour<ResourcesManager>.I.GetSfx("firework_mood_up"),
                Cyvatix.Audio.AudioManager.TypesAudioSource.Sfx, false);
        }
    }

    /// <summary>
    /// Orders clients by ascending Time; equal times return 0, and List.Sort is unstable, so their
    /// order is not fixed.
    /// </summary>
    private class ClientComparer : IComparer<Client>
    {
        public int Compare(Client o1, Client o2)
        {
            if (o1.Time > o2.Time)
            {
                return 1;
            }
            else if (o1.Time < o2.Time)
            {
                return -1;
            }
            return 0;
        }
    }
}
