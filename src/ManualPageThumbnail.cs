using UnityEngine;

/// <summary>
/// Selectable thumbnail image associated with a full manual page.
/// </summary>
public class ManualPageThumbnail : MonoBehaviour
{
    public string DisplayText;
    public int Index;  //index in the InteractiveManual's materials array
    //Row of the grid this thumbnail is in, for scrolling purposes
    public int RowIndex;

    protected InteractiveManualGridView gridViewParent;

    public void SetGridViewParent (InteractiveManualGridView gridView)
    {
        this.gridViewParent = gridView;
    }

    public void SetMaterial(Material mat)
    {
        this.GetComponent<Renderer>().sharedMaterial = mat;
    }

    public bool OnInteract()
    {
        return gridViewParent.SwitchToLargeManualPageView();
    }

    /// <summary>
    /// The label and current index are updated before the scroll, so the name shows even while the
    /// grid is still moving.
    /// </summary>
    public void OnSelect()
    {
        gridViewParent.SetCurrentSelection(Index);
        gridViewParent.SetCurrentRow(RowIndex);
    }
}
