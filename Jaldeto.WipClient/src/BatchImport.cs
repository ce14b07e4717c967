/*
 * Imports data files found in a configured folder into the current plant document, one file at a
 * time. ImportAllFiles takes a snapshot of the matching file names and hands each one to DoImport.
 * DoImport checks that it can open the file exclusively, reads its records through a cached import
 * processor, stores them through the plant document system, and then backs up, deletes or moves
 * the file to the error folder depending on the result. Each finished or failed file produces a
 * trace message, and each processed result also adds a protocol row that is saved at once. The
 * isImportActive flag is shared by the loop and CancelImport, so a cancel takes effect after the
 * file currently being processed.
 */
namespace Jaldeto.WipClient
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;

    using Jaldeto.Common;
    using static Jaldeto.Common.PlantData;
    using Jaldeto.Facade;
    using Jaldeto.Facade.ImportExport;
    using Obrotro.Framework;

    using StrRes = Jaldeto.WipClient.Properties.StringResources;

    /// <summary>
    /// Implements import of data files.
    /// </summary>
    internal class BatchImport
    {
        #region Fields
        /// <summary>
        /// True only while ImportAllFiles is running its loop; CancelImport clears it to stop the
        /// loop after the current file.
        /// </summary>
        private bool isImportActive = false;
        /// <summary>
        /// Cached processor built on first use by the ImportProcessor getter; null means it must be
        /// rebuilt, for example after Reset.
        /// </summary>
        private IImport importProcessor = null;
        /// <summary>
        /// Plant document system used both to store imported record values and to load and save the
        /// protocol rows.
        /// </summary>
        private PlantDocumentSystem ps = null;
        /// <summary>
        /// Captured once when the importer is constructed.
        /// </summary>
        private WipClient app = WipClient.Current;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public BatchImport()
        {
            // The protocols of the current document are loaded once here; AddImportProtocol later
            // adds rows to the document's protocol and saves them through this same object.
            this.ps = app.PlantDocSystem;
            this.ps.LoadProtocols(app.Document);
            this.Reset();
            // The processor is bound to the document it was made for; a document change drops it.
            app.DocumentChanged += (s, e) => this.Reset();
        }

        /// <summary>
        /// Reset the importer.
        /// </summary>
        public void Reset()
        {
            // Dropping the processor forces CreateImportProcessor to run again on the next file,
            // so the processor is bound to whatever document is current then.
            this.importProcessor = null;
            // Also stops a running ImportAllFiles loop after its current file.
            this.isImportActive = false;
        }

        /// <summary>
        /// Imports all data files from the configured folder(s).
        /// </summary>
        public void ImportAllFiles()
        {
            try
            {
                // Set before listing the folder so that CancelImport can stop the loop below.
                this.isImportActive = true;

                // Get *all* file names for the configured wildcard filter
                string[] files = Directory.GetFiles(JaldetoConfig.DataService.DataFilePath,
                    JaldetoConfig.DataService.DataFileFilter, SearchOption.TopDirectoryOnly);

                // The list is taken once, so files that arrive during the run are picked up only
                // by a later call.
                foreach (string fileName in files)
                {
                    // DoImport handles its own errors, so one bad file does not end the loop.
                    this.DoImport(fileName);

                    // Checked after each file, so a cancel never interrupts a file that is halfway
                    // through import.
                    if (this.isImportActive == false)
                    {
                        break;
                    }
                }
            }
            catch (DirectoryNotFoundException)
            {
                // A missing import folder is reported as a message, not as a traced exception.
                this.ShowMessage(MessageType.Error, StrRes.ExNoImportFolder, JaldetoConfig.DataService.DataFilePath);
            }
            catch (Exception ex)
            {
                // Any other failure while listing the folder, such as access errors, is traced
                // with the folder path.
                FWTrace.TraceException(ex,
                    StrRes.ExImportFolderAccess + " '" + JaldetoConfig.DataService.DataFilePath + "'");
            }
            finally
            {
                // Cleared on every exit path, so IsImportActive reads false once the call returns.
                this.isImportActive = false;
            }
        }

        /// <summary>
        /// Cancel the import of many files.
        /// </summary>
        public void CancelImport()
        {
            // Only stops ImportAllFiles; the file currently in DoImport still completes.
            this.isImportActive = false;
        }

        /// <summary>
        /// Gets the flag indicating if an importing is active.
        /// </summary>
        public bool IsImportActive
        {
            get { return this.isImportActive; }
        }

        #region Others
        /// <summary>
        /// Gets the import processor needed to handle the import.
        /// </summary>
        private IImport ImportProcessor
        {
            get
            {
                // Built lazily so that no document or import definition is needed until a file is
                // actually imported.
                if (this.importProcessor == null)
                {
                    this.importProcessor = this.CreateImportProcessor();
                }

                return this.importProcessor;
            }
        }

        /// <summary>
        /// Creates an import processor needed to handle the import.
        /// </summary>
        private IImport CreateImportProcessor()
        {
            // Each exception thrown here reaches the catch block in DoImport, which reports it and
            // moves the file to the error folder.
            if (this.app.Document == null)
            {
                throw new InvalidOperationException(StrRes.ExImpProcNoDoc);
            }

            // The import definition is chosen by the ImportDefId from the system configuration; if
            // no row has that id, the exception below names the id and the configuration file.
            ImportDefinitionRow importDef = this.app.Document.ImportDefinition.FindByImportDefId(JaldetoConfig.System.ImportDefId);

            if (importDef == null)
            {
                throw new InvalidOperationException(String.Format(StrRes.ExNoImpRefRecord, "ImportDefId", JaldetoConfig.System.ImportDefId, "JaldetoConfig.xml"));
            }

            // The module manager builds the processor type named by the definition's
            // ImportDefType; a null result means no such type could be created.
            ModuleManager mm = new ModuleManager();
            IImport ip = mm.CreateImportProcessor(importDef.ImportDefType);

            if (ip == null)
            {
                throw new InvalidOperationException(String.Format(StrRes.ExCreateImpProc, importDef.ImportDefType));
            }

            // The processor is initialized with the document and definition before its DataSource
            // is set in DoImport.
            ip.Init(this.app.Document, importDef);

            return ip;
        }

        /// <summary>
        /// Imports the data file provides as the parameter.
        /// </summary>
        /// <param name="filePath">Path to the file to import.</param>
        private void DoImport(string filePath)
        {
            string fileName = Path.GetFileName(filePath);
            // Shows a status entry for this file; the finally block passes progInfo back to
            // ShowStatus once the file is done.
            ProgressInfo progInfo = this.app.ShowStatus(String.Format(StrRes.ImportingFile, fileName), 0.1);

            try
            {
                // A missing or locked file is skipped without being moved, so it stays in the
                // import folder for a later run.
                if (this.CheckExclusiveAccess(filePath) == false)
                {
                    return;
                }

                // The processor is reused for every file; only its data source changes.
                this.ImportProcessor.DataSource = filePath;
                RecValueDataTable recValueTable = new RecValueDataTable();
                ImportResult importRes = this.ImportProcessor.QueryRecValues(recValueTable);
                int totalWarnings, totalErrors, warningRecs;
                // Counts errors and warnings from the result; only warningRecs is used below, to
                // choose the message text.
                string logEntry = ImportProtocol.BuildLogEntry(importRes, out totalErrors, out warningRecs, out totalWarnings);

                // OkWithError still counts as success, so the records that were read are stored
                // and the file is not sent to the error folder.
                if (importRes.ResultCode == ResultCode.Ok ||
                    importRes.ResultCode == ResultCode.OkWithError)
                {
                    // Records are stored before the file is moved or deleted; if storing throws,
                    // the catch block moves the file to the error folder instead.
                    ps.ImportRecValues(app.Document.Key, recValueTable);

                    // A positive MaxBackupFiles keeps a copy in the backup folder; zero or less
                    // deletes the imported file.
                    if (JaldetoConfig.DataService.MaxBackupFiles > 0)
                    {
                        this.MoveToBackupDir(filePath, JaldetoConfig.DataService.MaxBackupFiles);
                    }
                    else
                    {
                        this.DeleteImportedFile(filePath);
                    }

                    // The message names how many records had warnings when there were any.
                    if (warningRecs > 0)
                    {
                        this.ShowMessage(MessageType.Info, StrRes.ImpRecsFromFileWithWarmings, fileName, importRes.RecordsImported, warningRecs);
                    }
                    else
                    {
                        this.ShowMessage(MessageType.Info, StrRes.ImpRecsFromFile, fileName, importRes.RecordsImported);
                    }

                    this.AddImportProtocol(String.Format(StrRes.Imported, fileName), importRes, logEntry);
                    // Raised after the protocol row is saved, so listeners see the new record
                    // values.
                    app.FireRecValuesChanged();
                }
                else
                {
                    // Any other result code leaves no records stored; the file goes to the error
                    // folder, and that folder is named in the message.
                    this.ShowMessage(MessageType.Error, StrRes.MsgImportErrors,
                        JaldetoConfig.DataService.DataFileErrorPath);
                    this.MoveToErrorDir(filePath);
                    // The protocol text uses the first message in the result whose level is Error.
                    this.AddImportProtocol(String.Format(StrRes.ImportError, importRes.Messages.Find(m => m.Level == MessageLevel.Error).Text), importRes, logEntry);
                }
            }
            catch (Exception ex)
            {
                // Unexpected failures, including those from CreateImportProcessor, are reported
                // with the full exception text and move the file to the error folder.
                this.ShowMessage(MessageType.Error, StrRes.ExImportFile,
                    filePath, ex.ToString());
                this.MoveToErrorDir(filePath);
            }
            finally
            {
                // Runs on every path, including the early return after a failed access check.
                this.app.ShowStatus(progInfo);
            }
        }

        /// <summary>
        /// Deletes the file provided as the parameter.
        /// </summary>
        /// <param name="fileName">The full path file name.</param>
        private void DeleteImportedFile(string fileName)
        {
            try
            {
                // A failure here is reported but not rethrown, so the import still counts as done
                // and the protocol row is still written.
                File.Delete(fileName);
            }
            catch (Exception ex)
            {
                this.ShowMessage(MessageType.Error, StrRes.ExDeleteImportedFile, Path.GetFileName(fileName), ex.ToString());
            }
        }

        /// <summary>
        /// Moves the file provided as the parameter to the backup folder.
        /// </summary>
        /// <param name="fileName">The full path file name.</param>
        /// <param name="maxBackupFiles">Max number of back-up files to keep.</param>
        private void MoveToBackupDir(string fileName, int maxBackupFiles)
        {
            // DoImport already calls this only for a positive count; with zero or less, this
            // method does nothing.
            if (maxBackupFiles <= 0)
            {
                return;
            }

            if (Directory.Exists(JaldetoConfig.DataService.DataFileBackupPath) == false)
            {
                try
                {
                    // If the backup folder cannot be created, the file stays where it is and an
                    // error is reported.
                    Directory.CreateDirectory(JaldetoConfig.DataService.DataFileBackupPath);
                }
                catch
                {
                    this.ShowMessage(MessageType.Error, StrRes.CantMoveToBckFolder,
                        JaldetoConfig.DataService.DataFileBackupPath, Path.GetFileName(fileName));
                    return;
                }
            }

            try
            {
                // One slot is left for the file about to arrive. Example: MaxBackupFiles 5 gives
                // maxCount 4, so a folder with 6 files loses its 2 oldest and then holds 5 after
                // the move.
                this.LimitFileCount(JaldetoConfig.DataService.DataFileBackupPath, maxBackupFiles - 1);
                string destFileName = Path.Combine(JaldetoConfig.DataService.DataFileBackupPath, Path.GetFileName(fileName));
                // A unique name is taken so that an earlier backup with the same name is not
                // overwritten.
                destFileName = FileSystem.GetUniqueFileName(destFileName);
                File.Move(fileName, destFileName);
            }
            catch (Exception ex)
            {
                // If pruning or the move throws, the file stays in the import folder and only this
                // message is left.
                this.ShowMessage(MessageType.Error, StrRes.ExMoveToBckFolder, Path.GetFileName(fileName), ex.ToString());
            }
        }

        /// <summary>
        /// Limit the file count of the files in the folder provided as the parameter.
        /// </summary>
        /// <param name="dir">The full path folder name.</param>
        /// <param name="maxCount">Max file count</param>
        private void LimitFileCount(string dir, int maxCount)
        {
            // A negative count disables pruning.
            if (maxCount < 0)
            {
                return;
            }

            DirectoryInfo dirInfo = new DirectoryInfo(dir);
            // Every file in the folder is counted, not only files that match the data file filter.
            FileInfo[] fileInfos = dirInfo.GetFiles("*.*", SearchOption.TopDirectoryOnly);

            if (fileInfos.Length <= maxCount)
            {
                return;
            }

            Comparison<FileInfo> compare = new Comparison<FileInfo>(this.CompareDate);
            List<FileInfo> fiList = new List<FileInfo>(fileInfos);
            // CompareDate sorts by creation time with the oldest first, so the loop below deletes
            // the oldest files.
            fiList.Sort(compare);
            // Example: 7 files with maxCount 4 gives maxDelete 3.
            int maxDelete = fiList.Count - maxCount;

            for (int i = 0; i < maxDelete; i++)
            {
                // An exception from a failed delete leaves this method at once and is caught by
                // MoveToBackupDir.
                fiList[i].Delete();
            }
        }

        /// <summary>
        /// Compares two file infos for the IComparer interface.
        /// </summary>
        /// <param name="i1">FileInfo 1.</param>
        /// <param name="i2">FileInfo 2.</param>
        private int CompareDate(FileInfo i1, FileInfo i2)
        {
            // Null entries sort before any file; two nulls are equal.
            if ((i1 == null) && (i2 == null))
            {
                return 0;
            }

            if (i1 == null)
            {
                return -1;
            }

            if (i2 == null)
            {
                return 1;
            }

            // Comparing the sign of the tick difference instead of returning it keeps the result
            // within int range.
            long res = i1.CreationTime.Ticks - i2.CreationTime.Ticks;

            if (res == 0)
            {
                return 0;
            }

            if (res >= 0)
            {
                return 1;
            }

            return -1;
        }

        /// <summary>
        /// Moves the file provided as the parameter to the error folder.
        /// </summary>
        /// <param name="fileName">The full path file name.</param>
        private void MoveToErrorDir(string fileName)
        {
            // If the error folder cannot be created, the file stays in the import folder and an
            // error is reported.
            if (Directory.Exists(JaldetoConfig.DataService.DataFileErrorPath) == false)
            {
                try
                {
                    Directory.CreateDirectory(JaldetoConfig.DataService.DataFileErrorPath);
                }
                catch
                {
                    this.ShowMessage(MessageType.Error, StrRes.CantMoveToErrFolder,
                        JaldetoConfig.DataService.DataFileErrorPath, Path.GetFileName(fileName));
                    return;
                }
            }

            try
            {
                string destFileName = Path.Combine(JaldetoConfig.DataService.DataFileErrorPath, Path.GetFileName(fileName));
                // A unique name keeps earlier failed files with the same name in the error folder.
                destFileName = FileSystem.GetUniqueFileName(destFileName);
                File.Move(fileName, destFileName);
            }
            catch (Exception ex)
            {
                this.ShowMessage(MessageType.Error, StrRes.ExMoveToErrFolder, Path.GetFileName(fileName), ex.ToString());
            }
        }

        /// <summary>
        /// Checks if there is exclusive access to the file.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <returns>True the has exclusive access, otherwise false.</returns>
        private bool CheckExclusiveAccess(string path)
        {
            FileInfo fi = new FileInfo(path);

            // A missing file counts as no access; no message is shown for it.
            if (fi.Exists == false)
            {
                return false;
            }

            try
            {
                // FileShare.None makes the open fail while any other handle to the file is open;
                // the handle is closed again at once, so the check only reflects that moment.
                using (fi.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A locked file is reported as a warning, not an error.
                this.ShowMessage(MessageType.Warning, StrRes.CantOpenFile, Path.GetFileName(path), ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Shows a message.
        /// </summary>
        private void ShowMessage(MessageType mType, string format, params object[] args)
        {
            DateTime now = DateTime.Now;
            StringBuilder sb = new StringBuilder();

            // Message types other than Error, Warning and Info get no prefix.
            if (mType == MessageType.Error)
            {
                sb.Append("E:");
            }
            else if (mType == MessageType.Warning)
            {
                sb.Append("W:");
            }
            else if (mType == MessageType.Info)
            {
                sb.Append("I:");
            }

            // Uses local date and time in the short formats of the current culture.
            sb.Append(now.ToShortDateString());
            sb.Append(" ");
            sb.Append(now.ToShortTimeString());
            sb.Append(": ");
            sb.AppendFormat(format, args);
            // Messages go only to the trace listeners, not to a dialog.
            Trace.WriteLine(sb.ToString());
        }

        /// <summary>
        /// Adds a message to the protocol.
        /// </summary>
        private void AddImportProtocol(string protType, ImportResult res, string logEntry)
        {
            try
            {
                // When no record was imported, both the first and the last day are set to the
                // current time.
                this.app.Document.Protocol.AddProtocolRow(protType, DateTime.Now,
                    res.RecordsImported > 0 ? res.FirstDayImported : DateTime.Now,
                    res.RecordsImported > 0 ? res.LastDayImported : DateTime.Now,
                    res.RecordsImported, logEntry, this.app.Perms.CurrentUserName);
                // Protocols are saved after every row, so rows from earlier files remain saved if
                // a later file fails.
                this.ps.SaveProtocols(this.app.Document);
            }
            catch (Exception ex)
            {
                // A protocol failure is traced and swallowed so that it does not count as an
                // import failure.
                FWTrace.TraceException(ex, StrRes.ExProtocolRecord);
            }
        }
        #endregion
    }
}
