using Assets.Scripts.Missions;
using UnityEngine;

/// <summary>A module on the bomb. It raises OnStrike and OnPass; the bomb listens to both.</summary>
public class BombComponent : MonoBehaviour
{
    public delegate bool ComponentEvent(BombComponent source);

    public ComponentTypeEnum ComponentType;
    public bool RequiresTimerVisibility;
    public bool RequiresDeepBackingGeometry;

    public ComponentEvent OnStrike;
    public ComponentEvent OnPass;

    public Bomb Bomb;

    public bool IsSolved { get; set; }

    /// <summary>Whether the bomb waits for this component to pass before it is defused.</summary>
    public virtual bool IsSolvable
    {
        get { return ComponentType != ComponentTypeEnum.Empty && ComponentType != ComponentTypeEnum.Timer; }
    }

    public virtual void PrepareForBatch()
    {
    }

    public virtual void BatchComplete()
    {
    }

    public virtual void Focused()
    {
    }

    public virtual void Defocused()
    {
    }
}
