/*
 * Saved state of one level: its number, its score and a task progress map keyed by string. The
 * JSON constructor takes the map, the other constructor starts with an empty one, and ToString
 * leaves the map out.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class LevelDump
{
    [JsonConstructor]
    public LevelDump(int number, int scores, Dictionary<string, bool> progressTasks)
    {
        Number = number;
        Scores = scores;
        ProgressTasks = progressTasks;
    }

    public LevelDump(int number, int scores)
    {
        Number = number;
        Scores = scores;
        ProgressTasks = new Dictionary<string, bool>();
    }

    public int Number { get; set; }
    public int Scores { get; set; }
    public Dictionary<string, bool> ProgressTasks { get; set; }

    public override string ToString()
    {
        return $"Number: {Number}, Scores: {Scores}";
    }
}
