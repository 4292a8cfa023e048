using System.Collections.Generic;
using System.Xml.Serialization;
using Assets.Scripts.BombBinder;

namespace Assets.Scripts.Missions
{
    /// <summary>The mission database as read from Resources/MissionDB.xml: the table of contents and every mission.</summary>
    public class MissionDB
    {
        public TableOfContentsMetaData TableOfContents;
        public List<MissionData> Missions;
    }

    /// <summary>One mission as written in the database; MissionManager turns it into a Mission.</summary>
    public class MissionData
    {
        [XmlAttribute]
        public string ID;
        public string DisplayName;
        public string Description;
        public TutorialTypeEnum TutorialType;
        public GeneratorSetting GeneratorSetting;
    }
}
