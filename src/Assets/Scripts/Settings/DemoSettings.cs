namespace Assets.Scripts.Settings
{
    /// <summary>Settings for demo events: a custom binder contents page and what the screens show.</summary>
    public class DemoSettings
    {
        public enum CustomTableOfContents
        {
            None,
            Conference
        }

        public CustomTableOfContents CustomToC = CustomTableOfContents.None;
        public string ConferenceToCSectionName = "Conference";
        public bool HideManualWebsiteReference;
        public bool AlwaysShowControlsTutorial;
    }
}
