/*
 * Builds version strings for display: one from the entry assembly's version, and one from the
 * ClickOnce deployment when the program is network-deployed.
 */
using System;
using System.Reflection;
using System.Deployment.Application;

namespace RotulosPrinter
{
    public static class ApplicationHelper
    {
        public static string GetApplicationVersion()
        {
            if (Assembly.GetEntryAssembly() == null)
                return "n/a";
            Version version = Assembly.GetEntryAssembly().GetName().Version;
            return version.Major + "." + version.Minor + "." + version.Revision;
        }

        public static string GetApplicationClickOnceVersion()
        {
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                Version version = ApplicationDeployment.CurrentDeployment.CurrentVersion;
                return string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
            }
            return "";
        }
    }
}
