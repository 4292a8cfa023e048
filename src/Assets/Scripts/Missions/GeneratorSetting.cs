/*
 * Describes what a generated bomb gets: a timer length, a strike limit, whether only the front
 * face is used, a needy start delay, and the component pools whose sizes give the number of
 * components.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Missions
{
    /// <summary>What BombGenerator builds for a mission: time, strikes, faces used and component pools.</summary>
    [Serializable]
    public class GeneratorSetting
    {
        public float TimeLimit = 300;
        public int NumStrikes = 3;
        public bool FrontFaceOnly;
        public float TimeBeforeNeedyActivation;
        public List<ComponentPool> ComponentPools = new List<ComponentPool>();

        public int GetComponentCount()
        {
            // Adds up each pool's Count, so pools of 3 and 1 give 4; with no pools the sum is 0.
            return ComponentPools.Sum(pool => pool.Count);
        }

        public override string ToString()
        {
            // Joins each pool's own text with "; ", so a setting with no pools ends in an empty
            // list after "pools: ".
            return string.Format("Time {0}, strikes {1}, front face only {2}, pools: {3}", TimeLimit, NumStrikes, FrontFaceOnly, string.Join("; ", ComponentPools.Select(pool => pool.ToString()).ToArray()));
        }
    }
}
