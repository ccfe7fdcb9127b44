// Working replacement for the Jin library: ProfilesManager, which keeps the players' profiles and the shared settings and saves them as JSON files.
using System;
using System.Collections.Generic;
using System.IO;
using Cyvatix.Core;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Jin.Profiles
{
    // Files under Application.persistentDataPath:
    //   Settings.json - { "CurrentProfile": name or null, "Profiles": [names in order], "Values": { shared settings } }
    //   Profiles/<name, URL-escaped>.json - { a profile's values }
    public class ProfilesManager : SingletonGlobal<ProfilesManager>
    {
        private List<Profile> profiles = new List<Profile>();

        public bool IsInitialized { get; private set; }
        public string CurrentProfileName { get; private set; }
        public Profile Settings { get; private set; }

        public List<string> AvailableProfileNames
        {
            get { return profiles.ConvertAll(p => p.Name); }
        }

        private static string SettingsPath
        {
            get { return Path.Combine(Application.persistentDataPath, "Settings.json"); }
        }

        private static string ProfilePath(string name)
        {
            return Path.Combine(Application.persistentDataPath, "Profiles", Uri.EscapeDataString(name) + ".json");
        }

        protected override void Awake()
        {
            base.Awake();
            LoadAll();
            IsInitialized = true;
        }

        public Profile GetCurrentProfile(bool create)
        {
            return GetProfile(CurrentProfileName);
        }

        // Null when missing.
        public Profile GetProfile(string name)
        {
            return profiles.Find(p => p.Name == name);
        }

        public List<Profile> GetProfiles()
        {
            return new List<Profile>(profiles);
        }

        public bool CreateProfile(string name)
        {
            if (GetProfile(name) != null)
                return false;
            profiles.Add(new Profile(name));
            return true;
        }

        // Removes the profile and its file.
        public bool DeleteProfile(string name)
        {
            Profile profile = GetProfile(name);
            if (profile == null)
                return false;
            profiles.Remove(profile);
            File.Delete(ProfilePath(name));
            // Removing the current profile makes the first one left current.
            if (CurrentProfileName == name)
                CurrentProfileName = profiles.Count > 0 ? profiles[0].Name : null;
            return true;
        }

        public void SetCurrentProfile(string name, bool create)
        {
            CurrentProfileName = name;
        }

        public void LoadAll()
        {
            profiles = new List<Profile>();
            Settings = new Profile("Settings");
            CurrentProfileName = null;
            if (!File.Exists(SettingsPath))
                return;
            JObject root = JObject.Parse(File.ReadAllText(SettingsPath));
            Settings.Values = (JObject)root["Values"];
            foreach (JToken name in (JArray)root["Profiles"])
            {
                Profile profile = new Profile((string)name);
                if (File.Exists(ProfilePath(profile.Name)))
                    profile.Values = JObject.Parse(File.ReadAllText(ProfilePath(profile.Name)));
                profiles.Add(profile);
            }
            CurrentProfileName = (string)root["CurrentProfile"];
        }

        public void SaveAll()
        {
            Save(profiles);
        }

        // The settings file and the current profile's file are written together, so a value
        // stored in either one is kept whichever of the two saves follows.
        public void SaveCurrentProfile()
        {
            Profile current = GetCurrentProfile(false);
            Save(current == null ? new List<Profile>() : new List<Profile> { current });
        }

        public void SaveSettings()
        {
            SaveCurrentProfile();
        }

        private void Save(List<Profile> which)
        {
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Profiles"));
            JObject root = new JObject();
            root["CurrentProfile"] = CurrentProfileName;
            root["Profiles"] = new JArray(AvailableProfileNames);
            root["Values"] = Settings.Values;
            File.WriteAllText(SettingsPath, root.ToString());
            foreach (Profile profile in which)
                File.WriteAllText(ProfilePath(profile.Name), profile.Values.ToString());
        }
    }
}
