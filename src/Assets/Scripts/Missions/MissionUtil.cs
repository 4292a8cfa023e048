/*
 * Maps module kinds to the names shown to players and expands the two special pool types into the
 * concrete kinds they stand for. Empty and Timer appear in neither, so they never get a display
 * name or join a special pool.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Missions
{
    /// <summary>Display names of the module kinds and the kinds behind the special pools.</summary>
    public static class MissionUtil
    {
        /// <summary>
        /// Only the seven module kinds have entries, so a lookup for Empty or Timer finds no name.
        /// </summary>
        public static readonly Dictionary<ComponentTypeEnum, string> ModuleNameMapping = new Dictionary<ComponentTypeEnum, string>
        {
            { ComponentTypeEnum.Wires, "Wires" },
            { ComponentTypeEnum.Button, "The Button" },
            { ComponentTypeEnum.Keypad, "Keypad" },
            { ComponentTypeEnum.Switches, "Switches" },
            { ComponentTypeEnum.Dial, "Dial" },
            { ComponentTypeEnum.NeedyGauge, "Pressure Gauge" },
            { ComponentTypeEnum.NeedyLever, "Lever" }
        };

        /// <summary>
        /// Each call builds a new list, so callers can change the result without affecting later
        /// calls.
        /// </summary>
        public static List<ComponentTypeEnum> GetSpecialComponentList(SpecialComponentTypeEnum type)
        {
            switch (type)
            {
                case SpecialComponentTypeEnum.ALL_SOLVABLE:
                    // These are the five kinds that are neither Empty, Timer nor needy.
                    return new List<ComponentTypeEnum> { ComponentTypeEnum.Wires, ComponentTypeEnum.Button, ComponentTypeEnum.Keypad, ComponentTypeEnum.Switches, ComponentTypeEnum.Dial };
                case SpecialComponentTypeEnum.ALL_NEEDY:
                    return new List<ComponentTypeEnum> { ComponentTypeEnum.NeedyGauge, ComponentTypeEnum.NeedyLever };
                default:
                    // None, and any value not listed above, expands to no kinds at all.
                    return new List<ComponentTypeEnum>();
            }
        }
    }
}
