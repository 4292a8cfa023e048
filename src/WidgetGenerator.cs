using System.Collections.Generic;
using UnityEngine;

/// <summary>Fills a bomb's widget areas; this build has no widget kinds, so it places nothing.</summary>
public class WidgetGenerator : MonoBehaviour
{
    protected List<Transform> widgetAreas;

    public void Init(List<Transform> widgetAreas)
    {
        this.widgetAreas = widgetAreas;
    }

    public void GenerateWidgets(WidgetManager widgetManager)
    {
    }
}
