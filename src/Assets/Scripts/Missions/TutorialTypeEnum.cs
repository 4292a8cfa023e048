namespace Assets.Scripts.Missions
{
    /// <summary>Which tutorial a mission opens; None for a bomb mission.</summary>
    public enum TutorialTypeEnum
    {
        None,
        GameOverview,
        Controls
    }
}
