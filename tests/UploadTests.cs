using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using FenlaNix.Controller;
using FenlaNix.Properties;
using Microsoft.WindowsAzure.Storage;
using TalsaTo;
using TalsaTo.Tools;
using Xunit;

namespace Tests
{
    // FenlaNix's upload of the stamped folder (Timbrados) at start, with SubirDteOnline on and
    // DeployMode Localhost: SincronizarXML sends each file with uploadDTE to the upload service
    // (the stand-in stubs/UploadService, started here on StaticConfig's Localhost address).
    public class UploadTests
    {
        static string log;

        // UploadClient reads its endpoint from tests/App.config.
        static UploadTests() { DocumentDBTests.UsarAppConfig(); }

        static string Sincronizar(bool servicio)
        {
            log = "";
            string dir = Path.Combine(Path.GetTempPath(), "fenlanix-upload-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, "Timbrados"));
            var dte = DTETools.Firmar(TalsaTo.Tools.Tools.setTimbreDTE(ToolsTests.Dte(), ToolsTests.Caf(33)), ToolsTests.Cert, ToolsTests.Caf(33));
            File.WriteAllText(Path.Combine(dir, "Timbrados", "f33.xml"), DTETools.ConvertToString(dte, false, true), Encoding.GetEncoding("ISO-8859-1"));
            Settings.Default.RutaTrabajo = dir;
            Settings.Default.SubirDteOnline = true;
            Settings.Default.FirmaOnline = true; // no offline certificate to load
            var modo = StaticConfig.DeployMode;
            // Only the test with the service starts the stub; the other test exercises a failed
            // upload.
            Process stub = servicio ? Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UploadService.exe") + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true }) : null;
            try
            {
                // Waits for the stub's first output line so uploads are not sent before it is
                // listening.
                if (stub != null)
                    Assert.Contains("listening", stub.StandardOutput.ReadLine());
                StaticConfig.DeployMode = StaticConfig.ModeTypeEnum.Localhost;
                var monitor = new FileMonitor(dir);
                monitor.WriteLogEvent += (linea, nueva) => log += linea + Environment.NewLine;
                // Iniciar runs the startup sync of Timbrados; Detener right after means only that
                // pass is exercised.
                monitor.Iniciar();
                monitor.Detener();
            }
            finally
            {
                // Static mode and settings are restored, and the stub killed, even when an
                // assertion fails, so other tests keep their defaults.
                StaticConfig.DeployMode = modo;
                Settings.Default.SubirDteOnline = false;
                Settings.Default.FirmaOnline = false;
                if (stub != null) stub.Kill();
            }
            return dir;
        }

        [Fact]
        public void UnDteTimbradoSeSubeYSeArchivaPorFecha()
        {
            string dir = Sincronizar(true);
            // The monitor's log is the failure message, so a failed upload shows why.
            Assert.False(File.Exists(Path.Combine(dir, "Timbrados", "f33.xml")), log);
            // The archive path ends in type 33 and folio 7, the same pair as the blob name T33F7.
            Assert.True(File.Exists(Path.Combine(dir, "Timbrados", "2026", "12", "1", "33", "7", "f33.xml")));
            var blob = CloudStorageAccount.DevelopmentStorageAccount.CreateCloudBlobClient().GetContainerReference("upload").GetBlockBlobReference(ToolsTests.Rut + "_T33F7.xml");
            Assert.Contains("<Folio>7</Folio>", blob.DownloadText());
        }

        [Fact]
        public void SinServicioElArchivoQuedaEnTimbrados()
        {
            string dir = Sincronizar(false);
            Assert.True(File.Exists(Path.Combine(dir, "Timbrados", "f33.xml")));
        }
    }
}
