/*
 * Each frame until the bomb has ended, takes the frame's scaled time off TimeRemaining without
 * going below zero, shows what is left as minutes:seconds and ends the bomb as exploded for time
 * once it reaches zero.
 */
using Assets.Scripts.Records;
using TMPro;
using UnityEngine;

/// <summary>Counts the bomb's time down and shows it; at zero the bomb explodes.</summary>
public class TimerComponent : BombComponent
{
    public StrikeIndicator StrikeIndicator;
    public TextMeshPro Display;

    public float TimeRemaining;

    protected void Update()
    {
        if (Bomb == null || Bomb.HasEnded)
        {
            return;
        }
        TimeRemaining = Mathf.Max(0, TimeRemaining - Time.deltaTime);
        if (Display != null)
        {
            // Whole seconds are split before formatting: 125.7 seconds becomes 125, which shows as
            // 02:05.
            Display.text = string.Format("{0:00}:{1:00}", (int)TimeRemaining / 60, (int)TimeRemaining % 60);
        }
        if (TimeRemaining <= 0)
        {
            Bomb.End(GameResultEnum.ExplodedDueToTime);
        }
    }
}
