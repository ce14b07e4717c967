/*
 * Gives the numeric exit code that the utility's commands pass to Program.Exit for each reported
 * failure, with 0 meaning success.
 */
namespace Jaldeto.Cmd.Util
{
    public enum ExitCodes : int
    {
        OK = 0,
        UnknownCommand = 1,
        AdminRoleRequired = 2,
        NoConfigFile = 3,
        LoadPermsFailed = 4,
        LogonFailed = 5,
        LoadDocumentFailed = 6,
        InvalidPlantGuid = 7,
        InvalidExportDefId = 8,
        InvalidExportFileName = 9,
        InvalidExportPeriod = 10,
        ErrorCreatingExportProcessor = 11,
        ErrorAddExportProtocol = 12,
        InvalidPeriodCount = 13,
        ErrorMultipleCommands = 13,
        InvalidPeriod = 15,
        /// <summary>
        /// The import commands use codes 16 to 19 and 23 to 27. For example, a missing import
        /// directory exits with 23.
        /// </summary>
        InvalidImportDefId = 16,
        InvalidImportFileName = 17,
        ErrorCreatingImportProcessor = 18,
        ImportFailed = 19,
        ErrorAddCalcExportProtocol = 20,
        ErrorAddImportProtocol = 21,
        ExportFailed = 22,
        InvalidImportDir = 23,
        ErrorCreatingErrorDir = 24,
        ErrorMovieFileToErrorDir = 25,
        ErrorCreatingBackupDir = 26,
        ErrorMoveToBackupDir = 27,
        UnhandledException = 9999,
        ErrorExecutingCommand = 10000,
    }
}
