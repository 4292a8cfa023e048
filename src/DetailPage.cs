/*
 * Shows one mission in the binder and starts it. SetMission stores the mission and the contents
 * page it came from, fills the title and description (or a not-found text for a null mission), and
 * makes the start button the only input target. Pressing that button runs StartMission, which
 * passes both values on through static fields and then enters gameplay.
 */
using Assets.Scripts.Missions;
using DarkTonic.MasterAudio;
using log4net;
using TMPro;
using UnityEngine;

/// <summary>A mission's page in the binder: title and description; start plays the mission.</summary>
public class DetailPage : MonoBehaviour
{
    protected static ILog logger = LogManager.GetLogger(typeof(DetailPage));

    public MissionIdentifierText TextTitle;
    public TextMeshPro TextDescription;
    public Selectable StartButton;

    protected Mission currentMission;
    protected int currentTOCPage;

    protected void Awake()
    {
        // Subscribed once here, so each press starts whichever mission SetMission stored last.
        StartButton.OnInteract += StartMission;
    }

    public virtual void SetMission(Mission mission, Selectable parent, int curTOCPage)
    {
        currentMission = mission;
        currentTOCPage = curTOCPage;
        if (mission != null)
        {
            TextTitle.Text = mission.DisplayName;
            TextDescription.text = mission.Description;
        }
        else
        {
            ResetText();
        }
        SetupSelectable(parent);
    }

    protected virtual void ResetText()
    {
        TextTitle.Text = "<MISSION NOT FOUND>";
        TextDescription.text = string.Empty;
    }

    /// <summary>Remembers the mission and the contents page, then enters gameplay. Always returns false.</summary>
    protected virtual bool StartMission()
    {
        // A null mission makes the press do nothing beyond returning false.
        if (currentMission != null)
        {
            MasterAudio.PlaySound3DAtTransformAndForget("menubuttonpressed", transform);
            logger.InfoFormat("Starting mission {0}", currentMission.ID);
            SetupState.LastBombBinderTOCPage = currentTOCPage;
            GameplayState.MissionToLoad = currentMission.ID;
            SceneManager.Instance.EnterGameplayState(false);
        }
        return false;
    }

    /// <summary>Makes the start button the parent's only child and the parent the input root.</summary>
    public void SetupSelectable(Selectable parent)
    {
        parent.Children = new Selectable[] { StartButton };
        parent.ChildRowLength = 1;
        parent.DefaultSelectableIndex = 0;
        StartButton.Parent = parent;
        // Init runs only once the new children, row length and default index are in place, and
        // before the parent becomes the input root.
        parent.Init();
        KTInputManager.Instance.RootSelectable = parent;
        KTInputManager.Instance.SelectRootDefault();
    }
}
