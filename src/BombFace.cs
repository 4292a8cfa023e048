using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>One face of the bomb case: its anchors and the free spawn points for components.</summary>
public class BombFace : MonoBehaviour
{
    [Serializable]
    public class ComponentSpawnPoint
    {
        public Transform Transform;
        public BombComponentBacking Backing;
        /// <summary>The slot in the face's Selectable.Children that a component placed here takes.</summary>
        public int SelectableIndex;
    }

    public List<Transform> Anchors = new List<Transform>();
    public List<ComponentSpawnPoint> ComponentSpawnPoints = new List<ComponentSpawnPoint>();
}
