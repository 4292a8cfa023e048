// Stand-in for the online analytics service, which this build does not have: it sends nothing.

/// <summary>Session analytics; Stop ends the session.</summary>
public class AnalyticsManager
{
    public void Stop()
    {
    }
}
