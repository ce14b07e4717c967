/*
 * Imports every top-level file in an import directory that matches the configured data-file filter
 * into the plant database, one file at a time. After each file is handled, it is deleted, moved to
 * a backup folder, or moved to an error folder. Directory and import-definition defaults come from
 * configuration and can be replaced by command-line parameters before Execute runs. Execute calls
 * ImportAllFiles, which calls DoImport for each file. DoImport checks exclusive access, reads
 * records through an import processor that is created once and reused with a new DataSource per
 * file, then writes them through PDS while a progress handler prints dots. Failures in setup or in
 * moving a file end the program through Program.Exit with a specific exit code.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.ImportExport;
using Obrotro.Framework;


namespace Jaldeto.Cmd.Util.Command
{
    internal class CmdBatchImport : CmdBase
    {
        /// <summary>
        /// These defaults are read from configuration when the command object is created, and
        /// InitParamProperties may overwrite them before Execute runs.
        /// </summary>
        private int _importDefId = JaldetoConfig.System.ImportDefId;
        private string _importDir = JaldetoConfig.DataService.DataFilePath;
        private string _backupDir = JaldetoConfig.DataService.DataFileBackupPath;
        private string _errorDir = JaldetoConfig.DataService.DataFileErrorPath;

        /// <summary>
        /// Both flags become true only when the parameter value is "Yes" in any letter case.
        /// _addProtocol decides whether AddImportProtocol runs after each file.
        /// </summary>
        private bool _autoCommit = true, _addProtocol = false;

        #region Public Methods
        /// <summary>
        /// Parameter names are matched case-insensitively, and after any match here the pair is
        /// still passed on to the base class. Unknown names therefore fall through to CmdBase only.
        /// </summary>
        protected override void InitParamProperties(string param, string sValue)
        {
            if (string.Equals(param, "ImportDefId", StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    // Convert.ToInt32 throws on text such as "abc" or on a value too large for an
                    // int, and the catch below turns that into an exit with InvalidImportDefId. A
                    // null value converts to 0 without throwing.
                    _importDefId = Convert.ToInt32(sValue);
                }
                catch
                {
                    ShowError("Invalid ImportDefId!");
                    Program.Exit(ExitCodes.InvalidImportDefId);
                }
            }
            else if (string.Equals(param, "ImportDir", StringComparison.InvariantCultureIgnoreCase))
            {
                _importDir = sValue;
            }
            else if (string.Equals(param, "BackupDir", StringComparison.InvariantCultureIgnoreCase))
            {
                _backupDir = sValue;
            }
            else if (string.Equals(param, "ErrorDir", StringComparison.InvariantCultureIgnoreCase))
            {
                _errorDir = sValue;
            }
            else if (string.Equals(param, "AutoCommit", StringComparison.InvariantCultureIgnoreCase))
            {
                // Values such as "No", "true" or an empty string all set the flag to false.
                _autoCommit = string.Equals(sValue, "Yes", StringComparison.InvariantCultureIgnoreCase);
            }
            else if (string.Equals(param, "AddProtocol", StringComparison.InvariantCultureIgnoreCase))
            {
                _addProtocol = string.Equals(sValue, "Yes", StringComparison.InvariantCultureIgnoreCase);
            }
            base.InitParamProperties(param, sValue);
        }

        protected override string GetCommandHelp()
        {
            return "/CMD:BatchImport\r\n"
                + "   Executes a batch import of operation data using the specified import\r\n"
                + "   definition. The batch import all files of the import directory and moves\r\n"
                + "   them to the backup or error directory after import.\r\n "
            
                + "\r\n"
                + "   [/ImportDefId:{ID}]\r\n"
                + "   The import definition id. If not specified the default import definition id\r\n"
                + "   will be used.\r\n "
                
                + "\r\n"
                + "   [/ImportDir:{the import directory}]\r\n"
                + "   The source directory containing the import files. If not specified the same\r\n"
                + "   directory as configured in the JALDETO client will be used.\r\n"

                + "\r\n"
                + "   [/BackupDir:{the backup directory}]\r\n"
                + "   Successfully imported files are moved to the backup directory. If not\r\n"
                + "   specified the same directory as configured in the JALDETO client will be used.\r\n"

                + "\r\n"
                + "   [/ErrorDir:{the error directory}]\r\n"
                + "   If errors occurring during import the according files will be moved to the\r\n"
                + "   error directory. If not specified the same directory as configured in the\r\n"
                + "   JALDETO client will be used.\r\n"
                + "   \r\n"
                + "   [/AddProtocol:{Yes|No}]\r\n"
                + "   Indicates whether the import protocol will be added to the database.\r\n"
                + "   The default is ‘No’. \r\n"

                + "\r\n"
                + "   Example: Batch import without user confirmation using the same settings as\r\n"
                + "            the JALDETO client.\r\n   "

                + "\r\n"
                + "   JaldetoUtil /CMD:BatchImport";
        }
        
        internal override void Execute()
        {
            ImportAllFiles();
        }

        /// <summary>
        /// Import all files
        /// </summary>
        public void ImportAllFiles()
        {
            // Only the top level of the import directory is searched, and files are imported in
            // the order Directory.GetFiles returns them. Errors in a single file are handled
            // inside DoImport, so these catches mostly cover listing the directory itself.
            try
            {
                var mask = JaldetoConfig.DataService.DataFileFilter;
                string[] names = Directory.GetFiles(_importDir, mask, SearchOption.TopDirectoryOnly);
                foreach (var name in names)
                {
                    DoImport(name);
                }
                // This check runs after the loop, so an empty directory still prints a success
                // line instead of no output at all.
                if (names.Length < 1)
                {
                    ShowInfo(@"OK: No import files found!");
                }
            }
            catch (DirectoryNotFoundException)
            {
                ShowError("Import directory '{0}' not found!", _importDir);
                Program.Exit(ExitCodes.InvalidImportDir);
            }
            catch (Exception exc)
            {
                ShowException(exc, "Error accessing directory '{0}'", _importDir);
                Program.Exit(ExitCodes.InvalidImportDir);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles one file. A locked file is skipped. Otherwise the file is parsed into a new
        /// RecValueDataTable, and on OK or Warning the records are written and the file is deleted
        /// or backed up. Any other result sends the file to the error directory. An exception
        /// anywhere in these steps is reported, the file is moved to the error directory, and the
        /// caller's loop then continues with the next file.
        /// </summary>
        private void DoImport(string filePath)
        {
            string fileName = Path.GetFileName(filePath);
            try
            {
                // A file that another process holds open, or that vanished after the listing, is
                // left where it is without being imported.
                if (!CheckExclusiveAccess(filePath))
                {
                    return;
                }
                // The cached processor is shared by all files, so only its data source changes
                // between calls.
                ImportProcessor.DataSource = filePath;
                PlantData.RecValueDataTable rd = new PlantData.RecValueDataTable();

                ImportResult importResult = ImportProcessor.QueryRecValues(rd);

                int num, errCount, warnCount;

                // BuildLogEntry also fills errCount and warnCount. The warning count decides below
                // whether the message is printed, and both counts appear in the error message.
                string importResultMsg = BuildLogEntry(importResult, filePath, out errCount, out warnCount, out num);
                if (importResult.ResultCode == ResultCode.OK || importResult.ResultCode == ResultCode.Warning)
                {
                    // When there are no warnings, the log entry is not printed, which keeps a
                    // clean import to a single output line.
                    if (warnCount > 0)
                    {
                        WriteLine(importResultMsg);
                    }
                    Write(string.Format("{0}: Adding {1} records to database...", fileName, rd.Rows.Count));
                    try
                    {
                        // The counter is reset for each file so the dots start from zero. The
                        // handler is removed in the finally block, so a failed write does not
                        // leave it subscribed for the next file. Removing a new delegate for the
                        // same method and target detaches the one added here.
                        _progress = 0;
                        PDS.Progress += new ProgressEventHandler(PDS_Progress);
                        PDS.ImportRecValues(PlantGuid, rd);
                        Write(" OK!");
                    }
                    finally
                    {
                        PDS.Progress -= new ProgressEventHandler(PDS_Progress);
                        WriteLine("");
                    }
                    //
                    //Move or delete file:
                    //
                    if (JaldetoConfig.DataService.MaxBackupFiles <= 0)
                    {
                        // A MaxBackupFiles of zero or less means no backups are kept, so the
                        // imported file is deleted instead of moved.
                        DeleteImportedFile(filePath);
                    }
                    else
                    {
                        // A positive limit counts the file being moved. With a limit of 5, at most
                        // 5 files are in the backup folder afterwards.
                        MoveToBackupDir(filePath, JaldetoConfig.DataService.MaxBackupFiles);
                    }
                    //
                    //Add protocol entry:
                    //
                    if (_addProtocol)
                    {
                        // The protocol entry is added only after the records were written and the
                        // file was handled.
                        AddImportProtocol(importResult, filePath);
                    }
                        
                }
                else
                {
                    // The read result was neither OK nor Warning, so nothing is written to the
                    // database and the file is set aside for inspection.
                    string m = "{0} error(s) and {1} warnig(s) occurred when reading from file '{2}'!\r\n"
                        + "--> No records have been added to the data base.\r\n"
                        + "--> The file has been moved to the folder '{3}'.";

                    ShowError(m, errCount, warnCount, fileName, _errorDir);
                    MoveToErrorDir(filePath);
                    //
                    //Add protocol entry:
                    //
                    if (_addProtocol)
                    {
                        AddImportProtocol(importResult, filePath);
                    }
                }
            }
            catch (Exception exc)
            {
                // This catch is also reached when ImportRecValues fails partway. If moving the
                // file then fails, MoveToErrorDir ends the program.
                string m = "Exception occurred when importing file {0}!\r\n"
                    + "--> The file has been moved to the folder '{1}'.\r\n"
                    + "--> {2}";
                ShowError(m, filePath, _errorDir, exc.ToString());
                MoveToErrorDir(filePath);
            }
        }
        /// <summary>
        /// Counts the dots already printed for the current file.
        /// </summary>
        int _progress;
        void PDS_Progress(object sender, ProgressEventArgs args)
        {
            // Progress is scaled by ten and only increases are printed. For example, a progress of
            // 0.35 gives p = 3; if 1 dot is already shown, two more are written and _progress
            // becomes 3. Repeated or lower values print nothing.
            int p = (int)(args.Progress * 10);
            if (p > _progress)
            {
                Write(new string('.', p - _progress));
                _progress = p;
            }
        }


        /// <summary>
        /// A failed delete is reported but does not stop the batch, and the file stays in the
        /// import directory.
        /// </summary>
        private void DeleteImportedFile(string fileName)
        {
            try
            {
                System.IO.File.Delete(fileName);
            }
            catch (Exception exc)
            {
                string m = "Exception occurred when deleting imported file '{0}'!\r\n"
                    + "--> {1}";
                ShowError(m, System.IO.Path.GetFileName(fileName), exc.ToString());
            }
        }

        private void MoveToBackupDir(string fileName, int maxBackupFiles)
        {
            // A non-positive limit means no backups are kept, so nothing is moved.
            if (maxBackupFiles <= 0)
            {
                return;
            }
            // The backup folder is created on demand. If creating it fails, the whole program ends
            // with ErrorCreatingBackupDir.
            if (!System.IO.Directory.Exists(_backupDir))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(_backupDir);
                }
                catch
                {
                    string m = "Creating backup folder '{0}' failed not exist!\r\n"
                        + "--> The file '{1}' can’t be moved to the backup folder.";
                    ShowError(m, _backupDir, System.IO.Path.GetFileName(fileName));
                    Program.Exit(ExitCodes.ErrorCreatingBackupDir);
                }
            }
            try
            {
                // The folder is trimmed to one less than the limit before the move, to leave room
                // for the new file. With a limit of 5 and 7 files present, maxCount is 4, the 3
                // oldest files are deleted, and 5 files remain after the move.
                LimitFileCount(_backupDir, maxBackupFiles - 1);

                string backupFilePath = System.IO.Path.Combine(_backupDir, System.IO.Path.GetFileName(fileName));
                // File.Move throws if the destination already exists, so the target name is first
                // passed through FileSystem.GetUniqueFileName.
                backupFilePath = FileSystem.GetUniqueFileName(backupFilePath);
                System.IO.File.Move(fileName, backupFilePath);
            }
            catch (Exception exc)
            {
                string m = "Exception occurred when moving file '{0}' to the backup folder!\r\n"
                    + "--> {1}";
                ShowError(m, System.IO.Path.GetFileName(fileName), exc.ToString());
                Program.Exit(ExitCodes.ErrorMoveToBackupDir);
            }
        }

        /// <summary>
        /// Deletes the oldest files, by creation time, until at most maxCount remain. Every
        /// top-level file matching "*.*" is counted, not only import files. A negative maxCount
        /// turns trimming off, and 0 deletes every file found.
        /// </summary>
        private void LimitFileCount(string dir, int maxCount)
        {
            if (maxCount < 0)
            {
                return;
            }
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(dir);
            System.IO.FileInfo[] infos = dirInfo.GetFiles("*.*", SearchOption.TopDirectoryOnly);

            // Nothing is deleted when the folder is already within the limit, for example 3 files
            // with maxCount 4.
            if (infos.Length <= maxCount)
            {
                return;
            }
            Comparison<System.IO.FileInfo> compare = new Comparison<FileInfo>(CompareDate);
            List<System.IO.FileInfo> l = new List<FileInfo>(infos);

            // The list is sorted by ascending creation time, so the first n entries are the oldest
            // and are the ones removed.
            l.Sort(compare);
            int n = l.Count - maxCount;
            for (int i = 0; i < n; i++)
            {
                l[i].Delete();
            }
        }

        /// <summary>
        /// Orders files by creation time, oldest first, with null entries sorting before any file.
        /// Only -1, 0 or 1 is returned.
        /// </summary>
        private int CompareDate(System.IO.FileInfo i1, System.IO.FileInfo i2)
        {
            if (i1 == null && i2 == null)
            {
                return 0;
            }
            if (i1 == null)
            {
                return -1; // a null is always smaler
            }
            if (i2 == null)
            {
                return 1;
            }
            // The difference is kept as a long tick count and reduced to its sign below. Casting
            // it to int could overflow and flip the sign.
            long d = i1.CreationTime.Ticks - i2.CreationTime.Ticks;
            if (d == 0)
            {
                return 0;
            }
            if (d >= 0)
            {
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Works like the backup move but has no count limit. Failing to create the folder or to
        /// move the file ends the program with its own exit code.
        /// </summary>
        private void MoveToErrorDir(string fileName)
        {
            if (!System.IO.Directory.Exists(_errorDir))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(_errorDir);
                }
                catch
                {
                    string m = "Creating error folder '{0}' failed!\r\n"
                        + "--> The file '{1}' can’t be moved to the error folder.";
                    ShowError(m, _errorDir, System.IO.Path.GetFileName(fileName));
                    Program.Exit(ExitCodes.ErrorCreatingErrorDir);
                }
            }
            try
            {
                string backupFilePath = System.IO.Path.Combine(_errorDir, System.IO.Path.GetFileName(fileName));
                backupFilePath = FileSystem.GetUniqueFileName(backupFilePath);
                System.IO.File.Move(fileName, backupFilePath);
            }
            catch (Exception exc)
            {
                string m = "Exception occurred when moving file '{0}' to the error folder!\r\n"
                    + "--> {1}";
                ShowError(m, System.IO.Path.GetFileName(fileName), exc.ToString());
                Program.Exit(ExitCodes.ErrorMovieFileToErrorDir);
            }
        }

        /// <summary>
        /// Returns false without a warning when the file no longer exists. Returns false with a
        /// warning when it cannot be opened with FileShare.None, because another handle is open or
        /// access is denied. The handle is closed straight away, so the file is not kept locked for
        /// the import that follows.
        /// </summary>
        private bool CheckExclusiveAccess(string path)
        {
            System.IO.FileInfo info = new System.IO.FileInfo(path);
            if (!info.Exists)
            {
                return false;
            }
            try
            {
                using (info.Open(FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return true;
                }
            }
            catch
            {
                ShowWarning("Can’t open file '{0}'!", System.IO.Path.GetFileName(path));
                return false;
            }
        }
 
        private Jaldeto.Facade.ImportExport.IImport _ip;
        /// <summary>
        /// The processor is created on first use from _importDefId and cached, so every file in the
        /// run uses the same import definition.
        /// </summary>
        private Jaldeto.Facade.ImportExport.IImport ImportProcessor
        {
            get
            {
                if (_ip == null)
                {
                    _ip = CreateImportProcessor();
                }
                return _ip;
            }
        }

        /// <summary>
        /// Looks up the import definition row in Document, asks ModuleManager for a processor
        /// matching that definition's type, and initialises it with Document and the row. A missing
        /// row or any exception while creating the processor ends the program with the matching
        /// exit code.
        /// </summary>
        private Jaldeto.Facade.ImportExport.IImport CreateImportProcessor()
        {
            PlantData.ImportDefinitionRow idefRow = Document.ImportDefinition.FindByImportDefId(_importDefId);
            if (idefRow == null)
            {
                ShowError("Import definition with ImportDefId = {0} not found!", _importDefId);
                Program.Exit(ExitCodes.InvalidImportDefId);
            }
            try
            {
                var mm = new Jaldeto.Facade.ImportExport.ModuleManager();
                var ip = mm.CreateImportProcessor(idefRow.ImportDefType);
                ip.Init(Document, idefRow);
                return ip;
            }
            catch (Exception exc)
            {
                ShowException(exc, "Error creating import processor '{0}'!", idefRow.ImportDefType);
                Program.Exit(ExitCodes.ErrorCreatingImportProcessor);
            }
            return null;
        }

        #endregion
    }
}
