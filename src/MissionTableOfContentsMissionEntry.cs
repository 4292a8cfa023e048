using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using TMPro;
using UnityEngine;

/// <summary>One line of a table of contents page: a mission's number and name, and whether it is completed or locked.</summary>
public class MissionTableOfContentsMissionEntry : MonoBehaviour
{
    public TextMeshPro Title;
    public GameObject CompletedMark;
    public GameObject LockedMark;

    public Mission Mission { get; protected set; }

    public void SetMission(Mission mission, int sectionNum, int missionNum)
    {
        Mission = mission;
        Title.text = string.Format("{0}.{1} {2}", sectionNum, missionNum, mission.DisplayName);
    }

    /// <summary>Completed means the mission has a defused record.</summary>
    public void Refresh(bool unlocked)
    {
        CompletedMark.SetActive(RecordManager.Instance.IsMissionCompleted(Mission.ID));
        LockedMark.SetActive(!unlocked);
    }
}
