using Assets.Scripts.Records;
using Assets.Scripts.Utility;
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

/**
 *  Page that is displayed after beating a mission.  Opens to the left of the Actual Bomb.
 *  Shows:
 *  - "Free play" Banner
 *  - Defused Stamp
 *  - Time Remaining on the mission.
 *
 *  Items that type onto the result page will have a TypewrittenText component attached with the text displayed.
 */
public class ResultFreeplayDefusedPage : ResultFreeplayPage
{
    public TypewrittenText RemainingTimeTitle;
    public float AfterRemainingTimeTitlePause;
    public TypewrittenText RemainingTime;

    /// <summary>
    /// Ends after the remaining time, since a free-play defuse has no best-time step.
    /// </summary>
    protected override System.Collections.IEnumerator DisplayCoroutine()
    {
        GameRecord gameRecord = RecordManager.Instance.GetCurrentRecord();

        // Sneak setting this in early.  We need to do it before display, but needed to wait until actual bomb module init, which happens sometimes after ShowResultsPage is called.
        TimeSpan remainingTime = TimeSpan.FromSeconds(gameRecord.TimeRemaining);
        RemainingTime.FullText = Util.GetResultsFormattedTimeRemaining(remainingTime);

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
        yield return new WaitForSeconds(duration + AfterRemainingTimeTitlePause);

        // Show the remaining time
        duration = RemainingTime.TypeText();
        yield return new WaitForSeconds(duration);

        // Marks the display as finished so the next press dismisses the page.
        displayRoutine = null;
    }

    protected override void ImmediatelyShow()
    {
        Stamp.SetActive(true);
        RemainingTimeTitle.ImmediatelyShowText();
        RemainingTime.ImmediatelyShowText();
    }
}
