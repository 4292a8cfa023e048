using Assets.Scripts.Missions;
using UnityEngine;

/// <summary>
/// The binder in the setup and post-game rooms. Selectable is the input root of whatever page is
/// open; in setup it holds the table of contents and the mission and tutorial detail pages.
/// </summary>
public class BombBinder : MonoBehaviour
{
    public Selectable Selectable;
    public MissionTableOfContentsPageManager TableOfContents;
    public DetailPage MissionDetailPage;
    public TutorialDetailPage TutorialDetailPage;

    public void ShowTableOfContents()
    {
        MissionDetailPage.gameObject.SetActive(false);
        TutorialDetailPage.gameObject.SetActive(false);
        TableOfContents.BombBinder = this;
        TableOfContents.gameObject.SetActive(true);
        TableOfContents.Init();
        TableOfContents.RefreshEntries();
        TableOfContents.ShowLastViewedPage();
    }

    /// <summary>Opens the tutorial page for a tutorial, else the mission page; cancel there returns to the contents.</summary>
    public void ShowMissionDetail(Mission mission)
    {
        DetailPage page = mission.IsTutorial ? TutorialDetailPage : MissionDetailPage;
        int tocPage = TableOfContents.GetCurrentPage();
        TableOfContents.gameObject.SetActive(false);
        page.gameObject.SetActive(true);
        page.StartButton.OnCancel = ShowTableOfContents;
        page.SetMission(mission, Selectable, tocPage);
    }
}
