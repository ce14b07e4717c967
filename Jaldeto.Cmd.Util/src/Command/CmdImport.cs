/*
 * Imports a single file, named by the FileName parameter, into the plant database, optionally
 * asking the user to confirm before writing. Execute runs DoImport(), which checks the import
 * definition, the file name and read access in that order. It then calls DoImport(string), which
 * reads records through a lazily created import processor, writes them through PDS while printing
 * progress dots, and optionally adds an import protocol. The file is left where it is, and a
 * rejected read or any exception ends the program with ImportFailed.
 */
using System;

using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.ImportExport;
using Obrotro.Framework;

namespace Jaldeto.Cmd.Util.Command
{
    internal class CmdImport : CmdBase
    {
        /// <summary>
        /// -1 means no id was given, and DoImport() then substitutes the configured default.
        /// </summary>
        private int _importDefId = -1;
        private string _fileName;
        /// <summary>
        /// _autoCommit starts as false, so the user is prompted unless /AutoCommit:Yes is passed.
        /// </summary>
        private bool _autoCommit, _addProtocol = false;
        #region Public Methods

        /// <summary>
        /// Names are matched case-insensitively, and each pair is also passed on to the base class.
        /// The flags become true only for the value "Yes" in any letter case.
        /// </summary>
        protected override void InitParamProperties(string param, string sValue)
        {
            if (string.Equals(param, "ImportDefId", StringComparison.InvariantCultureIgnoreCase))
            {
                try
                {
                    // Non-numeric or out-of-range text makes Convert.ToInt32 throw, which ends the
                    // program with InvalidImportDefId.
                    _importDefId = Convert.ToInt32(sValue);
                }
                catch
                {
                    ShowError("Invalid ImportDefId!");
                    Program.Exit(ExitCodes.InvalidImportDefId);
                }
            }
            else if (string.Equals(param, "AutoCommit", StringComparison.InvariantCultureIgnoreCase))
            {
                _autoCommit = string.Equals(sValue, "Yes", StringComparison.InvariantCultureIgnoreCase);
            }
            else if (string.Equals(param, "AddProtocol", StringComparison.InvariantCultureIgnoreCase))
            {
                _addProtocol = string.Equals(sValue, "Yes", StringComparison.InvariantCultureIgnoreCase);
            }
            else if (string.Equals(param, "FileName", StringComparison.InvariantCultureIgnoreCase))
            {
                _fileName = sValue;
            }
            base.InitParamProperties(param, sValue);
        }

        internal override void Execute()
        {
            DoImport();
        }

