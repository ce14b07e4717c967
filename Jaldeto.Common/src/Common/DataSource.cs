namespace Jaldeto.Common
{
    /// <summary>
    /// Kind of data source. One thing has several names: MsSql = SqlServer = Database, and
    /// BiomatrixFile = DataFile (a gzip XML plant document).
    /// </summary>
    public enum DataSourceType
    {
        MsSql = 0,
        SqlServer = MsSql,
        Database = MsSql,
        BiomatrixFile = 1,
        DataFile = BiomatrixFile
    }

    /// <summary>
    /// A data source: its kind and its connection (a connection string, or the file path).
    /// </summary>
    public class DataSourcePath
    {
        public DataSourcePath()
        {
        }

        public DataSourcePath(DataSourceType sourceType, string connection)
        {
            this.SourceType = sourceType;
            this.Connection = connection;
        }

        public DataSourceType SourceType { get; set; }

        public string Connection { get; set; }
    }
}
