using Assets.Scripts.Records;
using Assets.Scripts.Missions;
using Assets.Scripts.Utility;
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using log4net;
using UnityEngine;

/**
 *  Page that is displayed after failing a free play round.  Opens to the left of the Actual Bomb.
 *  Shows:
 *  - "Free play" Banner
 *  - Exploded Stamp
 *  - Time Remaining on the mission.
 *  - Cause of Explosion
 *
 *  Items that type onto the result page will have a TypewrittenText component attached with the text displayed.
 */
public class ResultFreeplayExplodedPage : ResultFreeplayPage
{
    public TypewrittenText RemainingTimeTitle;
    public float AfterRemainingTimeTitlePause;
    public TypewrittenText RemainingTime;
    public float AfterRemainingTimePause;
    public TypewrittenText CauseOfExplosionTitle;
    public float AfterCauseOfExplosionTitlePause;
    public TypewrittenText CauseOfExplosion;

    /// <summary>
    /// This follows the same order and cause lookup as the exploded mission page; the two can be
    /// changed together.
    /// </summary>
    protected override System.Collections.IEnumerator DisplayCoroutine()
    {
        // Check how much time was remaining and who/what caused the explosion
        GameRecord gameRecord = RecordManager.Instance.GetCurrentRecord();
        TimeSpan remainingTime = TimeSpan.FromSeconds(gameRecord.TimeRemaining);
        RemainingTime.FullText = Util.GetResultsFormattedTimeRemaining(remainingTime);

        string causeText = string.Empty;
        switch (gameRecord.Result)
        {
            case GameResultEnum.Defused:
                break;
            case GameResultEnum.ExplodedDueToTime:
                causeText = "Time Ran Out";
                break;
            case GameResultEnum.ExplodedDueToStrikes:
                // The last strike is the one that caused the explosion. An empty strike array
                // throws here.
                ComponentTypeEnum type = gameRecord.Strikes[gameRecord.Strikes.Length - 1].ComponentType;
                string message = null;
                if (MissionUtil.ModuleNameMapping.ContainsKey(type))
                {
                    message = MissionUtil.ModuleNameMapping[type];
                }
                else
                {
                    logger.ErrorFormat("Trying to write cause of explosion for {0} but there is no value for this key in the ModuleNameMapping.", type);
                }
                // The enum name is used when the mapping has no entry.
                causeText = (message == null) ? type.ToString() : message;
                break;
        }
        CauseOfExplosion.FullText = causeText;

        // Initial delay before exploded stamp comes out.
        yield return new WaitForSeconds(InitialDelay);

        // Show the "exploded" banner
        Stamp.SetActive(true);
        MasterAudio.PlaySound3DAtTransformAndForget("Stamp", Stamp.transform);
        KTInputManager.Instance.AddInteractionPunch(Stamp.transform.position, 1f, 0.75f, 0.30f);

        // Pause for a few seconds
        yield return new WaitForSeconds(AfterStampPause);

        // Show the "remaining time" header and pause for a few seconds
        float duration = RemainingTimeTitle.TypeText();
        yield return new WaitForSeconds(duration + AfterRemainingTimeTitlePause);

        // Show the remaining time, pause for a few seconds
        duration = RemainingTime.TypeText();
        yield return new WaitForSeconds(duration + AfterRemainingTimePause);

        // Show the "cause of explosion" header and pause for a few seconds
        duration = CauseOfExplosionTitle.TypeText();
        yield return new WaitForSeconds(duration + AfterCauseOfExplosionTitlePause);

        // Show the cause of the explosion
        duration = CauseOfExplosion.TypeText();
        yield return new WaitForSeconds(duration);

        // Marks the display as finished so the next press dismisses the page.
        displayRoutine = null;
    }

    protected override void ImmediatelyShow()
    {
        Stamp.SetActive(true);
        RemainingTimeTitle.ImmediatelyShowText();
        RemainingTime.ImmediatelyShowText();
        CauseOfExplosionTitle.ImmediatelyShowText();
        CauseOfExplosion.ImmediatelyShowText();
    }

    protected static ILog logger = LogManager.GetLogger(typeof(ResultFreeplayExplodedPage));
}
