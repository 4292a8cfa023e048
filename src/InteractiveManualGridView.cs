using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Platform;

/// <summary>
/// Shows list of available pages in the manual.
/// </summary>
public class InteractiveManualGridView : MonoBehaviour
{
    /// <summary>
    /// Thumbnails are built once in Awake and only repositioned on layout changes; none are
    /// destroyed or recreated afterwards.
    /// </summary>
    public ManualPageThumbnail ThumbnailPrefab;
    public TMPro.TextMeshPro PageNameLabel;
    //Parent container of all the thumbnails, so that we may move them as a group
    public GameObject ThumbnailsParent;
    /// <summary>
    /// Names of the pages to display in the grid, associated with the materials.
    /// </summary>
    public List<string> PageNames;
    /// <summary>
    /// Thumbnail materials to show, indexed by page.
    /// Assume these are in order of the manual pages they correspond to, and the size of this list is the same as
    /// ManualPageMaterials.
    /// </summary>
    public Material[] ThumbnailMaterials;

    //Number of rows to show at once - any additional rows will require scrolling
    protected int ROWS_VISIBLE_AT_ONE_TIME = 3;
    //Number of thumbnails to display side-by-side in aspect ratios greater than 3:2
    protected int PAGES_PER_ROW_WIDE_ASPECT_RATIO = 6;
    //Number of thumbnails to display side-by-side in aspect ratios 3:2 and below
    protected int PAGES_PER_ROW_NARROW_ASPECT_RATIO = 5;
    //Horizontal spacing between each thumbnail
    protected float HORZ_SPACING = 0.225f;
    //Vertical spacing between each row of thumbnails
    protected float VERT_SPACING = 0.2625f;

    /// <summary>
    /// Stays 0 when the selection is cleared, so switching views then opens the first page.
    /// </summary>
    public int CurrentPageIndex { get; protected set; }
    protected InteractiveManual parentManual;
    protected int currentTopRow = 0;
    protected GameObject thumbnailsContainer;

    //List of all thumbnail instances, in layout order
    protected List<ManualPageThumbnail> thumbnails;

    protected List<Section> sections;
    protected AbstractPlatformUtil abstractPlatformUtil;

    private void Awake()
    {
        //Create the parent object to hold all the thumbnails
        thumbnailsContainer = new GameObject("Thumbnails Container");
        thumbnailsContainer.transform.parent = ThumbnailsParent.transform;
        thumbnailsContainer.transform.localPosition = Vector3.zero;

        // Only the single all-pages section is used here; CreateDividedSections holds fixed page
        // numbers that must match the page count if it is ever switched in.
        sections = CreateOneSection();
        thumbnails = new List<ManualPageThumbnail>();
        Selectable selfSelectable = GetComponent<Selectable>();
        foreach (Section section in sections)
        {
            for (int j = 0; j < section.PageIndices.Count; j++)
            {
                int index = section.PageIndices[j];
                //Initial basic boring scene setup stuff
                ManualPageThumbnail thumbnail = CreateThumbnail(this.PageNames[index], index, ThumbnailMaterials[index]);
                thumbnails.Add(thumbnail);

                //Do some real Selectable code
                Selectable childSelectable = thumbnail.GetComponent<Selectable>();
                childSelectable.Parent = selfSelectable;
                // Callbacks are added once here because thumbnails persist; adding them again in
                // Layout would fire each handler more than once.
                childSelectable.OnInteract += thumbnail.OnInteract;
                childSelectable.OnSelect += thumbnail.OnSelect;
            }
        }
        //Watch for changes to the camera's aspect ratio and adjust the thumbnails accordingly
        AbstractPlatformUtil.Instance.OnResolutionChange += OnResolutionChange;
        // The instance is kept so OnDestroy can unsubscribe from the same object it subscribed to.
        abstractPlatformUtil = AbstractPlatformUtil.Instance;
        Layout(this.UseWideLayout(Screen.width, Screen.height));
    }

    protected void OnDestroy()
    {
        if (this.abstractPlatformUtil != null)
        {
            this.abstractPlatformUtil.OnResolutionChange -= this.OnResolutionChange;
        }
    }

