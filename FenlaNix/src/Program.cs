using System;
using System.Windows.Forms;

namespace FenlaNix
{
    static class Program
    {
        /// <summary>
        /// Punto de entrada principal de la aplicación. STA, porque FileMonitor crea un WebBrowser.
        /// </summary>
        [STAThread]
        static void Main()
        {
            global::TalsaTo.StaticConfig.UseStorageSetting();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmPrincipal());
        }
    }
}
