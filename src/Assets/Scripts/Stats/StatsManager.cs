namespace Assets.Scripts.Stats
{
    /// <summary>Play statistics kept in the stats file; this build records none yet, so the file holds an empty element.</summary>
    public class StatsManager
    {
        public const string STATS_SAVE_PATH = "stats.xml";

        private static StatsManager instance;
        public static StatsManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StatsManager();
                }
                return instance;
            }
        }

        public void Initialize()
        {
            StatsManager saved;
            AbstractFileUtility.Instance.LoadFile<StatsManager>(STATS_SAVE_PATH, out saved, true);
        }

        public void WriteStatsSaveData()
        {
            AbstractFileUtility.Instance.Save<StatsManager>(STATS_SAVE_PATH, this, true);
        }
    }
}
