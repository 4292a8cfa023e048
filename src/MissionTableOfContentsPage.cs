using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.BombBinder;
using Assets.Scripts.Missions;
using Assets.Scripts.Records;
using TMPro;
using UnityEngine;

/// <summary>
/// One page of the binder's table of contents: up to EntriesPerPage missions of one section. Entries
/// of a locked section can't be opened.
/// </summary>
public class MissionTableOfContentsPage : MonoBehaviour
{
    public MissionTableOfContentsMissionEntry EntryPrefab;
    public TextMeshPro SectionTitle;
    public GameObject NextButton;
    public GameObject PreviousButton;
    public int EntriesPerPage = 5;
    public float EntrySpacing = 0.012f;

    [HideInInspector]
    public MissionTableOfContentsPageManager PageManager;

    protected TableOfContentsMetaData toc;
    protected SectionMetaData section;
    protected List<MissionTableOfContentsMissionEntry> entries = new List<MissionTableOfContentsMissionEntry>();

    private void Awake()
    {
        NextButton.GetComponent<Selectable>().OnInteract += () =>
        {
            PageManager.ShowNextPage();
            return false;
        };
        PreviousButton.GetComponent<Selectable>().OnInteract += () =>
        {
            PageManager.ShowPreviousPage();
            return false;
        };
    }

    /// <summary>
    /// Fills the page from missionID on within its section and hands back where the next page
    /// starts: the rest of the section, else the next section, else null for both.
    /// </summary>
    public void PopulatePage(TableOfContentsMetaData toc, SectionMetaData section, string missionID, out SectionMetaData nextSection, out string nextMissionID)
    {
        this.toc = toc;
        this.section = section;
        SectionTitle.text = string.Format("Section {0}: {1}", section.SectionNum, section.Title);
        int start = section.MissionIDs.IndexOf(missionID);
        int index = start;
        for (; index < section.MissionIDs.Count && entries.Count < EntriesPerPage; index++)
        {
            MissionTableOfContentsMissionEntry entry = Instantiate(EntryPrefab);
            entry.transform.parent = transform;
            entry.transform.localPosition = new Vector3(0, -EntrySpacing * entries.Count, 0);
            entry.transform.localRotation = Quaternion.identity;
            entry.transform.localScale = Vector3.one;
            entry.SetMission(MissionManager.Instance.GetMission(section.MissionIDs[index]), section.SectionNum, index + 1);
            entry.GetComponent<Selectable>().OnInteract += () =>
            {
                if (section.IsUnlocked)
                {
                    PageManager.BombBinder.ShowMissionDetail(entry.Mission);
                }
                return false;
            };
            entries.Add(entry);
        }

        nextSection = section;
        nextMissionID = index < section.MissionIDs.Count ? section.MissionIDs[index] : null;
        if (nextMissionID == null)
        {
            int sectionIndex = toc.Sections.IndexOf(section) + 1;
            nextSection = sectionIndex < toc.Sections.Count ? toc.Sections[sectionIndex] : null;
            nextMissionID = nextSection != null ? nextSection.MissionIDs[0] : null;
        }
        PreviousButton.SetActive(start > 0 || toc.Sections.IndexOf(section) > 0);
        NextButton.SetActive(nextSection != null);
        RefreshCompletionOfEntries();
    }

    /// <summary>Section 1 is always unlocked; a later one once enough missions of the section before it are completed.</summary>
    public void RefreshCompletionOfEntries()
    {
        int sectionIndex = toc.Sections.IndexOf(section);
        section.IsUnlocked = sectionIndex == 0 || toc.Sections[sectionIndex - 1].MissionIDs.Count(RecordManager.Instance.IsMissionCompleted)
            >= section.PreviousSectionCompletionCountRequiredBeforeUnlock;
        foreach (MissionTableOfContentsMissionEntry entry in entries)
        {
            entry.Refresh(section.IsUnlocked);
        }
    }

    /// <summary>
    /// Makes the entries and the shown page buttons the binder's selectables: entries down the first
    /// column, previous and next in the last row.
    /// </summary>
    public void SetupSelectable()
    {
        Selectable root = PageManager.BombBinder.Selectable;
        int rows = entries.Count + 1;
        root.ChildRowLength = 2;
        root.DefaultSelectableIndex = 0;
        root.Children = new Selectable[rows * 2];
        for (int i = 0; i < entries.Count; i++)
        {
            root.Children[i * 2] = entries[i].GetComponent<Selectable>();
        }
        if (PreviousButton.activeSelf)
        {
            root.Children[rows * 2 - 2] = PreviousButton.GetComponent<Selectable>();
        }
        if (NextButton.activeSelf)
        {
            root.Children[rows * 2 - 1] = NextButton.GetComponent<Selectable>();
        }
        foreach (Selectable child in root.Children.Where(c => c != null))
        {
            child.Parent = root;
        }
        root.Init();
        KTInputManager.Instance.RootSelectable = root;
        KTInputManager.Instance.SelectRootDefault();
    }

    public MissionTableOfContentsMissionEntry GetEntry(string missionID)
    {
        return entries.FirstOrDefault(entry => entry.Mission.ID == missionID);
    }
}
