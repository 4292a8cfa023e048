/*
 * Reads the mission XML text asset from Resources into MissionDB once, then builds a Mission
 * object for each entry and indexes it by its ID for lookup. Initialize must run before
 * GetMission, since the lookup table stays null until then.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Assets.Scripts.Missions
{
    /// <summary>Loads the mission database from Resources and finds missions by ID.</summary>
    public class MissionManager
    {
        public const string MISSION_DB_PATH = "MissionDB";

        private static MissionManager instance;
        public static MissionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // The manager is made on first access and kept for the process; nothing is
                    // loaded until Initialize is called.
                    instance = new MissionManager();
                }
                return instance;
            }
        }

        public MissionDB MissionDB { get; protected set; }

        protected Dictionary<string, Mission> missions;

        public void Initialize()
        {
            TextAsset asset = Resources.Load(MISSION_DB_PATH) as TextAsset;
            MissionDB = (MissionDB)new XmlSerializer(typeof(MissionDB)).Deserialize(new StringReader(asset.text));
            missions = new Dictionary<string, Mission>();
            foreach (MissionData data in MissionDB.Missions)
            {
                Mission mission = ScriptableObject.CreateInstance<Mission>();
                mission.name = data.ID;
                mission.DisplayName = data.DisplayName;
                mission.Description = data.Description;
                mission.TutorialType = data.TutorialType;
                // A mission with no GeneratorSetting element gets the defaults: 300 seconds, 3
                // strikes and no pools.
                mission.GeneratorSetting = data.GeneratorSetting ?? new GeneratorSetting();
                // Dictionary.Add throws on a repeated ID, so two missions sharing an ID stop the
                // load at the second one.
                missions.Add(data.ID, mission);
            }
        }

        /// <summary>Null for an unknown ID.</summary>
        public Mission GetMission(string missionID)
        {
            Mission mission;
            // TryGetValue leaves mission null when the ID is absent, which is what the method
            // returns for an unknown ID.
            missions.TryGetValue(missionID, out mission);
            return mission;
        }
    }
}
