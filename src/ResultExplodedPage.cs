using Assets.Scripts.Records;
using Assets.Scripts.Missions;
using Assets.Scripts.Utility;
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using log4net;
using UnityEngine;
/**
 *  Page that is displayed after failing a mission.  Opens to the left of the Actual Bomb.
 *  Shows:
 *  - Mission Name
 *  - Exploded Stamp
 *  - Time Remaining on the mission.
 *  - Cause of Explosion
 * 
 *  Items that type onto the result page will have a TypewrittenText component attached with the text displayed.
 */
public class ResultExplodedPage : ResultMissionPage
{
    public TypewrittenText RemainingTimeTitle;
    public float AfterRemainingTimeTitlePause;
    public TypewrittenText RemainingTime;
    public float AfterRemainingTimePause;
    public TypewrittenText CauseOfExplosionTitle;
    public float AfterCauseOfExplosionTitlePause;
    public TypewrittenText CauseOfExplosion;

    [ContextMenu("Show Results Page")]
    public override void DebugShowResultsPage()
    {
        base.DebugShowResultsPage();
    }

    /// <summary>
    /// Only the mission name is set here; the time and cause texts are filled when the coroutine
    /// runs.
    /// </summary>
    public override void ShowResultsPage(OnDismissEvent onDismiss)
    {
        base.ShowResultsPage(onDismiss);

        // Display the data about the mission
        GameRecord gameRecord = RecordManager.Instance.GetCurrentRecord();
        Mission mission = MissionManager.Instance.GetMission(gameRecord.MissionID);

        // Set the name
        MissionName.Text = mission.DisplayName;
    }

    protected override System.Collections.IEnumerator DisplayCoroutine()
    {
        // Check how much time was remaining and who/what caused the explosion
        GameRecord gameRecord = RecordManager.Instance.GetCurrentRecord();
        TimeSpan remainingTime = TimeSpan.FromSeconds(gameRecord.TimeRemaining);
        RemainingTime.FullText = Util.GetResultsFormattedTimeRemaining(remainingTime);

        // Stays empty for a defused result and for any result value not listed, so the cause line
        // then types nothing.
        string causeText = string.Empty;
        switch(gameRecord.Result)
        {
            case GameResultEnum.Defused:
                break;
            case GameResultEnum.ExplodedDueToTime:
                causeText = "Time Ran Out";
                break;
            case GameResultEnum.ExplodedDueToStrikes:
                // The last strike is the one that set the bomb off. This throws if the record
                // holds no strikes.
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
                // Falls back to the enum name, so a module missing from the mapping still shows
                // some cause instead of a blank line.
                causeText = (message == null) ? type.ToString() : message;
                break;
        }
        CauseOfExplosion.FullText = causeText;

        // Initial delay before exploded stamp comes out.
        yield return new WaitForSeconds(InitialDelay);

        // Show the exploded banner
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

    protected static ILog logger = LogManager.GetLogger(typeof(ResultExplodedPage));
}
