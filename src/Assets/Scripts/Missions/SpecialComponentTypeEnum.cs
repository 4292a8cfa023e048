namespace Assets.Scripts.Missions
{
    /// <summary>A component pool that stands for every solvable or every needy kind.</summary>
    public enum SpecialComponentTypeEnum
    {
        None,
        ALL_SOLVABLE,
        ALL_NEEDY
    }
}