        protected override string GetCommandHelp()
        {
            return "/CMD:Import\r\n"
                + "   Executes the import of operation data from a single file using the specified\r\n"
                + "   import definition.\r\n\r\n"

                + "   /FileName:{ImportFileName}\r\n"
                + "   The import file name.\r\n "

                + "\r\n"
                + "   [/ImportDefId:{ID}]\r\n"
                + "   The import definition id. If not specified the default import definition id\r\n"
                + "   will be used.\r\n"

                + "   \r\n"
                + "   [/AutoCommit:{Yes|No}]\r\n"
                + "   Indicates if the data will be written to the database without confirmation\r\n"
                + "   by the user. The default is 'No' \r\n"

                + "\r\n"
                + "   [/AddProtocol:{Yes|No}]\r\n"
                + "   Indicates whether the import protocol will be added to the database.\r\n"
                + "   The default is ‘No’. \r\n"

                + "\r\n"
                + "    Example: Import operation data. Use double quotes (\") to encapsulate file\r\n"
                + "             name if it contains blanks. \r\n   "

                + "\r\n"
                + "   JaldetoUtil /CMD:Import /FileName:\"C:Temp\\Import file from SPS.csv\"";
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Validates the inputs before any reading starts. The first check that fails ends the
        /// program with its own exit code, so the import runs only when a definition, a file name
        /// and a readable file are all present.
        /// </summary>
        private void DoImport()
        {
            //
            // Check parameters:
            //
            if (_importDefId < 0)
            {
                // Any negative id, not only -1, falls back to the configured default.
                _importDefId = JaldetoConfig.System.ImportDefId;
            }
            // The definition is looked up here so the command fails early with a clear message.
            // CreateImportProcessor repeats the same lookup.
            PlantData.ImportDefinitionRow idefRow = Document.ImportDefinition.FindByImportDefId(_importDefId);
            if (idefRow == null)
            {
                string m = string.Format("Import definition with ImportDefId = {0} not found!", _importDefId);
                ShowError(m);
                Program.Exit(ExitCodes.InvalidImportDefId);
            }
            if (string.IsNullOrEmpty(_fileName))
            {
                ShowError("A 'FileName' needs to be passed as import source!");
                Program.Exit(ExitCodes.InvalidImportFileName);
            }
            // An unreadable file exits with InvalidImportFileName.
            if (!FileSystem.CheckReadAccess(_fileName))
            {
                string m = "Can't read the import file!\r\nFile name: '{0}'\r\nPlease check if the file exists or if it is locked by another application process.";
                ShowError(m, _fileName);
                Program.Exit(ExitCodes.InvalidImportFileName);
            }

            //
            //Execute command:
            //
            DoImport(_fileName);
        }

        /// <summary>
        /// Reads the file through the import processor. On OK or Warning it shows the result, asks
        /// for confirmation, writes the records and optionally adds a protocol entry. Any other
        /// result is reported and ends the program.
        /// </summary>
        private void DoImport(string filePath)
        {
            string fileName = System.IO.Path.GetFileName(filePath);
            try
            {
                ImportProcessor.DataSource = filePath;
                PlantData.RecValueDataTable rd = new PlantData.RecValueDataTable();

                ImportResult importResult = ImportProcessor.QueryRecValues(rd);

                int num, errCount, warnCount;

                string importResultMsg = BuildLogEntry(importResult, filePath, out errCount, out warnCount, out num);
                if (importResult.ResultCode == ResultCode.OK || importResult.ResultCode == ResultCode.Warning)
                {
                    // The result message is printed even when there are no warnings, so the user
                    // can review it before confirming.
                    WriteLine(importResultMsg);
                    // the user has to confirm if he really want to import the values into the database:
                    if (!CommitContinue())
                    {
                        // If the user declines, nothing is written, no protocol entry is added,
                        // and the command returns normally.
                        return;
                    }
                    Write(string.Format("{0}: Adding {1} records to database...", fileName, rd.Rows.Count));
                    try
                    {
                        // The dot counter is reset before subscribing. The handler is removed in
                        // the finally block even when ImportRecValues throws.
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
                    //Add protocol entry:
                    //
                    if (_addProtocol)
                    {
                        AddImportProtocol(importResult, filePath);
                    }
                }
                else
                {
                    string m = "{0} error(s) and {1} warnig(s) occurred when reading from file '{2}'!\r\n"
                        + "--> No records have been added to the data base.";
                    ShowError(m, errCount, warnCount, fileName);
                    //
                    //Add protocol entry:
                    //
                    if (_addProtocol)
                    {
                        AddImportProtocol(importResult, filePath);
                    }
                    // The program exits only after the protocol entry, so a rejected file is still
                    // recorded when AddProtocol is on.
                    Program.Exit(ExitCodes.ImportFailed);
                }
            }
            catch (Exception exc)
            {
                // Exceptions from reading, writing or adding the protocol all end the program with
                // ImportFailed.
                ShowException(exc, "Exception occurred when importing file {0}!", filePath);
                Program.Exit(ExitCodes.ImportFailed);
            }
        }

        void PDS_Progress(object sender, ProgressEventArgs args)
        {
            // Prints one dot per tenth of progress gained. For example, a progress of 0.72 after 4
            // dots prints 3 more and stores 7.
            int p = (int)(args.Progress * 10);
            if (p > _progress)
            {
                Write(new string('.', p - _progress));
                _progress = p;
            }
        }

        private int _progress;
        private Jaldeto.Facade.ImportExport.IImport _ip;
        /// <summary>
        /// The processor is created on first use and then cached for this command.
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
        /// Finds the definition row for _importDefId, creates a processor of its type through
        /// ModuleManager and initialises it with Document and the row. Errors end the program with
        /// InvalidImportDefId or ErrorCreatingImportProcessor.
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

        /// <summary>
        /// With auto-commit on, this returns true without prompting. Otherwise only 'y' or 'Y'
        /// confirms, and any other key, including Enter, cancels.
        /// </summary>
        bool CommitContinue()
        {
            if (_autoCommit)
            {
                return true;
            }
            Console.Write("Would you like to write the values to the databese (y/n)? ");
            // ReadKey(true) reads a single key without echoing it, so the WriteLine below supplies
            // the line break.
            ConsoleKeyInfo ki = Console.ReadKey(true);
            Console.WriteLine();
            return ((ki.KeyChar == 'y') || (ki.KeyChar == 'Y'));
        }
        #endregion
    }
}