    /// <summary>
    /// Lay out the thumbnails based on the picture's aspect ratio. Fit as many as possible across, put more rows lower.
    /// </summary>
    /// <param name="newScreenWidth">Width of screen/window in pixels</param>
    /// <param name="newScreenHeight">Height of screen/window in pixels</param>
    /// <param name="fullScreen">True if fullscreen; don't care</param>
    protected void OnResolutionChange(int newScreenWidth, int newScreenHeight, bool fullScreen)
    {
        Layout(UseWideLayout(newScreenWidth, newScreenHeight));
    }

    protected bool UseWideLayout(int screenWidth, int screenHeight)
    {
        // With a zero height this gives Infinity or NaN; the screenHeight check below then sends
        // that case to the wide layout.
        float aspectRatio = (float)screenWidth / (float)screenHeight;
        // Example: 1600x1200 is 1.33, narrow with 5 per row; 1920x1080 is 1.78, wide with 6 per
        // row. Exactly 3:2 counts as narrow.
        if (screenHeight > 0 && aspectRatio <= 1.5f)
        {
            //Aspect ratio is too narrow, use narrow layout
            return false;
        }
        return true;
    }

    protected void Layout(bool useWideLayout)
    {
        int pagesPerRow = useWideLayout ? PAGES_PER_ROW_WIDE_ASPECT_RATIO : PAGES_PER_ROW_NARROW_ASPECT_RATIO;
        int numRows = 0;
        //Count how many rows are needed to lay out each number of pages
        foreach (Section section in sections)
        {
            // Each section is rounded up to whole rows, e.g. 23 pages at 6 per row need 4 rows.
            numRows += Mathf.CeilToInt((float)section.PageIndices.Count / (float)pagesPerRow);
        }

        Selectable selfSelectable = GetComponent<Selectable>();
        // The array is replaced on every layout because row length changes; slots after a partial
        // last row stay null.
        selfSelectable.Children = new Selectable[numRows * pagesPerRow];
        selfSelectable.ChildRowLength = pagesPerRow;

        //Center the row horizontally
        float minHorzPosition = (-pagesPerRow / 2f + 0.5f) * HORZ_SPACING;
        Vector3 firstPosition = new Vector3(minHorzPosition, 0.225f, 0f);
        Vector3 nextPosition = firstPosition;
        int columnIndex = 0;
        int rowIndex = 0;
        int thumbnailIndex = 0;
        foreach (Section section in sections)
        {
            for (int j = 0; j < section.PageIndices.Count; j++)
            {
                int index = section.PageIndices[j];
                ManualPageThumbnail thumbnail = thumbnails[thumbnailIndex];
                thumbnail.transform.localPosition = nextPosition;
                thumbnail.RowIndex = rowIndex;
                Selectable childSelectable = thumbnail.GetComponent<Selectable>();
                // Children is row-major, so the index is row * rowLength + column, the same order
                // as ChildRowLength tells Init.
                selfSelectable.Children[(rowIndex * pagesPerRow) + columnIndex] = childSelectable;

                nextPosition += new Vector3(HORZ_SPACING, 0f, 0f);
                ++columnIndex;
                //Start a new row if there's no more room on the current one
                bool startNewRow = (columnIndex % pagesPerRow == 0);
                if (startNewRow)
                {
                    nextPosition = new Vector3(minHorzPosition, nextPosition.y - VERT_SPACING, 0f);
                    columnIndex = 0;
                    ++rowIndex;
                }
                ++thumbnailIndex;
            }
            //Start a new row after each section to create distinct breaks
            nextPosition = new Vector3(minHorzPosition, nextPosition.y - VERT_SPACING, 0f);
            columnIndex = 0;
            ++rowIndex;
        }
        // Init runs last, after Children and ChildRowLength are both filled in.
        selfSelectable.Init();
    }

    /// <summary>
    /// Create a list of sections to divide pages into for navigation purposes.
    /// </summary>
    protected List<Section> CreateDividedSections()
    {
        List<Section> divideIntoSections = new List<Section>();
        divideIntoSections.Add(new Section()
        {
            Name = "Introduction",
            PageIndices = new List<int>() { 0, 1, 2 }
        });
        divideIntoSections.Add(new Section()
        {
            Name = "Modules",
            PageIndices = new List<int>() { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }
        });
        divideIntoSections.Add(new Section()
        {
            Name = "Needy Modules",
            PageIndices = new List<int>() { 16, 17, 18, 19 }
        });
        divideIntoSections.Add(new Section()
        {
            Name = "Appendix",
            PageIndices = new List<int>() { 20, 21, 22 }
        });
        return divideIntoSections;
    }

