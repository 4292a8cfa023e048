/*
 * Keeps one of two backing objects active, chosen through CurrentBacking. Its setter both stores
 * the value and switches the objects, and Awake starts the component at Normal.
 */
using UnityEngine;

public class BombComponentBacking : MonoBehaviour
{
    public GameObject BackingNormal;
    public GameObject BackingDeep;

    public enum BackingType
    {
        Normal,
        Deep
    }

    protected BackingType currentBacking;
    public BackingType CurrentBacking
    {
        get {  return currentBacking; }
        set 
        {
            currentBacking = value;
            // Each case touches both objects, so both references must be assigned. Any other value
            // is stored but leaves the objects unchanged.
            switch(value)
            {
                case BackingType.Normal:
                    BackingDeep.SetActive(false);
                    BackingNormal.SetActive(true);
                    break;

                case BackingType.Deep:
                    BackingDeep.SetActive(true);
                    BackingNormal.SetActive(false);
                    break;
            }
        }
    }

    void Awake()
    {
        CurrentBacking = BackingType.Normal;
    }
}
