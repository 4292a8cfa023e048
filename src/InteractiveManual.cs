using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Platform;

/// <summary>
/// Central hub for viewing the contents of the player manual.
/// 
/// Contains two views for the manual contents, and switches between them.
/// </summary>
public class InteractiveManual : MonoBehaviour
{
    /// <summary>
    /// The possible viewing styles for the manual: thumbnail grid and single-page view
    /// </summary>
    public enum ViewEnum
    {
        GridView,
        LargePages,
    }

    public InteractiveManualGridView GridView;
    public InteractiveManualLargePageView LargePageView;
    public List<Material> ManualPageMaterials;

    public ButtonCallout LeftButtonCallout;
    public ButtonCallout RightButtonCallout;

    /// <summary>
    /// The current view mode that this manual is using
    /// </summary>
    public ViewEnum CurrentView { get; protected set; }

    /// <summary>
    /// Both views get their parent reference before being activated, so any of their own startup
    /// that reaches back to the manual finds it set.
    /// </summary>
    protected void Awake()
    {
        GridView.SetParentManual(this);
        LargePageView.SetParentManual(this);

        //The prefabs start off disabled to speed up loading times, but we don't want to shirk that responsibility to
        //every other part of the code
        LargePageView.gameObject.SetActive(true);
        GridView.gameObject.SetActive(true);
    }

    protected void Start()
    {
        // Runs after every Awake, so the grid has built its thumbnails and the large page view has
        // picked its page style before the first switch.
        ChangeView(ViewEnum.GridView);
    }

    /// <summary>
    /// Change the material shown on the given page renderer
    /// </summary>
    /// <param name="pageRenderer">Renderer to change the page material</param>
    /// <param name="index">Index of material to get from manual, or -1 if meant to disable the page renderer and show nothing</param>
    protected void SetPage(Renderer pageRenderer, int index)
    {
        // Any index outside the material list, including -1, hides the renderer rather than
        // throwing.
        if (index < 0 || index >= this.ManualPageMaterials.Count)
        {
            pageRenderer.enabled = false;
        }
        else
        {
            pageRenderer.enabled = true;
            pageRenderer.sharedMaterial = ManualPageMaterials[index];
        }
    }

    /// <summary>
    /// CurrentView is set before the show method runs, so code reacting during the switch already
    /// sees the new mode.
    /// </summary>
    public void ChangeView(ViewEnum view)
    {
        CurrentView = view;
        switch (CurrentView)
        {
            case ViewEnum.GridView:
                ShowGridView();
                break;
            case ViewEnum.LargePages:
                ShowLargeManualPages();
                break;
        }
    }

    /// <summary>
    /// Hide any large page views and show the grid of thumbnails instead
    /// </summary>
    protected void ShowGridView()
    {
        // Gathered while the large view is still active; GetComponentsInChildren skips inactive
        // objects.
        MenuAnimateOutBase[] toAnimateOut = LargePageView.GetComponentsInChildren<MenuAnimateOutBase>();
        LargePageView.gameObject.SetActive(false);
        GridView.gameObject.SetActive(true);

        // Carries the first page shown in the large view back into the grid selection; in
        // side-by-side mode that is the left page.
        GridView.SelectThumbnail(LargePageView.GetPrimaryPageIndex());

        LeftButtonCallout.Set("Change Selection", ButtonCallout.IconEnum.DPad);
        RightButtonCallout.Set("Select Page", ButtonCallout.IconEnum.Button_A);

        foreach (MenuAnimateOutBase anim in toAnimateOut)
        {
            anim.AnimateOut();
        }
        MenuAnimateInBase[] toAnimateIn = GridView.GetComponentsInChildren<MenuAnimateInBase>();
        foreach (MenuAnimateInBase anim in toAnimateIn)
        {
            anim.AnimateIn();
        }
    }

    /// <summary>
    /// Hide any grid view and show the large page view instead
    /// </summary>
    protected void ShowLargeManualPages()
    {
        MenuAnimateOutBase[] toAnimateOut = GridView.GetComponentsInChildren<MenuAnimateOutBase>();
        GridView.gameObject.SetActive(false);
        LargePageView.gameObject.SetActive(true);

        // Opens the large view on the thumbnail selected in the grid, clamped there to a valid
        // page.
        LargePageView.ShowPage(GridView.CurrentPageIndex);

        LeftButtonCallout.Set("Change Page", ButtonCallout.IconEnum.DPad);
        RightButtonCallout.Set("Grid View", ButtonCallout.IconEnum.Button_B);

        foreach (MenuAnimateOutBase anim in toAnimateOut)
        {
            anim.AnimateOut();
        }
        MenuAnimateInBase[] toAnimateIn = LargePageView.GetComponentsInChildren<MenuAnimateInBase>();
        foreach (MenuAnimateInBase anim in toAnimateIn)
        {
            anim.AnimateIn();
        }
    }
}
