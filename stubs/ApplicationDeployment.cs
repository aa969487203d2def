// Stand-in for System.Deployment.Application.ApplicationDeployment (ClickOnce), which Mono ships
// as an empty shell. The process counts as deployed only when a deployment activated it, that is
// when its application domain has an activation context; the version is the one that the
// activating deployment's identity names.
using System.Text.RegularExpressions;

namespace System.Deployment.Application
{
    public class ApplicationDeployment
    {
        public static bool IsNetworkDeployed
        {
            get { return AppDomain.CurrentDomain.ActivationContext != null; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get { return new ApplicationDeployment(); }
        }

        public Version CurrentVersion
        {
            get { return new Version(Regex.Match(AppDomain.CurrentDomain.ActivationContext.Identity.FullName, @"Version=([\d.]+)").Groups[1].Value); }
        }
    }
}
