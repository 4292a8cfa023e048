/*
 * Holds the demo settings behind a singleton created on first use. Settings starts as defaults,
 * and Initialize replaces it with demoSettings.xml, loaded through AbstractFileUtility.Instance,
 * when that load succeeds.
 */
using Assets.Scripts.Settings;
using log4net;

namespace Assets.Scripts
{
    /// <summary>Holds the demo settings, read from demoSettings.xml when it exists.</summary>
    public class DemoManager
    {
        public const string DEMO_SETTINGS_PATH = "demoSettings.xml";
        protected static ILog logger = LogManager.GetLogger(typeof(DemoManager));

        private static DemoManager instance;
        public static DemoManager Instance
        {
            get { return instance ?? (instance = new DemoManager()); }
        }

        public DemoSettings Settings { get; protected set; } = new DemoSettings();

        public void Initialize()
        {
            DemoSettings settings;
            // With persistent true, the file is looked for under Application.persistentDataPath.
            if (AbstractFileUtility.Instance.LoadFile<DemoSettings>(DEMO_SETTINGS_PATH, out settings, true))
            {
                Settings = settings;
                logger.Info("Demo settings loaded.");
            }
            else
            {
                // A failed load resets to fresh defaults and drops any settings an earlier
                // Initialize loaded.
                Settings = new DemoSettings();
                logger.Info("No demo settings, using defaults.");
            }
        }
    }
}
