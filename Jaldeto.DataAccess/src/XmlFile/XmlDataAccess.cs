using System;
using System.Collections.Generic;
using System.Resources;
using System.IO;
using System.Xml;

using Jaldeto.Common;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using ICSharpCode.SharpZipLib.GZip;
using System.Data;
using Obrotro.Framework;


namespace Jaldeto.DataAccess.XmlFile
{
    /// <summary>
    /// Recorded values are read from and written to DataCache, a copy of the whole file that is
    /// loaded once per instance.
    /// </summary>
    class XmlDataAccess:DataAccessBase
    {
        PlantData m_DataCache;

        PlantData DataCache
        {
            get
            {
                // The whole file is loaded on first use. Guid.Empty is passed because LoadDocument
                // reads every plant in the file regardless of the guid.
                if (m_DataCache == null)
                {
                    m_DataCache = new PlantData();
                    this.LoadDocument(m_DataCache, Guid.Empty);
                }
                return m_DataCache;
            }
        }
        // Construction ---------------------
        public XmlDataAccess(String connection)
            : base()
        {
            this.ConnectionString = connection;
        }

        /// <summary>
        /// Called before any data is touched, so an unsupported value base leaves both the cache
        /// and the target unchanged.
        /// </summary>
        private void CheckValueBase(ValueBase vBase)
        {
            if(vBase!=ValueBase.Tick)
            {
                throw new NotSupportedException("Only the ValueBase 'Tick' is supported by the XmlDataAccess provider!");
            }
        }


        #region IDataAccessObject Members

        public override DbVersionInfo QueryDbVesion()
        {
            // A fixed value, independent of the file content. GetDataAccessLayer compares it with
            // PlantData.RequiredDbVersion when the version check is on.
            return new DbVersionInfo(1,2);
        }

        /// <summary>
        /// Retrieves the value of a system variable.
        /// <para>
        /// The method does nothing if the variable does not exist.
        /// </para>
        /// </summary>
        /// <param name="name">The name of the variable</param>
        /// <returns>Returns the value or <c>null</c> if the variable does not exist.</returns>
        public override string GetSysVar(string name)
        {
            // This provider keeps no system variables, so every name reads as missing.
            return null;
        }

        /// <summary>
        /// set the value of a system variable.
        /// <para>
        /// The value is created if the variable does not exist.
        /// </para>
        /// </summary>
        /// <param name="name">The name of the variable</param>
        /// <param name="sValue">value to set</param>
        public override void SetSysVar(string name, string sValue)
        {
          //n.a.
        }

        /// <summary>
        /// Populates the typed dataset with all data for a given plant.
        /// The dataset must notsContains any data before this operation.
        /// </summary>
        /// <param name="data">The typed dataset that is to be filled.</param>
        /// <param name="plantGuid">Specifies the plant.</param>
        public override void LoadDocument(PlantData data, Guid plantGuid)
        {
            // unzip stream

            using (Stream stream = new GZipInputStream(File.OpenRead(this.ConnectionString)))
            {
                // ConnectionString holds the file path here, and the file is read as a gzip
                // stream. DTDs are prohibited and no resolver is set, so the XML cannot pull in
                // external entities or documents.
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    data.ReadXml(reader);
                }
            }
            // Loaded rows become Unchanged rather than Added, so later change tracking sees only
            // edits made after loading.
            data.AcceptChanges();
        }


        /// <summary>
        /// Stores all data contained in the supplied typed dataset to the
        /// data source. Existing plant data will be overwritten.
        /// </summary>
        /// <param name="data">The typed dataset that is to be saved.</param>
        public override void SaveDocument(PlantData data)
        {
            // Written as LoadDocument reads it: gzip-compressed PlantData XML.
            if (!ReadOnly)
            {
                using (Stream stream = new GZipOutputStream(File.Create(this.ConnectionString)))
                {
                    data.WriteXml(stream);
                }
            }
            data.AcceptChanges();
        }

