using System;
using System.Data.SqlClient;
using Jaldeto.Common;
using Jaldeto.DataAccess.SqlServer;
using Jaldeto.DataAccess.XmlFile;

namespace Jaldeto.DataAccess
{
    /// <summary>
    /// Base class for the DataAccessLayer protvider. A DataAccessLayer provider inherits from this base class and
    /// implements the methods this class defines.
    /// </summary>
    public abstract class DataAccessBase
    {

        /// <summary>
        /// A connectionstring that represents the used data source.
        /// </summary>
        private String connectionString = null;

        /// <summary>
        /// Gets or sets a connectionscring for accessing a database.
        /// </summary>
        public String ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        /// <summary>
        /// A flag, controlling te required abehvior in case of concurrent client acces.
        /// The value of the property is relevant for the method <see cref="SaveDocument"/>.
        /// </summary>
        private bool overwriteChanges=false;

        /// <summary>
        /// Gets or sets a flag that controls the required behaviour of the provider in the event of
        /// clients accessing the shame database concurrently. 
        /// </summary>
        /// 
        /// <remarks>
        /// The value of this property is relevant for the <seealso cref="SaveDocument"/> method only.
        /// <para>
        /// The verification of the data source status may take place right before the actual update of the store.
        /// If this is found to have changed, two possibilities exist:
        /// </para>
        /// <list type="number">
        /// <item>
        /// <description>The method fails and throws an exception. This is the action of choice if the property is initialized to
        /// the default value false.
        /// </description>
        /// </item>
        /// <item>
        /// <description>The update operation continues and the changes saved to the database overwrite any changes that have been
        /// made meanwhile by another client. This is the action of choice if the property is <c>true</c>
        /// </description>
        /// </item>
        /// </list>
        /// </remarks>
        public bool OverwriteChanges
        {
            get { return overwriteChanges; }
            set { overwriteChanges = value; }
        }

        /// <summary>
        /// Gets or sets whether <see cref="SaveDocument"/> leaves the data source unwritten, as the demo
        /// source keeps its changes in memory.
        /// </summary>
        public bool ReadOnly { get; set; }

        // events -------------------

        #region Progress - progress support for long running operations

        /// <summary>
        /// Raised when a long running operation, such as saving or reading a huge document has made  some progress.
        /// </summary>
        public event ProgressEventHandler Progress;

        /// <summary>
        /// Raises the<see cref="Progress "/> event.
        /// </summary>
        /// <param name="msg">A string containing a message in the current progress context</param>
        /// <param name="progress">A float value representing the relative progress</param>
        /// <returns>Returns <c>false</c> if canceling the operation is requested. </returns>
        internal bool FireProgress(string msg, float progress)
        {
            // With no subscriber nothing can request a cancel, so the operation always continues.
            if (Progress == null)
            {
                return true;
            }

            // All subscribers get the same args object, so the Cancel value left by the last
            // handler decides the result.
            ProgressEventArgs pe = new ProgressEventArgs(msg, progress);
            Progress(this, pe);
            return !pe.Cancel;

        }

        #endregion

        // construction and destruction ------------------
       
      
        /// <summary>
        /// Retrieves a provider for the requested data source.
        /// </summary>
        /// <param name="sourcePath">Specifies the data source.</param>
        /// <param name="checkVersion">If <c>true</c> the database version is checked. Else database version is ignored.</param>
        /// <returns>Returns A <see cref="DataAccessBase"/> that implements an access layer for the actual database.</returns>
        /// <exception cref="ArgumentException">The supplied data source is not supported</exception>
        /// <exception cref="Exception">The database version is incorrect</exception>
        public static DataAccessBase GetDataAccessLayer(DataSourcePath sourcePath, bool checkVersion)
        {
            // Any source type other than MsSql or BiomatrixFile creates no provider, and null is
            // returned.
            DataAccessBase res = null;
            
            if (sourcePath.SourceType == DataSourceType.MsSql)
            {
                res = new SqlDataAccess(sourcePath.Connection);
            }
            else if (sourcePath.SourceType == DataSourceType.BiomatrixFile)
            {
                res = new XmlDataAccess(sourcePath.Connection);
            }

            // The version check runs only on request and only when a provider was created, so a
            // null result never reaches CheckDbVersion.
            if (checkVersion && res!=null)
            {
                CheckDbVersion(res);
            }
            return res;
        }

