namespace BombGame
{
    /// <summary>A direction of navigation input.</summary>
    public enum Direction
    {
        None,
        Up,
        Down,
        Left,
        Right
    }
}
