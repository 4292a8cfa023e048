namespace Assets.Scripts.Configuration
{
    /// <summary>Keeps the namespace that SecondScreenManager imports; nothing in this build lives here.</summary>
    internal static class ConfigurationPlaceholder
    {
    }
}
