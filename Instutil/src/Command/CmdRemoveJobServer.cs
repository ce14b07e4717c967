/*
 * Removes an installed Windows service by name after requiring elevation. Execute looks for a
 * service whose name matches exactly and does nothing when none is found. Otherwise, unless
 * AutoCommit is Yes, it shows a confirmation dialog built from the service controller plus the WMI
 * Win32_Service description and binary path. On consent it uninstalls the service through
 * ServiceInstaller. Option parsing matches the install command.
 */
using System;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Windows.Forms;
using System.Management;

namespace Instutil.Command
{
    internal class CmdRemoveJobServer : CmdBase
    {
        private string _svcName = "JaldetoJobServer";
        private bool _autoCommit;

        internal override void Execute()
        {
            CheckRunAsAdamin();

            // The null check makes a missing service end the command quietly, with no message.
            ServiceController service = GetService(SvcName);
            if (service != null)
            {
                if (AutoCommit || CommitRemove(service))
                    Uninstall(SvcName);
            }
        }

        protected override void InitParamProperties(string param, string sValue)
        {
            if (param.Equals("SvcName", StringComparison.InvariantCultureIgnoreCase))
                _svcName = sValue;
            if (param.Equals("AutoCommit", StringComparison.InvariantCultureIgnoreCase))
                _autoCommit = string.Equals(sValue, "Yes", StringComparison.InvariantCultureIgnoreCase);

            base.InitParamProperties(param, sValue);
        }

        private string SvcName
        {
            get { return _svcName; }
        }

        private bool AutoCommit
        {
            get { return _autoCommit; }
        }

        private bool CommitRemove(ServiceController service)
        {
            ManagementObject wmiService;
            // Backslashes are escaped before quotes; the reverse order would double the backslash
            // just added before each quote. For example, a'b becomes a\'b inside the WMI object
            // path literal.
            string escapedName = service.ServiceName.Replace("\\", "\\\\").Replace("'", "\\'");
            wmiService = new ManagementObject("Win32_Service.Name='" + escapedName + "'");
            // Get loads the object's properties. An exception here propagates to the handler in
            // ExecuteFromKey.
            wmiService.Get();

            string msg = string.Format(@"Remove the windows service?

Service name: {0}
Display name: {1}

Description:
{2}

Path: {3}", service.ServiceName, service.DisplayName, GetProperty(wmiService, "Description"), GetProperty(wmiService, "PathName"));
            return MessageBox.Show(msg, "Remove service?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private string GetProperty(ManagementObject wmiService, string key)
        {
            try
            {
                // This gives null when the property is not a string and "" when the lookup throws.
                // string.Format prints null as empty text.
                return wmiService[key] as string;
            }
            catch { return ""; }
        }

        private ServiceController GetService(string serviceName)
        {
            foreach (ServiceController service in ServiceController.GetServices())
                if (service.ServiceName == serviceName)
                    return service;
            return null;
        }

        private void Uninstall(string ServiceName)
        {
            System.ServiceProcess.ServiceInstaller ServiceInstallerObj = new ServiceInstaller();
            InstallContext Context = new InstallContext();
            ServiceInstallerObj.Context = Context;
            ServiceInstallerObj.ServiceName = ServiceName;
            // The InstallContext is empty and the saved-state argument is null. The service is
            // uninstalled only by its ServiceName.
            ServiceInstallerObj.Uninstall(null);
        }

    }
}
