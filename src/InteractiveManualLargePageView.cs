using UnityEngine;
using Assets.Scripts.Platform;

/// <summary>
/// Shows a single page or two side-by-side pages of the manual at a time, including pagination and the
/// ability to switch back to the grid view
/// </summary>
public class InteractiveManualLargePageView : MonoBehaviour 
{
    public enum PageViewStyleEnum
    {
        Single,
        SideBySide
    }

    //Renderer for the left and right pages on the side-by-side view
    public Renderer PageLeft;
    public Renderer PageRight;
    protected int currentPageLeftIndex;
    protected int currentPageRightIndex;

    //Renderer for the page on the single-page view
    public Renderer PageSingle;
    protected int currentPageSingleIndex;

    public Selectable ParentSelectable;
    public Selectable Selectable;

    protected InteractiveManual parentManual;
    protected PageViewStyleEnum currentPageViewStyle;
    protected AbstractPlatformUtil abstractPlatformUtil;

    protected static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(InteractiveManualLargePageView));

    protected void Awake()
    {
        // Init is called for both selectables here before their handlers are added below.
        this.ParentSelectable.Init();
        this.Selectable.Init();
        this.Selectable.OnLeft += this.PreviousPage;
        this.Selectable.OnRight += this.NextPage;
        this.Selectable.OnInteract += this.SwitchToGridView;
        currentPageLeftIndex = 0;
        // The right page always sits one after the left page; every method here changes both
        // together.
        currentPageRightIndex = 1;
        currentPageSingleIndex = 0;
        AbstractPlatformUtil.Instance.OnResolutionChange += this.OnResolutionChange;
        abstractPlatformUtil = AbstractPlatformUtil.Instance;
        // Chooses the starting style from the current window; it uses the same 1.5 cutoff as the
        // grid so both views change at the same window shape.
        this.UpdatePageStyle(Screen.width, Screen.height);
    }

    protected void OnDestroy()
    {
        if (this.abstractPlatformUtil != null)
        {
            this.abstractPlatformUtil.OnResolutionChange -= this.OnResolutionChange;
        }
    }

    /// <summary>
    /// Get the index of the first page displayed by the large page view
    /// </summary>
    public int GetPrimaryPageIndex()
    {
        // Only the index for the active style is returned; the other style's index keeps its own
        // value and can differ.
        switch (currentPageViewStyle)
        {
            case PageViewStyleEnum.Single:
                return currentPageSingleIndex;
            case PageViewStyleEnum.SideBySide:
                return currentPageLeftIndex;
        }
        logger.Error("Unimplemented case: " + this.currentPageViewStyle);
        return 0;
    }

    /// <summary>
    /// If the window's aspect ratio or resolution is changed, switch view to either a single page
    /// for a narrow aspect ratio, or two pages side-by-side if the window is wide enough.
    /// </summary>
    /// <param name="newScreenWidth">Window width in pixels</param>
    /// <param name="newScreenHeight">Window height in pixels</param>
    /// <param name="fullScreen">Whether the window is fullscreen - don't care</param>
    protected void OnResolutionChange(int newScreenWidth, int newScreenHeight, bool fullScreen)
    {
        this.UpdatePageStyle(newScreenWidth, newScreenHeight);
    }

    protected void UpdatePageStyle(int screenWidth, int screenHeight)
    {
        float aspectRatio = (float)screenWidth / (float)screenHeight;
        // A ratio of exactly 1.5 gives single-page view; a zero height gives side-by-side.
        if (screenHeight > 0 && aspectRatio <= 1.5f)
        {
            //Aspect ratio is too narrow, use narrow single page layout
            this.SetCurrentPageViewStyle(PageViewStyleEnum.Single);
        }
        else
        {
            this.SetCurrentPageViewStyle(PageViewStyleEnum.SideBySide);
        }
    }

    /// <summary>
    /// Switch between single page and side by side view
    /// </summary>
    public void SetCurrentPageViewStyle(PageViewStyleEnum style)
    {
        logger.InfoFormat("Switching to {0}", style);

        // All three renderers are hidden first so that only the active style's pages are left
        // showing.
        this.currentPageViewStyle = style;
        PageLeft.gameObject.SetActive(false);
        PageRight.gameObject.SetActive(false);
        PageSingle.gameObject.SetActive(false);
        switch (style)
        {
            case PageViewStyleEnum.Single:
                PageSingle.gameObject.SetActive(true);
                SetPage(PageSingle, currentPageSingleIndex);
                break;
            case PageViewStyleEnum.SideBySide:
                PageLeft.gameObject.SetActive(true);
                PageRight.gameObject.SetActive(true);
                SetPage(PageLeft, currentPageLeftIndex);
                SetPage(PageRight, currentPageRightIndex);
                break;
        }
    }

    public void SetParentManual(InteractiveManual manual)
    {
        this.parentManual = manual;
    }

    /// <summary>
    /// Change the material shown on the given page renderer
    /// </summary>
    /// <param name="pageRenderer">Renderer to change the page material</param>
    /// <param name="index">Index of material to get from manual, or -1 if meant to disable the page renderer and show nothing</param>
    protected void SetPage(Renderer pageRenderer, int index)
    {
        if (index < 0 || index >= this.parentManual.ManualPageMaterials.Count)
        {
            pageRenderer.enabled = false;
        }
        else
        {
            pageRenderer.enabled = true;
            pageRenderer.sharedMaterial = this.parentManual.ManualPageMaterials[index];
        }
    }

    /// <summary>
    /// Switch the displayed page, keeping it anchored to the left
    /// </summary>
    public void ShowPage(int index)
    {
        switch (currentPageViewStyle)
        {
            case PageViewStyleEnum.Single:
                currentPageSingleIndex = Mathf.Clamp(index, 0, this.parentManual.ManualPageMaterials.Count - 1);
                SetPage(PageSingle, currentPageSingleIndex);
                break;
            case PageViewStyleEnum.SideBySide:
                currentPageLeftIndex = Mathf.Clamp(index, 0, this.parentManual.ManualPageMaterials.Count - 2);
                currentPageRightIndex = currentPageLeftIndex + 1;
                SetPage(PageLeft, currentPageLeftIndex);
                SetPage(PageRight, currentPageRightIndex);
                break;
        }
        // Focus goes to the large view's parent selectable so the d-pad moves pages instead of
        // grid thumbnails.
        SecondScreenManager.Instance.SelectableManager.Select(ParentSelectable);
    }

    /// <summary>
    /// Show the next page, keeping it anchored to the left
    /// </summary>
    public void NextPage()
    {
        switch (currentPageViewStyle)
        {
            case PageViewStyleEnum.Single:
                // In single view the last page is Count - 1; in side-by-side the right page stops
                // there, so the left page stops at Count - 2.
                if (currentPageSingleIndex < this.parentManual.ManualPageMaterials.Count - 1)
                {//Do nothing if already at end; wrapping to the first pair would be weird
                    ++currentPageSingleIndex;
                    SetPage(PageSingle, currentPageSingleIndex);
                }
                break;
            case PageViewStyleEnum.SideBySide:
                if (currentPageRightIndex < this.parentManual.ManualPageMaterials.Count - 1)
                {//Do nothing if already at end; wrapping to the first pair would be weird
                    ++currentPageLeftIndex;
                    ++currentPageRightIndex;
                    SetPage(PageLeft, currentPageLeftIndex);
                    SetPage(PageRight, currentPageRightIndex);
                }
                break;
        }
    }

    /// <summary>
    /// Show the previous page, keeping it anchored to the left
    /// </summary>
    public void PreviousPage()
    {
        switch (currentPageViewStyle)
        {
            case PageViewStyleEnum.Single:
                if (currentPageSingleIndex > 0)
                {//Do nothing if already at beginning; wrapping to last page would be weird
                    --currentPageSingleIndex;
                    SetPage(PageSingle, currentPageSingleIndex);
                }
                break;
            case PageViewStyleEnum.SideBySide:
                if (currentPageLeftIndex > 0)
                {//Do nothing if already at beginning; wrapping to last page would be weird
                    --currentPageLeftIndex;
                    --currentPageRightIndex;
                    SetPage(PageLeft, currentPageLeftIndex);
                    SetPage(PageRight, currentPageRightIndex);
                }
                break;
        }
    }

    /// <summary>
    /// Hide the current page(s) and switch to showing the grid view
    /// </summary>
    public bool SwitchToGridView()
    {
        // Returns false, like SwitchToLargeManualPageView; the Selectable that invokes it is the
        // one that uses this value.
        this.parentManual.ChangeView(InteractiveManual.ViewEnum.GridView);
        return false;
    }
}