        /// <summary>
        /// Retrieves a provider for the requested data source and checks the database version.
        /// </summary>
        /// <param name="sourcePath">Specifies the data source.</param>
        /// <returns>Returns A <see cref="DataAccessBase"/> that implements an access layer for the actual database.</returns>
        /// <exception cref="ArgumentException">The supplied data source is not supported</exception>
        /// <exception cref="Exception">The database version is incorrect</exception>
        public static DataAccessBase GetDataAccessLayer(DataSourcePath sourcePath)
        {
            // This overload always checks the version, so a mismatching database throws here
            // instead of returning a provider.
            return GetDataAccessLayer(sourcePath, true);
        }

        /// <summary>
        /// Opens the source without the version check, so a database with the wrong version can
        /// still report its version. An unsupported source type reports 0.0.
        /// </summary>
        public static DbVersionInfo GetDbVersion(DataSourcePath sourcePath)
        {
            DataAccessBase da = GetDataAccessLayer(sourcePath, false);
            if (da != null)
            {
                return da.QueryDbVesion();
            }
            return new DbVersionInfo(0,0);
        }

        /// <summary>
        /// Any version that compares unequal to PlantData.RequiredDbVersion throws an
        /// ApplicationException, a newer one included.
        /// </summary>
        private static void CheckDbVersion(DataAccessBase da)
        {
            DbVersionInfo dbVer = da.QueryDbVesion();
            if (dbVer != PlantData.RequiredDbVersion)
            {
                throw new ApplicationException(String.Format("Invalid database version {0}. The version {1} is required!", dbVer, PlantData.RequiredDbVersion));
            }
        }

        // abstract interface ----------------

        // system variables ----------------------------------------------

        /// <summary>
        /// Retrieves the DbVersionInfo of the database.
        /// </summary>
        /// <returns>Returns the DbVersionInfo of the database.</returns>
        public abstract DbVersionInfo QueryDbVesion();
        #region typed dataset access methods


        /// <summary>
        /// Retrieves the value of a system variable.
        /// <para>
        /// The method does nothing if the variable does not exist.
        /// </para>
        /// </summary>
        /// <param name="name">The name of the variable</param>
        /// <returns>Returns the value or <c>null</c> if the variable does not exist.</returns>
        public abstract string GetSysVar(string name);

        /// <summary>
        /// set the value of a system variable.
        /// <para>
        /// The value is created if the variable does not exist.
        /// </para>
        /// </summary>
        /// <param name="name">The name of the variable</param>
        /// <param name="sValue">value to set</param>
        public abstract void SetSysVar(string name, string sValue);

        /// <summary>
        /// Populates the typed dataset with all data for a given plant.
        /// The dataset must notsContains any data before this operation.
        /// </summary>
        /// <param name="data">The typed dataset that is to be filled.</param>
        /// <param name="plantGuid">Specifies the plant.</param>
        public abstract void LoadDocument(PlantData data, Guid plantGuid);


        /// <summary>
        /// Stores all data contained in the supplied typed dataset to the
        /// data source. Existing plant data will be overwritten.
        /// </summary>
        /// <param name="data">The typed dataset that is to be saved.</param>
        public abstract void SaveDocument(PlantData data);

        /// <summary>
        /// Loads recvals from the data source for the requested plant.
        /// </summary>
        /// <param name="data">The typed dataset to be populated with Recvalues.</param>
        /// <param name="firstDay">Specifies the begining of the date interval</param>
        /// <param name="lastDay">Speciies the last day of the date interval</param>
        /// <param name="vBase">Specifies the value base to be used in loaded recvalues.</param>
        public abstract void LoadRecordedValues(PlantData data, DateTime firstDay, DateTime lastDay, ValueBase vBase);

        /// <summary>
        /// Returns a new table instead of filling a dataset. The XML provider accepts only
        /// ValueBase.Tick and throws NotSupportedException for any other value base.
        /// </summary>
        public abstract PlantData.RecValueDataTable LoadRecordedValues(System.Guid plantGuid, DateTime firstDay, DateTime lastDay, ValueBase vBase);

