using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using UnityEngine;

/// <summary>The post-game room: the result page for the current record (mission or freeplay, defused or exploded).</summary>
public class PostGameState : MonoBehaviour
{
    public GameObject Room;
    public ResultPage DefusedPage;
    public ResultPage ExplodedPage;
    public ResultPage FreeplayDefusedPage;
    public ResultPage FreeplayExplodedPage;

    private void Awake()
    {
        Room.SetActive(false);
    }

    public void EnterState(bool success)
    {
        Room.SetActive(true);
        bool freeplay = RecordManager.Instance.GetCurrentRecord().MissionID == FreeplayMissionGenerator.FREEPLAY_MISSION_ID;
        ResultPage page = success ? (freeplay ? FreeplayDefusedPage : DefusedPage) : (freeplay ? FreeplayExplodedPage : ExplodedPage);
        page.gameObject.SetActive(true);
        page.ShowResultsPage(OnDismiss);
    }

    /// <summary>Continue reloads the main scene (the setup room); Retry plays the same mission again.</summary>
    protected void OnDismiss(ResultPage.UserAction action)
    {
        if (action == ResultPage.UserAction.Retry)
        {
            SceneManager.Instance.EnterGameplayState(true);
        }
        else
        {
            SceneManager.Instance.FadeOutAndRestart(SceneManager.Instance.RapidFadeInTime, 0, 0);
        }
    }
}
