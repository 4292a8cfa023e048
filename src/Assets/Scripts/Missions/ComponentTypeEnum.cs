namespace Assets.Scripts.Missions
{
    /// <summary>The kinds of bomb component; the module kinds are the blank modules this build has.</summary>
    public enum ComponentTypeEnum
    {
        Empty,
        Timer,
        Wires,
        Button,
        Keypad,
        Switches,
        Dial,
        NeedyGauge,
        NeedyLever
    }
}
