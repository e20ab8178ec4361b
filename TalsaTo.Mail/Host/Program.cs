// The start of the mail service: hosts SvcSendMail on WCF (BasicHttpBinding) at the address in App.config,
// with the storage pointed at the configured account, until the process is stopped.
using System;
using System.ServiceModel;
using System.Threading;
using TalsaTo.WCF.Mail.Emision;

namespace TalsaTo.WCF.Mail.Host
{
    static class Program
    {
        static void Main()
        {
            StaticConfig.UseStorageSetting();
            ServiceHost host = new ServiceHost(typeof(SvcSendMail));
            host.Open();
            foreach (var endpoint in host.Description.Endpoints)
                Console.WriteLine("SvcSendMail listening on " + endpoint.Address);
            new ManualResetEvent(false).WaitOne();
        }
    }
}
