/*
 * Holds serializable table-of-contents data as a list of sections, each with its mission IDs in
 * display order. AddSection numbers sections from 1 using the current count. Copy builds a new
 * list that holds the same section objects, so changes made to a section through the copy also
 * appear in the source.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.BombBinder
{
    [Serializable]
    public class SectionMetaData
    {
        public string Title;
        public int SectionNum;
        public List<string> MissionIDs;
        /// <summary>
        /// How many missions of the previous section must be completed before this section unlocks.
        /// </summary>
        public int PreviousSectionCompletionCountRequiredBeforeUnlock;

        /// <summary>
        /// This flag is not kept by serialization, so it has to be set at runtime after loading.
        /// </summary>
        [NonSerialized]
        public bool IsUnlocked;
    }

    [Serializable]
    public class TableOfContentsMetaData
    {
        public List<SectionMetaData> Sections;

        public TableOfContentsMetaData()
        {
            Sections = new List<SectionMetaData>();
        }

        public void AddSection(string title, List<string> missionIDs, bool isDebug = false)
        {
            // SectionNum is one-based: the first section added gets 1 and the third gets 3.
            SectionMetaData curSection = new SectionMetaData()
            {
                SectionNum = Sections.Count + 1,
                Title = title,
                MissionIDs = missionIDs
            };
            Sections.Add(curSection);
        }

        public TableOfContentsMetaData Copy()
        {
            // The copy is shallow: the list is new but its SectionMetaData entries are shared, so
            // setting IsUnlocked on a copied section also changes the original.
            return new TableOfContentsMetaData()
            {
                Sections = new List<SectionMetaData>(Sections)
            };
        }
    }
}
