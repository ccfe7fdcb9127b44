/*
 * Holds a level's number, time, score thresholds, client points, tasks and upgrades exactly as
 * passed in. DictionaryUpgrades collapses the upgrade list to one value per key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class Level
{
    public Level( int number, int time, int goal, int expert, int maxBonus, List<ClientPoint> clientPoints, List<BaseTask> tasks, List<Upgrade> upgrades )
    {
        Number = number;

        Time = time;
        Goal = goal;
        Expert = expert;
        MaxBonus = maxBonus;

        ClientPoints = clientPoints;
        Tasks = tasks;

        Upgrades = upgrades;
    }
    public int Number { get; set; }
    public int Time { get; set; }
    public int Goal { get; set; }
    public int Expert { get; set; }
    public int MaxBonus { get; set; }
    public List<ClientPoint> ClientPoints { get; set; }
    public List<BaseTask> Tasks { get; set; }
    public List<Upgrade> Upgrades { get; set; }
    [JsonIgnore]
    public Dictionary<string, int> DictionaryUpgrades
    {
        // Builds a new dictionary on every read and keeps the highest value for each key. For
        // example, (speed, 1), (speed, 3) and (speed, 2) give speed 3. Upgrades must not be null.
        get
        {
            Dictionary<string, int> valuePairs = new Dictionary<string, int>();

            foreach (Upgrade upg in Upgrades)
            {
                if(!valuePairs.ContainsKey(upg.Key))
                {
                    valuePairs.Add(upg.Key, upg.Value);
                }
                else
                {
                    if(valuePairs[upg.Key] < upg.Value)
                        valuePairs[upg.Key] = upg.Value;
                }
            }
            return valuePairs;
        }
    }
    
}
