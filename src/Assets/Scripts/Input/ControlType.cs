namespace Assets.Scripts.Input
{
    /// <summary>How the player points at things.</summary>
    public enum ControlType
    {
        Gaze,
        Gamepad,
        Mouse
    }
}