    /// <summary>
    /// Create a list of one section, which is all of the pages with no separation.
    /// </summary>
    protected List<Section> CreateOneSection()
    {
        Section allSection = new Section()
        {
            Name = "Manual",
            PageIndices = new List<int>()
        };
        for (int i = 0; i < PageNames.Count; i++)
        {
            allSection.PageIndices.Add(i);
        }
        List<Section> sections = new List<Section>();
        sections.Add(allSection);
        return sections;
    }

    public void SetParentManual(InteractiveManual manual)
    {
        this.parentManual = manual;
    }

    /// <summary>
    /// Instantiate a thumbnail for the grid and associate the material with it
    /// </summary>
    public ManualPageThumbnail CreateThumbnail(string pageName, int pageIndex, Material material)
    {
        ManualPageThumbnail newThumbnail = Instantiate(ThumbnailPrefab, Vector3.zero, Quaternion.identity);
        newThumbnail.transform.parent = thumbnailsContainer.transform;
        newThumbnail.DisplayText = pageName;
        newThumbnail.name = "Thumbnail (" + pageName + ")";
        newThumbnail.Index = pageIndex;
        newThumbnail.SetMaterial(material);
        newThumbnail.SetGridViewParent(this);
        return newThumbnail;
    }

    public bool SwitchToLargeManualPageView()
    {
        parentManual.ChangeView(InteractiveManual.ViewEnum.LargePages);
        return false;
    }

    /// <summary>
    /// Select the given thumbnail, e.g. to highlight the last-viewed page when returning to the grid view
    /// </summary>
    public void SelectThumbnail(int pageIndex)
    {
        // Thumbnails are looked up by page index, which matches layout order only because the one
        // section lists pages 0..n-1 in order.
        if (pageIndex >= 0 && pageIndex < PageNames.Count)
        {
            SecondScreenManager.Instance.SelectableManager.Select(thumbnails[pageIndex].GetComponent<Selectable>());
        }
    }

    /// <summary>
    /// Update the UI to reflect which thumbnail is currently selected. This is different from the thumbnail
    /// being interacted with, which causes the view to change to a single large page.
    /// </summary>
    /// <param name="pageIndex">Index of the page data to select, or out of range to clear the selection</param>
    public void SetCurrentSelection(int pageIndex)
    {
        if (pageIndex >= 0 && pageIndex < PageNames.Count)
        {
            PageNameLabel.text = PageNames[pageIndex];
            CurrentPageIndex = pageIndex;
        }
        else
        {
            PageNameLabel.text = string.Empty;
            CurrentPageIndex = 0;
        }
    }

    /// <summary>
    /// Move the grid view so that the selected row is visible (probably because it has become selected by the cursor)
    /// </summary>
    /// <param name="desiredRow">Index of the row that should be visible after the move</param>
    public void SetCurrentRow(int desiredRow)
    {
        bool isTransitioning = false;
        // The grid scrolls only when the target row leaves the window; rows already visible do not
        // move the grid.
        if (desiredRow < currentTopRow)
        {
            currentTopRow = desiredRow;
            isTransitioning = true;
        }
        else if (currentTopRow + ROWS_VISIBLE_AT_ONE_TIME - 1 < desiredRow)
        {
            // Scrolling down puts the target on the bottom visible row, e.g. row 5 with 3 visible
            // sets the top row to 3.
            currentTopRow = desiredRow - (ROWS_VISIBLE_AT_ONE_TIME - 1);
            isTransitioning = true;
        }
        if (isTransitioning)
        {
            // Rows are laid out downward from y = 0.225, so raising the container by topRow *
            // VERT_SPACING brings that row to the top slot.
            float newY = currentTopRow * VERT_SPACING;
            // Cancelling first stops an earlier tween from finishing later and overriding the new
            // target.
            LeanTween.cancel(thumbnailsContainer);
            LeanTween.moveLocalY(thumbnailsContainer, newY, 0.15f);
        }
    }

    /// <summary>
    /// Structure to represent which pages belong where, by material index.
    /// </summary>
    protected struct Section
    {
        public string Name;
        public List<int> PageIndices;
    }
}
