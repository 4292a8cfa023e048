/*
 * Tracks the state of a round for a generated bomb. Components report strikes and passes through
 * OnStrike and OnPass, and these either count toward the strike limit or mark the component
 * solved. End is the one place the round closes, so the result is sent to OnEnded once whichever
 * path gets there first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Records;
using log4net;
using UnityEngine;

/// <summary>
/// A generated bomb: NumStrikesToLose strikes or the timer reaching zero explode it, the pass of its
/// last solvable component defuses it. OnEnded tells the round's owner once.
/// </summary>
public class Bomb : MonoBehaviour
{
    protected static ILog logger = LogManager.GetLogger(typeof(Bomb));

    public List<BombFace> Faces = new List<BombFace>();
    public List<Transform> WidgetAreas = new List<Transform>();
    public Transform visualTransform;

    public int Seed;
    public int NumStrikesToLose = 3;
    public StrikeIndicator StrikeIndicator;
    public List<BombComponent> BombComponents = new List<BombComponent>();

    public WidgetManager WidgetManager { get; set; }

    /// <summary>
    /// Each strike is recorded with the kind of component that gave it, and the list's Count is the
    /// strike total.
    /// </summary>
    public List<StrikeSource> Strikes { get; } = new List<StrikeSource>();

    public bool HasEnded { get; protected set; }

    public Action<GameResultEnum> OnEnded;

    protected Vector3 spawnPoint;

    public void SetSpawnPoint(Vector3 position)
    {
        spawnPoint = position;
    }

    public TimerComponent GetTimer()
    {
        return BombComponents.OfType<TimerComponent>().FirstOrDefault();
    }

    public void SetTotalTime(float seconds)
    {
        // This expects a TimerComponent among BombComponents, because GetTimer returns null when
        // there is none.
        GetTimer().TimeRemaining = seconds;
    }

    public bool OnStrike(BombComponent source)
    {
        if (!HasEnded)
        {
            Strikes.Add(new StrikeSource { ComponentType = source.ComponentType });
            logger.InfoFormat("Strike {0} of {1} from {2}", Strikes.Count, NumStrikesToLose, source.ComponentType);
            // With NumStrikesToLose at 3, the third strike makes Count 3 and explodes the bomb. A
            // limit of 0 or less ends the round on the first strike.
            if (Strikes.Count >= NumStrikesToLose)
            {
                End(GameResultEnum.ExplodedDueToStrikes);
            }
        }
        // It returns false in every case, whether the strike counted or the round had already
        // ended.
        return false;
    }

    public bool OnPass(BombComponent source)
    {
        if (!HasEnded)
        {
            // The component is marked solved before the check, so its own pass counts toward the
            // defuse.
            source.IsSolved = true;
            // Components that are not solvable, such as the timer and empty slots, are skipped.
            // The bomb is defused once every other component is solved.
            if (BombComponents.All(c => !c.IsSolvable || c.IsSolved))
            {
                End(GameResultEnum.Defused);
            }
        }
        return false;
    }

    public void End(GameResultEnum result)
    {
        if (!HasEnded)
        {
            // HasEnded is set before OnEnded runs, so a strike, pass or End call made by a handler
            // cannot end the round a second time.
            HasEnded = true;
            logger.InfoFormat("Bomb ended: {0}", result);
            if (OnEnded != null)
            {
                OnEnded(result);
            }
        }
    }
}
