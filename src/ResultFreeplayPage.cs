using Assets.Scripts.Records;
using System;
using TMPro;

/**
 *  Base class for the pages that display the result of a freeplay game.
 *  Sets up the page with info about the settings for the freeplay bomb.
 *
 *  Specifically handles anything that happens with the freeplay parameters.
 */
public abstract class ResultFreeplayPage : ResultPage
{
    public TextMeshPro FreeplayTime;
    public TextMeshPro FreeplayModules;
    public TextMeshPro FreeplayNeedy;
    public TextMeshPro FreeplayHardcore;

    public override void ShowResultsPage(OnDismissEvent onDismiss)
    {
        base.ShowResultsPage(onDismiss);

        // Display the data about the mission
        GameRecord gameRecord = RecordManager.Instance.GetCurrentRecord();

        // Set the name
        MissionName.Text = "Free Play";

        // Set the time limit (should be pre-formatted!)
        TimeSpan initialTime = TimeSpan.FromSeconds(gameRecord.FreeplaySettings.Time);
        // Minutes are not capped at 59. For example, 3725 seconds shows as "62:05".
        FreeplayTime.text = string.Format("{0}:{1:00}", (int)initialTime.TotalMinutes, initialTime.Seconds);

        // Set the total number of modules
        int numModules = gameRecord.FreeplaySettings.ModuleCount;
        // Singular only for exactly one, so 0 shows as "0 Modules".
        FreeplayModules.text = string.Format("{0} {1}", numModules, numModules == 1 ? "Module" : "Modules");
        FreeplayNeedy.text = gameRecord.FreeplaySettings.HasNeedy ? "Needy: ON" : "Needy: OFF";
        FreeplayHardcore.text = gameRecord.FreeplaySettings.IsHardCore ? "Hardcore: ON" : "Hardcore: OFF";
    }
}
