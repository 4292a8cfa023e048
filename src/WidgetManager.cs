/// <summary>Holds the widgets generated on a bomb's case; this build has no widget kinds.</summary>
public class WidgetManager
{
}
