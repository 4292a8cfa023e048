/*
 * Keeps the player's unlocked bomb classes and tutorial flags, and stores the whole object as the
 * progression file. Initialize loads the saved copy into a separate instance and copies its fields
 * over. Each Record method changes a field and writes the file at once, so progress survives a
 * crash right after it.
 */
using System.Collections.Generic;
using Assets.Scripts.Manual;

namespace Assets.Scripts.Progression
{
    /// <summary>The player's progress: unlocked bomb classes and finished tutorials. Its public fields are the progression file.</summary>
    public class ProgressionManager
    {
        public const string PROGRESSION_SAVE_PATH = "progression.xml";

        private static ProgressionManager instance;
        public static ProgressionManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Made on first access; until Initialize runs, the fields keep their defaults:
                    // an empty list and both flags false.
                    instance = new ProgressionManager();
                }
                return instance;
            }
        }

        public List<string> UnlockedBombClasses = new List<string>();
        public bool WatchedGameOverview;
        public bool CompletedControlsTutorial;

        public void Initialize()
        {
            ProgressionManager saved;
            // When LoadFile reports failure, a fresh instance supplies the defaults instead, so
            // the fields are never left unset.
            if (!AbstractFileUtility.Instance.LoadFile<ProgressionManager>(PROGRESSION_SAVE_PATH, out saved, true))
            {
                saved = new ProgressionManager();
            }
            // The loaded list itself is taken over, not copied, so the saved instance and this one
            // share it.
            UnlockedBombClasses = saved.UnlockedBombClasses;
            WatchedGameOverview = saved.WatchedGameOverview;
            CompletedControlsTutorial = saved.CompletedControlsTutorial;
        }

        public bool HasUnlockedCurrentBombClass()
        {
            // True only when the saved list holds the exact string of the manual classification
            // this build needs.
            return UnlockedBombClasses.Contains(ManualMetaData.BOMB_CLASSIFICATION);
        }

        public bool HasWatchedGameOverview()
        {
            return WatchedGameOverview;
        }

        public bool HasCompletedControlsTutorial()
        {
            return CompletedControlsTutorial;
        }

        /// <summary>The Record methods write the progression file at once.</summary>
        public void RecordUnlockedBombClass(string bombClass)
        {
            // A class that is already unlocked is not added a second time, so the list holds each
            // class once.
            if (!UnlockedBombClasses.Contains(bombClass))
            {
                UnlockedBombClasses.Add(bombClass);
            }
            // The file is written even when nothing changed, so recording an old class still
            // rewrites it.
            WriteProgressionSaveData();
        }

        public void RecordWatchedGameOverview()
        {
            WatchedGameOverview = true;
            WriteProgressionSaveData();
        }

        public void RecordCompletedControlsTutorial()
        {
            CompletedControlsTutorial = true;
            WriteProgressionSaveData();
        }

        public void WriteProgressionSaveData()
        {
            // Saves this instance, so every public field here becomes part of the progression
            // file.
            AbstractFileUtility.Instance.Save<ProgressionManager>(PROGRESSION_SAVE_PATH, this, true);
        }
    }
}
