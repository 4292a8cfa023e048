namespace Assets.Scripts.Settings
{
    /// <summary>The player's choices for a free play bomb.</summary>
    public class FreeplaySettings
    {
        /// <summary>Seconds on the timer.</summary>
        public float Time = 300;
        public int ModuleCount = 3;
        public bool HasNeedy;
        public bool IsHardCore;
    }
}
