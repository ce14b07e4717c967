/*
 * Base for facade services that holds the caller's permissions and opens a data access layer
 * lazily. Demo permissions get one read-only data-file layer shared by all instances. Other
 * permissions get a per-instance database layer built from the configured connection string.
 * Progress events from the data layer are raised again on this object, and a cancel from any
 * subscriber is passed back to the data layer.
 */
using System;
using System.IO;
using System.Reflection;

namespace Jaldeto.Facade
{
	using Jaldeto.Common;
	using Jaldeto.DataAccess;

	public class SystemBase
	{
		/// <summary>
		/// Static, so the first demo instance creates it and later demo instances reuse it; the
		/// progress handler attached to it belongs to the instance that created it.
		/// </summary>
		private static DataAccessBase demoDataAccess = null;

		private DataAccessBase dataAccessLayer = null;
		protected Permissions perms = null;

		internal SystemBase(Permissions perms)
		{
			if (perms == null)
				throw new ArgumentException("Es muss ein Berechtigungsobjekt übergeben werden!", "perms");
			this.perms = perms;
		}

		protected DataAccessBase DataAccessLayer
		{
			get
			{
				if (perms.IsDemoVersion)
				{
					if(demoDataAccess == null)
					{
						demoDataAccess = DataAccessBase.GetDataAccessLayer(new DataSourcePath() { SourceType = DataSourceType.DataFile, Connection = GetDemoFileTemplate() });
						demoDataAccess.Progress += new Jaldeto.Common.ProgressEventHandler(DataAccess_Progress);
						demoDataAccess.ReadOnly = true;
					}
					return demoDataAccess;
				}
				if (dataAccessLayer == null)
				{
					DataSourcePath source = new DataSourcePath();
					source.SourceType = perms.IsDemoVersion ? DataSourceType.DataFile : DataSourceType.Database;
					source.Connection = perms.IsDemoVersion ? GetDemoFileTemplate() : JaldetoConfig.Database.ConnectionString;
					dataAccessLayer = DataAccessBase.GetDataAccessLayer(source);
					dataAccessLayer.Progress += new Jaldeto.Common.ProgressEventHandler(DataAccess_Progress);
				}
				return dataAccessLayer;
			}
		}

		private string GetDemoFileTemplate()
		{
			// The demo file is looked up as Testdata\demo.dat in the folder of the assembly that
			// holds the runtime type.
			return Path.Combine(Path.GetDirectoryName(this.GetType().Assembly.Location), @"Testdata\demo.dat");
		}
		protected DataAccessBase TemplateAccess(string filePath)
		{
			return DataAccessBase.GetDataAccessLayer(new DataSourcePath() { SourceType = DataSourceType.DataFile, Connection = filePath });
		}

		public event Jaldeto.Common.ProgressEventHandler Progress;
		private void DataAccess_Progress(object sender, ProgressEventArgs args)
		{
			// A cancel from a subscriber is copied back so the data layer can stop.
			if (!FireProgress(args.Message, args.Progress))
				args.Cancel = true;
		}
		private bool FireProgress(string msg, float progress)
		{
			// With no subscribers, the operation is never cancelled.
			if (Progress == null)
				return true;
			ProgressEventArgs args = new ProgressEventArgs(msg, progress);
			Progress(this, args);
			return !args.Cancel;
		}

		public static string ApplicationId
		{
			get { return Jaldeto.DataAccess.LogConfig.Current.AppID; }
			set { Jaldeto.DataAccess.LogConfig.Current.AppID = value; }
		}

	}
}
