    /*
     * Holds one customer's type, timing and orders. On construction it pulls the customer's
     * waiting, ordering and paying times and starting mood from ConfigManager, using the player's
     * artifact levels from UserData. Only Type, Time, Delay and Orders are serialized; the other
     * values are set by the constructor.
     */
    using UnityEngine;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    [System.Serializable]
    public class Client{
        private int mood;
        public int Type { get; set;}
        public int Time { get; private set; }
        public int Delay { get; private set; }
        
        [JsonIgnore]
        public int Mood{
            get { return mood; }
            // The setter clamps to 0..9, so setting 12 stores 9 and setting -1 stores 0.
            set { mood = Mathf.Clamp(value, 0, 9); }
        }

        [JsonIgnore]
        public float TimeWait { get; private set; }
        [JsonIgnore]
        public float TimeOrder { get; private set; }
        [JsonIgnore]
        public float TimePay { get; private set; }
        [JsonIgnore]
        public int MoodFromWaiter { get; private set; }
        [JsonIgnore]
        public bool ExtraTips { get; private set; }

        public List<ClientOrder> Orders { get; private set; }
        [JsonIgnore]
        public bool IsActual { get; set; }

        public Client(int type, int time, int delay, List<ClientOrder> orders){
            IsActual = true;

            Type = type;
            Time = time;
            Delay = delay;
            Orders = orders;

            // Config keys are built from data: artifact level 2 reads "startmood_2", and client
            // Type 3 reads "Client03". The wait time is the client's timeWait multiplied by the
            // artifact's time factor.
            Mood = System.Convert.ToInt32(ConfigManager.I.GetArtifactPropertieValue(string.Format("startmood_{0}", UserData.I.GetArtifact("startmood")), "mood"));
            TimeWait = System.Convert.ToSingle(ConfigManager.I.GetClientPropertieValue(string.Format("Client{0:00}", Type), "timeWait")) * System.Convert.ToSingle(ConfigManager.I.GetArtifactPropertieValue(string.Format("timewait_{0}", UserData.I.GetArtifact("timewait")), "time"));
            TimeOrder = System.Convert.ToSingle(ConfigManager.I.GetClientPropertieValue(string.Format("Client{0:00}", Type), "timeOrder"));            
            TimePay = System.Convert.ToSingle(ConfigManager.I.GetClientPropertieValue(string.Format("Client{0:00}", Type), "timePay"));
            MoodFromWaiter = System.Convert.ToInt32(ConfigManager.I.GetClientPropertieValue(string.Format("Client{0:00}", Type), "moodFromWaiter"));
        }

        /// <summary>
        /// Splits the wait into ten equal steps, so a TimeWait of 30 gives 3.
        /// </summary>
        public float GetTimeDropOneMoodPoint()
        {
            return TimeWait / 10f;
        }
    }
