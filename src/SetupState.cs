using UnityEngine;

/// <summary>The setup room: the bomb binder with the table of contents and the mission pages.</summary>
public class SetupState : MonoBehaviour
{
    /// <summary>The table of contents page the binder reopens on.</summary>
    public static int LastBombBinderTOCPage;

    public GameObject Room;
    public BombBinder BombBinder;
    public float FadeInTime = 1f;
    public float FadeOutTime = 1f;

    private void Awake()
    {
        Room.SetActive(false);
    }

    public void EnterState()
    {
        Room.SetActive(true);
        BombBinder.ShowTableOfContents();
    }

    /// <summary>Drops the selection so nothing is pressed while the screen fades out.</summary>
    public void PrepareForExitState()
    {
        KTInputManager.Instance.RootSelectable = null;
    }

    public void ExitState()
    {
        Room.SetActive(false);
    }
}
