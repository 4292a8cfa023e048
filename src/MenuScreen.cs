using UnityEngine;

/// <summary>A screen of the unlock room's menus; while it holds the selection, its Selectable is the input root.</summary>
public class MenuScreen : MonoBehaviour
{
    protected bool selectionActive;

    protected virtual void Awake()
    {
    }

    protected virtual void Update()
    {
    }

    public virtual void EnterScreenComplete()
    {
    }

    public virtual void SetupSelection()
    {
        selectionActive = true;
        KTInputManager.Instance.RootSelectable = GetComponent<Selectable>();
        KTInputManager.Instance.SelectRootDefault();
    }

    public virtual void ReleaseSelection()
    {
        selectionActive = false;
    }

    public virtual void Pause()
    {
    }

    public virtual void Resume()
    {
    }
}
