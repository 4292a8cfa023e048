using System;
using Assets.Scripts.Missions;
using Assets.Scripts.Settings;

namespace Assets.Scripts.Records
{
    /// <summary>One played round: mission, time left, result, strikes and, for freeplay, its settings.</summary>
    [Serializable]
    public class GameRecord
    {
        public string MissionID;
        public float TimeRemaining;
        public GameResultEnum Result;
        public StrikeSource[] Strikes = new StrikeSource[0];
        public FreeplaySettings FreeplaySettings;
    }

    /// <summary>One strike of a round and the kind of component that gave it.</summary>
    [Serializable]
    public class StrikeSource
    {
        public ComponentTypeEnum ComponentType;
    }
}
