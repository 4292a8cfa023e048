using System;

namespace Events
{
    /// <summary>Notifications about the room's environment; the argument tells if this is the initial state.</summary>
    public static class EnvironmentEvents
    {
        public static Action<bool> OnLightsOn;
        public static Action<bool> OnLightsOff;
    }
}
