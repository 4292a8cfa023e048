/*
 * Builds the binder's table-of-contents pages and moves between them. Init, called from Awake or
 * earlier by another caller, runs setup once. Setup picks the contents from the demo setting:
 * either a copy of the mission database's table or one fixed conference section. It then restores
 * the last viewed page from SetupState and instantiates pages until page population reports
 * nothing left. ShowPage activates a single page, and first rebuilds everything if the demo
 * setting changed since the last build. Next and previous step the index and move input focus to a
 * button on the new page.
 */
using Assets.Scripts;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using log4net;
using UnityEngine;

/**
 *  Responsible for creating the table of contents table.
 */
public class MissionTableOfContentsPageManager : MonoBehaviour
{
    public MissionTableOfContentsPage PagePrefab;

    [HideInInspector]
    public BombBinder BombBinder;
    protected List<MissionTableOfContentsPage> pages;

    /** Keep track of which page we were viewing when the manager is disabled. */
    protected int currentPage;

    /** Meta data used for generating table of contents. */
    protected Assets.Scripts.BombBinder.TableOfContentsMetaData tocData;
    protected Assets.Scripts.Settings.DemoSettings.CustomTableOfContents currentCustomToC;

    /// <summary>
    /// Without this guard, a second setup would instantiate a fresh set of pages next to the old
    /// ones and reset the current page.
    /// </summary>
    protected bool inited = false;

    /** Manage initialization of the table of contents manager so that it doesn't override the opening page. */
    public void Init()
    {
        if (!inited)
        {
            inited = true;
            SetupTableOfContentsMetaData();
        }
    }

    protected void Awake()
    {
        Init();
    }

    private void SetupTableOfContentsMetaData()
    {
        // Build the required text.
        switch (DemoManager.Instance.Settings.CustomToC)
        {
            case Assets.Scripts.Settings.DemoSettings.CustomTableOfContents.Conference:
                CreateConferenceDemoToCMetaData(
                    DemoManager.Instance.Settings.ConferenceToCSectionName
                );
                break;
            case Assets.Scripts.Settings.DemoSettings.CustomTableOfContents.None:
            default:
                CreateDefaultToCMetaData();
                break;
        }

        // Other pages save this index, such as TutorialDetailPage when it starts a mission, so the
        // binder reopens where the player left it. CreatePages clamps it.
        currentPage = SetupState.LastBombBinderTOCPage;
        // Remembered so that ShowPage can tell when the demo setting has changed and the pages
        // must be rebuilt.
        currentCustomToC = DemoManager.Instance.Settings.CustomToC;
        CreatePages(tocData);
    }

    protected void CreateDefaultToCMetaData()
    {
        // A copy, so the manager's list is its own, but the section objects are still shared with
        // the database.
        tocData = MissionManager.Instance.MissionDB.TableOfContents.Copy();
    }

    protected void CreateConferenceDemoToCMetaData(string title)
    {
        tocData = new Assets.Scripts.BombBinder.TableOfContentsMetaData();
        // The conference contents are one section holding these five fixed mission IDs. It becomes
        // section 1 and is unlocked directly, because there is no previous section to complete.
        tocData.AddSection(title,
            new List<string>()
            {
                "firsttime",
                "onestepup",
                "giantleap",
                "fiendish",
                "onewitheverything"
            }, false);

        // Unlock the section
        tocData.Sections[0].IsUnlocked = true;
    }

    protected void CreatePages(Assets.Scripts.BombBinder.TableOfContentsMetaData tocData)
    {
        // Seeding Unity's global generator makes every Random call after this point follow the
        // same sequence each time the pages are built.
        Random.seed = 33;
        pages = new List<MissionTableOfContentsPage>();
        // Requires at least one section with at least one mission ID; an empty list throws here.
        SectionMetaData curSection = tocData.Sections[0];
        string curMissionID = curSection.MissionIDs[0];
        // PopulatePage fills one page starting at the given section and mission, and returns
        // through its out parameters where the next page should start. The loop ends once either
        // returned value is null.
        while (curSection != null && curMissionID != null)
        {
            MissionTableOfContentsPage toc = Instantiate(PagePrefab, Vector3.zero, Quaternion.identity);

            toc.transform.parent = this.transform;
            toc.transform.localPosition = Vector3.zero;
            toc.transform.localRotation = Quaternion.identity;
            toc.transform.localScale = Vector3.one;

            toc.PageManager = this;
            toc.PopulatePage(tocData, curSection, curMissionID, out curSection, out curMissionID);
            // Every page starts hidden; ShowPage activates one of them.
            toc.gameObject.SetActive(false);
            pages.Add(toc);
        }
        // A saved index can exceed the new page count. For example, a saved 5 with 3 pages becomes
        // 2.
        currentPage = Mathf.Clamp(currentPage, 0, pages.Count - 1);
        ShowPage(currentPage, false);
    }