        /// <summary>
        /// Loads recvals from the data source for the requested plant.
        /// </summary>
        /// <param name="data">The typed dataset to be populated with Recvalues.</param>
        /// <param name="firstDay">Specifies the begining of the date interval</param>
        /// <param name="lastDay">Speciies the last day of the date interval</param>
        /// <param name="vBase">Specifies the value base to be used in loaded recvalues.</param>
        public override void LoadRecordedValues(PlantData data, DateTime firstDay, DateTime lastDay, ValueBase vBase)
        {
            CheckValueBase(vBase);
            // The target is cleared first, so repeated calls replace the rows instead of appending
            // them.
            data.RecValue.Clear();

            // Both bounds are inclusive and compared with their time of day. A lastDay at midnight
            // excludes values recorded later on that day. The filter has no plant condition.
            string sel = String.Format("RecDate >= {0} AND RecDate <= {1}", StringUtil.AdoDateTimeExpression(firstDay), StringUtil.AdoDateTimeExpression(lastDay));

            foreach (PlantData.RecValueRow row in DataCache.RecValue.Select(sel))
            {
                // The copies enter the target table in the Added state.
                data.RecValue.Rows.Add((object[])row.ItemArray.Clone());
            }
        }

        /// <summary>
        /// Saves the modified or new recvalues contained in the supplied typed
        /// dataset to the data source.
        /// </summary>
        /// <param name="data">The typed dataset that is to be saved.</param>
        public override void SaveRecordedValues(PlantData data)
        {
            // Uses the first plant row, and throws if data contains no plant row.
            SaveRecordedValues(data.Plant[0].PlantGuid, data.RecValue);
        }

        #endregion


        #region IDataAccessObject Members


        public override PlantData.RecValueDataTable LoadRecordedValuesByParamKey(Guid plantGuid, DateTime firstDay, DateTime lastDay, ValueBase vBase, int componentId, string paramKey)
        {
            CheckValueBase(vBase);
            PlantData.RecValueDataTable table = new PlantData.RecValueDataTable();
            // Single quotes are doubled so the key stays inside the filter literal; for example,
            // a'b becomes 'a''b'.
            string escapedKey = paramKey != null ? paramKey.Replace("'", "''") : null;
            string sel = String.Format("ParamKey = '{0}' AND ComponentId = {1} AND RecDate >= {2} AND RecDate <= {3}", escapedKey, componentId, StringUtil.AdoDateTimeExpression(firstDay), StringUtil.AdoDateTimeExpression(lastDay));

            foreach (PlantData.RecValueRow row in DataCache.RecValue.Select(sel))
            {
                // DataTable string comparison follows the table's CaseSensitive setting, which is
                // off by default. This exact comparison drops keys that differ only in case.
                if (row.ParamKey == paramKey)
                {
                    table.Rows.Add((object[])row.ItemArray.Clone());
                }
            }

            return table;
        }

        #endregion

        #region IDataAccessObject Members


        public override void SaveRecordedValues(Guid plantGuid, PlantData.RecValueDataTable table)
        {
            PlantData.RecValueRow row;
            foreach (PlantData.RecValueRow srcrow in table.Select())
            {

                // Upsert on (ParamKey, ComponentId, RecDate). A key repeated in the source table
                // updates the row added earlier in the loop, so the last occurrence wins.
                row = DataCache.RecValue.FindByPrimaryKeys(srcrow.ParamKey, srcrow.ComponentId, srcrow.RecDate);
                Boolean newRow=row==null;
                if (row == null)
                {
                 row= DataCache.RecValue.NewRecValueRow();
                 row.ParamKey = srcrow.ParamKey;
                 row.ComponentId = srcrow.ComponentId;
                 row.RecDate = srcrow.RecDate;
                }
                // Only these five columns are copied. The key columns are set only on new rows.
                row["ImportBatchId"] = srcrow["ImportBatchId"];
                row["OrgValue"] = srcrow["OrgValue"];
                row["NumValue"] = srcrow["NumValue"];
                row["NumUncert"] = srcrow["NumUncert"];
                row["Period"] = srcrow["Period"];

                // The row is added only after all its values are filled, so it is complete when it
                // enters the table.
                if(newRow)
                {
                    DataCache.RecValue.AddRecValueRow(row);
                }
            }
            // The whole cache becomes Unchanged, including rows changed by earlier delete calls.
            DataCache.AcceptChanges();
        }

        public override void DeleteRecValues(Guid plantGuid)
        {
            // Removes the recorded values of every plant in the file, not only the given one.
            DataCache.RecValue.Clear();
        }

