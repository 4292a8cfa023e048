using System;
using BombGame;

namespace Assets.Scripts.Input
{
    /// <summary>Input helpers.</summary>
    public static class InputUtil
    {
        public const float DEAD_ZONE = 0.5f;

        /// <summary>The stronger axis past the dead zone gives the direction; vertical wins a tie.</summary>
        public static Direction GetDirection(float vertical, float horizontal)
        {
            if (Math.Abs(vertical) < DEAD_ZONE && Math.Abs(horizontal) < DEAD_ZONE)
            {
                return Direction.None;
            }
            if (Math.Abs(vertical) >= Math.Abs(horizontal))
            {
                return vertical > 0 ? Direction.Up : Direction.Down;
            }
            return horizontal > 0 ? Direction.Right : Direction.Left;
        }
    }
}
