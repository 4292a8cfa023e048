namespace Assets.Scripts.Manual
{
    /// <summary>The manual version this game needs, and the code printed in that manual.</summary>
    public static class ManualMetaData
    {
        public const string BOMB_CLASSIFICATION = "1";
        public const string LOCK_CODE = "241";
    }
}