        public override void DeleteRecValues(Guid plantGuid, DateTime firstDay, DateTime lastDay)
        {

            string sel = String.Format("RecDate >= {0} AND RecDate <= {1}", StringUtil.AdoDateTimeExpression(firstDay), StringUtil.AdoDateTimeExpression(lastDay));

            // Select returns an array, so removing rows while looping over it does not disturb the
            // enumeration.
            foreach (PlantData.RecValueRow row in DataCache.RecValue.Select(sel))
            {
                DataCache.RecValue.Rows.Remove(row);
            }
        }

        /// <summary>
        /// The file keeps no stamps.
        /// </summary>
        public override byte[] GetLastRecValueStamp(Guid plantGuid)
        {
            return null;
        }


        #endregion

        #region IDataAccessObject Members

        public override PlantData.RecValueDataTable LoadRecordedValues(Guid plantGuid, DateTime firstDay, DateTime lastDay, ValueBase vBase)
        {
            CheckValueBase(vBase);
            PlantData.RecValueDataTable table = new PlantData.RecValueDataTable();
            string sel = String.Format("RecDate >= {0} AND RecDate <= {1}", StringUtil.AdoDateTimeExpression(firstDay), StringUtil.AdoDateTimeExpression(lastDay));

            foreach (PlantData.RecValueRow row in DataCache.RecValue.Select(sel))
            {
                table.Rows.Add((object[])row.ItemArray.Clone());
            }

            return table;

        }

        #endregion

        #region IDataAccessObject Members

        public override void ImportRecValues(PlantData.RecValueDataTable dtRecValues, Guid plantGuid)
        {
            // Import uses the same upsert as SaveRecordedValues.
            SaveRecordedValues(plantGuid, dtRecValues);
        }

        #endregion

        #region IDataAccessObject Members

        public override void LoadProtocols(PlantData data)
        {
            // data.Protocol is not cleared first, so a second call adds the same rows again.
            foreach (PlantData.ProtocolRow row in this.DataCache.Protocol.Select())
            {
                data.Protocol.Rows.Add((object[])row.ItemArray.Clone());
            }
        }

        public override void SaveProtocols(PlantData data)
        {
          //n.a.
        }


        #endregion

        #region IDataAccessObject Members


        public override PlantListDictionary GetPlantList()
        {
            PlantListDictionary res = new PlantListDictionary();
            // Lists every plant in the file. A missing or null Name or Description becomes an
            // empty string, whereas the SQL loader uses Resources.NoPlantName for a missing name.
            foreach (PlantData.PlantRow row in DataCache.Plant)
            {
                PlantListItem item = new PlantListItem();
                item.PlantGuid = row.PlantGuid;

                PlantData.PropertyRow propRow = DataCache.Property.GetByPlantKey(item.PlantGuid, "Name");
                if (propRow != null && !propRow.IsPropValueNull())
                {
                    item.Name = propRow.PropValue;
                }
                else
                {
                    item.Name = String.Empty;
                }

                propRow = DataCache.Property.GetByPlantKey(item.PlantGuid, "Description");
                if (propRow != null && !propRow.IsPropValueNull())
                {
                    item.Description = propRow.PropValue;
                }
                else
                {
                    item.Description = String.Empty;
                }
                res.Add(item.PlantGuid, item);
            }


            return res;
        }

        public override void DeletePlant(Guid plantGuid)
        {
          //n.a.
        }

        public override void RunDatabaseScript(String script)
        {
        }

        #endregion

        #region IDataAccessObject Members

        public override void LoadChangeLog(PlantData data, DateTime firstDay, DateTime lastDay)
        {
            //n.a.
        }

        public override void SaveChangeLog(PlantData data)
        {
          //n.a.
        }

        #endregion

        #region IDataAccessObject Members


        public override void SaveChangeLog(Guid plantGuid, PlantData.ChangeLogDataTable table)
        {
          //n.a.
        }

        public override void DeleteChangeLog(Guid plantGuid)
        {
          //n.a.
        }

        public override void DeleteChangeLog(Guid plantGuid, DateTime firstDay)
        {
          //n.a.
        }

        #endregion
    }


}
