using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using System;
using TMPro;

/// <summary>
/// Base page for mission results; fills the mission's time limit, module count and strike count
/// from the mission definition, not from the played record.
/// </summary>
public abstract class ResultMissionPage : ResultPage
{
    public TextMeshPro InitialTime;
    public TextMeshPro NumModules;
    public TextMeshPro NumStrikes;

    public override void ShowResultsPage(OnDismissEvent onDismiss)
    {
        base.ShowResultsPage(onDismiss);

        // Display the data about the mission
        GameRecord gameRecord = RecordManager.Instance.GetCurrentRecord();
        Mission mission = MissionManager.Instance.GetMission(gameRecord.MissionID);

        // Set the time limit (should be pre-formatted!)
        TimeSpan initialTime = TimeSpan.FromSeconds(mission.GeneratorSetting.TimeLimit);
        // The time limit shows as total minutes and two-digit seconds, so 300 seconds becomes
        // "5:00".
        InitialTime.text = string.Format("{0}:{1:00}", (int)initialTime.TotalMinutes, initialTime.Seconds);

        // Set the total number of modules
        int numModules = mission.GeneratorSetting.GetComponentCount();
        NumModules.text = string.Format("{0} {1}", numModules, numModules == 1 ? "Module" : "Modules");

        // Set the total number of strikes
        int numStrikes = mission.GeneratorSetting.NumStrikes;
        // Singular only for exactly one strike.
        NumStrikes.text = string.Format("{0} {1}", numStrikes, numStrikes == 1 ? "Strike" : "Strikes");
    }
}
