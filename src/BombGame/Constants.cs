using UnityEngine;

namespace BombGame
{
    /// <summary>Game-wide constants.</summary>
    public static class Constants
    {
        /// <summary>Narrowest width/height ratio supported; 5:4 and wider pass.</summary>
        public const float MIN_ASPECT_RATIO = 1.25f;

        public static readonly Resolution STANDALONE_FALLBACK_RESOLUTION = new Resolution { width = 1280, height = 720 };
    }
}
