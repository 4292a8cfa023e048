using System.Collections.Generic;
using System.Linq;

namespace Assets.Scripts.Records
{
    /// <summary>Keeps the played rounds (records file) and the round just played.</summary>
    public class RecordManager
    {
        public const string RECORDS_SAVE_PATH = "records.xml";

        private static RecordManager instance;
        public static RecordManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RecordManager();
                }
                return instance;
            }
        }

        protected List<GameRecord> records = new List<GameRecord>();
        protected GameRecord currentRecord;

        public void Initialize()
        {
            if (!AbstractFileUtility.Instance.LoadFile<List<GameRecord>>(RECORDS_SAVE_PATH, out records, true))
            {
                records = new List<GameRecord>();
            }
        }

        public GameRecord GetCurrentRecord()
        {
            return currentRecord;
        }

        /// <summary>Keeps the round, makes it the current record and writes the records file.</summary>
        public void AddRecord(GameRecord record)
        {
            records.Add(record);
            currentRecord = record;
            WriteRecordsSaveData();
        }

        /// <summary>A defuse with more time left than every other defuse of the same mission.</summary>
        public bool IsBestRecord(GameRecord record)
        {
            return record.Result == GameResultEnum.Defused && records.All(r => r == record || r.MissionID != record.MissionID ||
                r.Result != GameResultEnum.Defused || r.TimeRemaining < record.TimeRemaining);
        }

        public bool IsMissionCompleted(string missionID)
        {
            return records.Any(r => r.MissionID == missionID && r.Result == GameResultEnum.Defused);
        }

        public void WriteRecordsSaveData()
        {
            AbstractFileUtility.Instance.Save<List<GameRecord>>(RECORDS_SAVE_PATH, records, true);
        }
    }
}
