using Assets.Scripts.Records;
using Assets.Scripts.Missions;
using Assets.Scripts.Utility;
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

/**
 *  Page that is displayed after beating a mission.  Opens to the left of the Actual Bomb.
 *  Shows:
 *  - Mission Name
 *  - Defused Stamp
 *  - Time Remaining on the mission.
 *  - New Best Time marker
 *
 *  Items that type onto the result page will have a TypewrittenText component attached with the text displayed.
 */
public class ResultDefusedPage : ResultMissionPage
{
    public TypewrittenText RemainingTimeTitle;
    public float AfterRemainingTimeTitlePause;
    public TypewrittenText RemainingTime;
    public float AfterRemainingTimePause;
    public float AfterRemainingTimeStarPause;
    public TypewrittenText NewBestTime;

    /// <summary>
    /// The mission name is set here straight away; the time text waits for DisplayCoroutine.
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
        GameRecord gameRecord = RecordManager.Instance.GetCurrentRecord();

        // Sneak setting this in early.  We need to do it before display, but needed to wait until actual bomb module init, which happens sometimes after ShowResultsPage is called.
        TimeSpan remainingTime = TimeSpan.FromSeconds(gameRecord.TimeRemaining);
        // The plain text is kept so the best-time star can be appended to it later without
        // reformatting.
        string remainingTimeText = Util.GetResultsFormattedTimeRemaining(remainingTime);
        RemainingTime.FullText = remainingTimeText;

        // Initial delay before "defused" banner comes out
        yield return new WaitForSeconds(InitialDelay);

        // Show the "defused" banner
        Stamp.SetActive(true);
        MasterAudio.PlaySound3DAtTransformAndForget("Stamp", Stamp.transform);
        KTInputManager.Instance.AddInteractionPunch(Stamp.transform.position, 1f, 0.75f, 0.30f);

        // Pause for a few seconds
        yield return new WaitForSeconds(AfterStampPause);

        // Show the "remaining time" header and pause for a few seconds
        float duration = RemainingTimeTitle.TypeText();
        // TypeText returns the total typing time, so waiting for it plus the pause lets the next
        // item start only after this one has finished typing.
        yield return new WaitForSeconds(duration + AfterRemainingTimeTitlePause);

        // Show the remaining time, pause for a few seconds
        duration = RemainingTime.TypeText();
        yield return new WaitForSeconds(duration);

        // If this is the new best time, tack on the star
        if (RecordManager.Instance.IsBestRecord(gameRecord))
        {
            yield return new WaitForSeconds(AfterRemainingTimePause);
            RemainingTime.FullText = remainingTimeText + '*';
            RemainingTime.ImmediatelyShowText();
            RemainingTime.PlaySound();
            yield return new WaitForSeconds(AfterRemainingTimeStarPause);
            duration = NewBestTime.TypeText();
            yield return new WaitForSeconds(duration);
        }
        // Clearing this marks the display as finished, so the next button press dismisses the page
        // instead of skipping ahead.
        displayRoutine = null;
    }

    /// <summary>
    /// The star and the best-time note are shown only for a best record.
    /// </summary>
    protected override void ImmediatelyShow()
    {
        Stamp.SetActive(true);
        RemainingTimeTitle.ImmediatelyShowText();
        if (RecordManager.Instance.IsBestRecord(RecordManager.Instance.GetCurrentRecord()))
        {
            RemainingTime.FullText = RemainingTime.FullText.TrimEnd('*') + '*';
            NewBestTime.ImmediatelyShowText();
        }
        RemainingTime.ImmediatelyShowText();
    }
}
