using System;
using System.IO;
using System.Xml.Serialization;

namespace Jaldeto.Common
{
    /// <summary>
    /// Settings shared by the client and the command-line utility. They are kept in the XML file
    /// JaldetoConfig.xml beside the program files; Load keeps the defaults when there is no file.
    /// </summary>
    public static class JaldetoConfig
    {
        private static readonly string FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "JaldetoConfig.xml");

        private static Sections s_Sections = new Sections();

        public static SystemSection System { get { return s_Sections.System; } }
        public static DatabaseSection Database { get { return s_Sections.Database; } }
        public static DataServiceSection DataService { get { return s_Sections.DataService; } }
        public static JaldetoUtilSection JaldetoUtil { get { return s_Sections.JaldetoUtil; } }

        public static void Load()
        {
            if (!File.Exists(FileName))
                return;
            using (FileStream stream = File.OpenRead(FileName))
            {
                s_Sections = (Sections)new XmlSerializer(typeof(Sections)).Deserialize(stream);
            }
        }

        public static void Save()
        {
            using (FileStream stream = File.Create(FileName))
            {
                new XmlSerializer(typeof(Sections)).Serialize(stream, s_Sections);
            }
        }

        /// <summary>
        /// The content of the file, one element per section.
        /// </summary>
        [XmlRoot("JaldetoConfig")]
        public class Sections
        {
            public SystemSection System = new SystemSection();
            public DatabaseSection Database = new DatabaseSection();
            public DataServiceSection DataService = new DataServiceSection();
            public JaldetoUtilSection JaldetoUtil = new JaldetoUtilSection();
        }

        public class SystemSection
        {
            /// <summary>Length of the observation period of the calculation, in minutes.</summary>
            public int CalcObservPeriod = 60;
            /// <summary>Interval of the recorded values, in minutes.</summary>
            public int RecordingInterval = 10;
            /// <summary>The import definition used last.</summary>
            public int ImportDefId = 1;
            /// <summary>The plant document opened last; empty when there is none.</summary>
            public Guid PlantGuid = Guid.Empty;
        }

        public class DatabaseSection
        {
            public string ConnectionString = "";
        }

        /// <summary>
        /// Folders and file mask of the batch import; imported files are moved to the backup folder
        /// (at most MaxBackupFiles are kept, none deletes them), failed ones to the error folder.
        /// </summary>
        public class DataServiceSection
        {
            public string DataFilePath = "";
            public string DataFileBackupPath = "";
            public string DataFileErrorPath = "";
            public string DataFileFilter = "*.csv";
            public int MaxBackupFiles = 10;
        }

        /// <summary>
        /// The login the command-line utility uses.
        /// </summary>
        public class JaldetoUtilSection
        {
            public string JaldetoUser = "JaldetoUtil";
            public string JaldetoPwd = "";
        }
    }
}