        /// <summary>
        /// Like LoadRecordedValues, but restricted to one component and one parameter key within
        /// the date interval.
        /// </summary>
        public abstract PlantData.RecValueDataTable LoadRecordedValuesByParamKey(System.Guid plantGuid, DateTime firstDay, DateTime lastDay, ValueBase vBase, int componentId, string paramKey);

        /// <summary>
        /// Saves the modified or new recvalues contained in the supplied typed
        /// dataset to the data source.
        /// </summary>
        /// <param name="data">The typed dataset that is to be saved.</param>
        public abstract void SaveRecordedValues(PlantData data);

        /// <summary>
        /// Writes the rows of a standalone table for the given plant. The XML provider inserts new
        /// keys and updates existing ones.
        /// </summary>
        public abstract void SaveRecordedValues(Guid plantGuid, PlantData.RecValueDataTable table);


        /// <summary>
        /// Deletes all recvalues for the requested plant.
        /// </summary>
        /// <param name="plantGuid">Specifies the plant.</param>
        public abstract void DeleteRecValues(Guid plantGuid);

        /// <summary>
        /// Deletes all recvalues for a date interval for the requested plant.
        /// </summary>
        /// <param name="plantGuid">Specifies the plant.</param>
        public abstract void DeleteRecValues(Guid plantGuid, DateTime firstDay, DateTime lastDay);

        /// <summary>
        /// Callers must handle null. The XML provider always returns null, and the SQL helper
        /// returns null when the plant has no rows.
        /// </summary>
        public abstract byte[] GetLastRecValueStamp(Guid plantGuid);

        #region changeLog

        /// <summary>
        /// On SQL Server, lastDay counts as a whole day, because ChangeLogAccess passes the day
        /// after it to the procedure.
        /// </summary>
        public abstract void LoadChangeLog(PlantData data, DateTime firstDay, DateTime lastDay);

        /// <summary>
        /// Saves the modified or new protocols contained in the supplied typed
        /// dataset to the data source.
        /// </summary>
        /// <param name="data">The typed dataset that is to be saved.</param>
        public abstract void SaveChangeLog(PlantData data);

        /// <summary>
        /// ChangeLogAccess.UpdateChangeLog sends only rows in the Added state to the database.
        /// </summary>
        public abstract void SaveChangeLog(Guid plantGuid, PlantData.ChangeLogDataTable table);


        /// <summary>
        /// Deletes whole changeLog for the requested plant.
        /// </summary>
        /// <param name="plantGuid">Specifies the plant.</param>
        public abstract void DeleteChangeLog(Guid plantGuid);

        /// <summary>
        /// Deletes changeLog from specific date.
        /// </summary>
        /// <param name="plantGuid">Specifies the plant.</param>
        public abstract void DeleteChangeLog(Guid plantGuid, DateTime firstDay);

#endregion changeLog


        /// <summary>
        /// Imports recvalues into the database. 
        /// </summary>
        /// <param name="dtRecValues">The datatable containig all values to be imported.</param>
        /// <param name="plantGuid">Specifies the target plant.</param>
        public abstract void ImportRecValues(PlantData.RecValueDataTable dtRecValues, Guid plantGuid);


        /// <summary>
        /// Loads all protocols frpom the data source.
        /// All protocols for all plants contained in the source are loaded.
        /// </summary>
        /// <param name="data">The typed dataset to be populated with protocols.</param>
        public abstract void LoadProtocols(PlantData data);

        /// <summary>
        /// Saves the modified or new protocols contained in the supplied typed
        /// dataset to the data source.
        /// </summary>
        /// <param name="data">The typed dataset that is to be saved.</param>
        public abstract void SaveProtocols(PlantData data);


        /// <summary>
        /// Creates a plant list containing all plants in the data source.
        /// </summary>
        /// <returns>Returns an instance of <see cref="PlantListDictionary"/>.</returns>
        public abstract PlantListDictionary GetPlantList();

        // plant management -----------------------

        /// <summary>
        /// Deletes the requested plant from the underlaying database.
        /// </summary>
        /// <param name="plantGuid">Specifies the plant.</param>
        public abstract void DeletePlant(Guid plantGuid);

        /// <summary>
        /// Runs the defined script using the database connection provided be this instance.
        /// </summary>
        /// <param name="script">Script containing the database modification instructions. The statements must be separated by the "GO" keyword.</param>
        public abstract void RunDatabaseScript(String script);
     
#endregion
    }
}
