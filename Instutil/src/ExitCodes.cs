/*
 * Process exit codes for Environment.Exit. After OK = 0 each member counts up by one, for example
 * AdminRoleRequired = 5.
 */
namespace Instutil
{
    public enum ExitCodes
    {
        OK = 0,
        ProgramException,
        ArgumentsError,
        UnknownCommand,
        ErrorExecutingCommand,
        AdminRoleRequired,
        InstallDirParamRequired,
        ErrorInstallJobServer
    }
}
