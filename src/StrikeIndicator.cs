using UnityEngine;

/// <summary>The timer's strike lights; NumIndicators shows that many of the unlit ones.</summary>
public class StrikeIndicator : MonoBehaviour
{
    public GameObject[] InactiveStrikeIndicators;

    public int NumIndicators
    {
        get { return numIndicators; }
        set
        {
            numIndicators = value;
            for (int i = 0; i < InactiveStrikeIndicators.Length; i++)
            {
                InactiveStrikeIndicators[i].SetActive(i < value);
            }
        }
    }

    protected int numIndicators;
}
