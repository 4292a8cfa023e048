/// <summary>A module that needs tending now and then but is never solved.</summary>
public class NeedyComponent : BombComponent
{
    public float SecondsBeforeForcedActivation;

    public override bool IsSolvable
    {
        get { return false; }
    }
}
