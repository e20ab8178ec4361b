// Stand-in for System.Deployment.Application (ClickOnce), the members FenlaNix's frmPropiedades
// calls. Mono's System.Deployment.dll has no ApplicationDeployment, so a form that names it fails to
// load. As in .NET Framework, a program is network-deployed only when it runs under a ClickOnce
// activation context; otherwise CurrentDeployment throws InvalidDeploymentException (the form then
// shows "Debug Mode") and the update check does nothing. Under Mono there is no such context.
using System;

namespace System.Deployment.Application
{
    public class DeploymentException : SystemException
    {
        public DeploymentException(string message) : base(message) { }
    }

    public class InvalidDeploymentException : DeploymentException
    {
        public InvalidDeploymentException(string message) : base(message) { }
    }

    public class DeploymentDownloadException : DeploymentException
    {
        public DeploymentDownloadException(string message) : base(message) { }
    }

    public class TrustNotGrantedException : DeploymentException
    {
        public TrustNotGrantedException(string message) : base(message) { }
    }

    public sealed class ApplicationDeployment
    {
        private readonly ActivationContext contexto;

        private ApplicationDeployment(ActivationContext contexto)
        {
            this.contexto = contexto;
        }

        private static ActivationContext Contexto
        {
            get
            {
                try { return AppDomain.CurrentDomain.ActivationContext; }
                catch (NotImplementedException) { return null; }
            }
        }

        public static bool IsNetworkDeployed
        {
            get { return Contexto != null; }
        }

        public static ApplicationDeployment CurrentDeployment
        {
            get
            {
                ActivationContext contexto = Contexto;
                if (contexto == null)
                    throw new InvalidDeploymentException("Application identity is not set.");
                return new ApplicationDeployment(contexto);
            }
        }

        // The version of the deployed application, from its ClickOnce identity ("name, Version=...").
        public Version CurrentVersion
        {
            get
            {
                foreach (string parte in contexto.Identity.FullName.Split(','))
                {
                    string p = parte.Trim();
                    if (p.StartsWith("Version=", StringComparison.OrdinalIgnoreCase))
                        return new Version(p.Substring(8));
                }
                throw new InvalidDeploymentException("The deployment identity has no version.");
            }
        }

        // There is no deployment server to ask for a newer version under Mono.
        public bool CheckForUpdate()
        {
            throw new DeploymentDownloadException("No ClickOnce deployment server is reachable.");
        }

        public bool Update()
        {
            throw new DeploymentDownloadException("No ClickOnce deployment server is reachable.");
        }
    }
}