    public void RefreshEntries()
    {
        foreach (MissionTableOfContentsPage page in pages)
        {
            page.RefreshCompletionOfEntries();
        }
    }

    public void ShowLastViewedPage()
    {
        ShowPage(currentPage, false);
    }

    public int GetCurrentPage()
    {
        return currentPage;
    }

    public void ShowPage(int pageNum, bool playSound = true)
    {
        // A changed demo setting replaces every page and jumps to the first page, because the old
        // page index may not exist in the new contents.
        if (DemoManager.Instance.Settings.CustomToC != currentCustomToC)
        {
            logger.Debug("Custom ToC contents changed, rebuilding.");
            foreach (MissionTableOfContentsPage page in pages)
            {
                Destroy(page.gameObject);
            }
            // The rebuild sets currentCustomToC before CreatePages calls ShowPage again, so that
            // inner call does not rebuild a second time.
            SetupTableOfContentsMetaData();
            pageNum = currentPage = 0;
        }
        logger.DebugFormat("Showing ToC page {0}.", pageNum);
        for (int i = 0; i < pages.Count; i++)
        {
            // Only the matching page is active and gets selection set up. An index outside 0 to
            // Count-1 leaves every page hidden.
            pages[i].gameObject.SetActive(i == pageNum);
            if (i == pageNum)
            {
                pages[i].SetupSelectable();
            }
        }

        if (playSound)
        {
            MasterAudio.PlaySound3DAtTransformAndForget("pageturnbinder", transform);
        }
    }

    public void ShowNextPage()
    {
        // Callers must only step forward when a later page exists, because pages[currentPage] is
        // indexed directly afterwards.
        currentPage++;
        this.ShowPage(currentPage);

        // Focus prefers the button in the direction of travel, so repeated presses keep paging
        // forward. On the last page it falls back to Previous.
        if (pages[currentPage].NextButton.activeSelf)
        {
            KTInputManager.Instance.Select(pages[currentPage].NextButton.GetComponent<Selectable>());
        }
        else if (pages[currentPage].PreviousButton.activeSelf)
        {
            KTInputManager.Instance.Select(pages[currentPage].PreviousButton.GetComponent<Selectable>());
        }
        else
        {
            logger.Error("Both next and previous buttons on new page are inactive!");
        }
    }

    public void ShowPreviousPage()
    {
        currentPage--;
        ShowPage(currentPage);

        // Mirrors ShowNextPage: Previous is preferred, with Next as the fallback on the first
        // page.
        if (pages[currentPage].PreviousButton.activeSelf)
        {
            KTInputManager.Instance.Select(pages[currentPage].PreviousButton.GetComponent<Selectable>());
        }
        else if (pages[currentPage].NextButton.activeSelf)
        {
            KTInputManager.Instance.Select(pages[currentPage].NextButton.GetComponent<Selectable>());
        }
        else
        {
            logger.Error("Both next and previous buttons on new page are inactive!");
        }
    }

    /// <summary>
    /// Returns the entry from the first page that knows the mission ID, or null if no page does.
    /// </summary>
    public MissionTableOfContentsMissionEntry GetEntry(string missionID)
    {
        MissionTableOfContentsMissionEntry entry = null;
        foreach (MissionTableOfContentsPage page in pages)
        {
            entry = page.GetEntry(missionID);
            if (entry != null)
            {
                break;
            }
        }

        return entry;
    }

    protected static ILog logger = LogManager.GetLogger(typeof(MissionTableOfContentsPageManager));
}
