/*
 * Watches a root folder tree of XML documents and drives their processing, reporting status and
 * pending counts to subscribers through events. Iniciar may first push the stamped folder, then
 * loads signing data when signing is offline. Only if that succeeds does it create the folder
 * layout, start watchers and process the files already present. New files in the three input
 * folders go through OnChanged to ProcesarXML, and new stamped files go through OnSyncronize to
 * SincronizarXML. The _pendientes counter is shared by the startup scan, the watcher callbacks and
 * getPendientes.
 */
using TalsaTo;
using static TalsaTo.StaticConfig;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using TalsaTo.SII.Model;
using System.Security.Cryptography.X509Certificates;
using Humanizer;
using Humanizer.Configuration;
using TalsaTo.SII.Model.EnvioBoletas;
using TalsaTo.SII.Model.DTE;
using TalsaTo.Tools;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using lanmeVex.Models;
using lanmeVex.Models.NoSII;
using lanmeVex.Models.SII;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.Win32;
using System.Drawing.Printing;

namespace FenlaNix.Controller
{
    public partial class FileMonitor
    {
        /// <summary>
        /// Win32 wininet call that reports whether the machine has an internet connection;
        /// Description receives connection flags.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
        public event WriteLogEventHandler WriteLogEvent;
        public event PrintBoletaCartaEventHandler PrintBoletaCartaEvent;
        public event Status_ChangeEventHandler Status_Change;
        public event ProcessXML_ChangeEventHandler ProcesXML_Error;
        /// <summary>
        /// These events carry a count: Pendiente and Procesado get the pending-file count, and
        /// Upload gets 1 or 0 from the network check in Iniciar.
        /// </summary>
        public event ProcessXML_ChangeEventHandler ProcesXML_Procesado;
        public event ProcessXML_ChangeEventHandler ProcesXML_Pendiente;
        public event ProcessXML_ChangeEventHandler ProcesXML_Upload;

        private string _Status = "Detenido.";

        /// <summary>
        /// Write-only status that stores the text for Status. Only when Status_Change has a
        /// subscriber is it raised and also logged; with no subscriber the change is neither raised
        /// nor logged.
        /// </summary>
        private string StatusLocal
        {
            set
            {
                _Status = value;
                if (Status_Change != null)
                {
                    Status_Change(value);
                    WriteLog(value);
                }
            }
        }

        public string Status { get { return _Status; } }

        /// <summary>
        /// Root folder; every working folder is built by appending a backslash-separated name to
        /// it.
        /// </summary>
        private string _Path = "";

        /// <summary>
        /// Pending-file counter, set by getPendientes and counted down by ProcessDirectory; the
        /// watcher callbacks and the startup scan both write it.
        /// </summary>
        private int _pendientes;

        /// <summary>
        /// Signing certificate, loaded only by CargarDatosOffline in offline mode; whether it is
        /// non-null decides that method's result.
        /// </summary>
        private X509Certificate2 certificado = null;

        /// <summary>
        /// CAF authorization list, loaded in offline mode and reloaded by ActualizarListaCAF.
        /// </summary>
        private List<AUTORIZACION> ListaAutorizacionCAF = null;

        private BOLETADefType boleta = null;

        private global::TalsaTo.SII.Model.DTE.DTE Dte = null;

        private WebBrowser wb = new WebBrowser();

        private string ImprActual = "";

        private List<string> FenleniaDoc_OK = new List<string>();

        public frmPrincipal formulario = null;

        /// <summary>
        /// Subfolder of the root for stamped documents; it is pushed through SincronizarXML rather
        /// than processed by ProcesarXML.
        /// </summary>
        private string ProcessFolder = "\\Timbrados";

        private object printDialog;

        private FileSystemWatcher watcher;

        // Every watcher started: none is collected while it watches (Mono's holds itself only weakly)
        // and Detener stops them all.
        private List<FileSystemWatcher> watchers = new List<FileSystemWatcher>();

        /// <summary>
        /// Log text is dropped when nobody subscribes. newLine false appends to the current line,
        /// as checkFolders does with Creada. and Existe.
        /// </summary>
        private void WriteLog(string log, bool newLine = true)
        {
            if (WriteLogEvent != null)
                WriteLogEvent(log, newLine);
        }

        private lanmeVex_Documento _fenleniaDoc;

        /// <summary>
        /// Only stores the root; nothing is loaded or watched until Iniciar.
        /// </summary>
        public FileMonitor(string Path) {
            _Path = Path;
        }

        public void Iniciar()
        {          
            var chkNet = true;
            StatusLocal = "Iniciando...";
            try
            {
                // ProcesXML_Upload is invoked without a null check, so with no subscriber the
                // NullReferenceException lands in the catch below and is logged. A subscriber
                // receives 1 when CheckNet returns true and 0 otherwise.
                chkNet = CheckNet();
                ProcesXML_Upload((Convert.ToInt32(chkNet)));
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                WriteLog("Error: "+ error);
            }

            // This runs before CargarDatosOffline and checkFolders, so stamped files already
            // present are pushed before any processing starts.
            if (Properties.Settings.Default.SubirDteOnline)
            {
                SyncronizeDirectory(_Path + ProcessFolder);
            }
            // If the load fails, the monitor does not start: no folders are created, no watchers
            // run, and the status stays at Iniciando....
            var datosCargados = CargarDatosOffline();
            if (datosCargados)
            {
                checkFolders();

                // Each call overwrites the single watcher field, so after these four calls it
                // holds only the last watcher created, the one on the stamped folder (watchers
                // holds them all).
                IniciarWatcher(_Path + "\\ConsumoFolios");
                IniciarWatcher(_Path + "\\Emitidos");
                IniciarWatcher(_Path + "\\Boletas");
                IniciarSincroWatcher(_Path + ProcessFolder);

                // Watchers are started before this scan, so files created while it runs still
                // raise Created events. The batch folder has no watcher and is handled only here,
                // as a single batch.
                ProcessDirectory(_Path + "\\ConsumoFolios");
                ProcessDirectory(_Path + "\\Emitidos");
                ProcessDirectory(_Path + "\\Boletas");
                ProcessDirectory(_Path + "\\Batch", false);

                StatusLocal = "Iniciado.";
            }
        }

        /// <summary>
        /// Reloads the local CAF list on demand; it returns true whatever the list holds.
        /// </summary>
        public bool ActualizarListaCAF()
        {
            ListaAutorizacionCAF = ObtenerListaAutorizacionCAFLocal();
            return true;
        }

        public bool CargarDatosOffline() {
            var resul = false;
            WriteLog("#### Cargando Datos");
            // When FirmaOnline is true, nothing is loaded and the method returns true; only
            // offline mode needs a local certificate.
            if (!Properties.Settings.Default.FirmaOnline)
            {
                WriteLog(" OFFline ####", false);
                try
                {
                    var rut = Properties.Settings.Default.RutEmisor.Trim();
                    WriteLog("Descargando Información de: "+ rut);
                    ListaAutorizacionCAF = ObtenerListaAutorizacionCAFLocal();
                    if(ListaAutorizacionCAF!=null) WriteLog("CAF DESCARGADOS: "+ ListaAutorizacionCAF.Count);
                    certificado = ObtenerCertificadoLocal(rut);

                    // The resolution number, the year of the resolution date and the branch name
                    // are copied into the in-memory application settings.
                    var objActor = Actor(rut);
                    Properties.Settings.Default.NroResolucion = objActor.NumeroResolucion.ToString();
                    Properties.Settings.Default.FchResolucion = Convert.ToDateTime(objActor.FechaResolucion).ToString("yyyy");
                    Properties.Settings.Default.Sucursal = objActor.NombreSucursalSII.ToString();
                }
                catch (Exception ex)
                {
                    var error = ex.Message;
                }
                if (certificado != null)
                {
                    resul = true;
                    WriteLog("Certificado Correcto");
                }
                else {
                    // This message box is modal and blocks the calling thread until it is
                    // dismissed.
                    MessageBox.Show("Certificado no pudo ser cargado" + Environment.NewLine + "Debe seleccionar la opción: Bajar archivos modo Offline", "Modo Offline", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    WriteLog("Certificado no ha sido cargado");
                }
            }
            else{
                WriteLog("Online ####", false);
                WriteLog("No se necesita descargar información");
                resul = true;
            }
            return resul;
        }

        public void Detener()
        {
            StatusLocal = "Deteniendo...";
            DetenerWatcher();
            StatusLocal = "Detenido";
        }

        public void checkFolders()
        {
            // CreateDirectory also creates missing parents, so the order of this list does not
            // change the result; existing folders are left as they are.
            var dirs = new List<string>(){
                    _Path + "\\Batch",
                    _Path + "\\Boletas",
                    _Path + "\\Config",
                    _Path + "\\ConsumoFolios",
                    _Path + "\\Emitidos",
                    _Path + "\\Error",
                    _Path + ProcessFolder,
                    _Path + "\\Config\\CDSIG",
                    _Path + "\\Config\\IMP",
                    _Path + "\\Config\\IMP\\Boletas",
                    _Path + "\\Config\\CAF",
                    _Path + "\\Config\\CAF\\T33",
                    _Path + "\\Config\\CAF\\T39",
                    _Path + "\\Config\\CAF\\T52",
                    _Path + "\\Config\\CAF\\T56",
                    _Path + "\\Config\\CAF\\T61",
                    _Path + "\\Config\\CAF\\T110",
                    _Path + "\\Config\\CAF\\T111",
                    _Path + "\\Config\\CAF\\T112"
                };
            foreach (var dir in dirs)
            {
                WriteLog(string.Format("Validando Carpeta ({0})...", dir));
                var exists = System.IO.Directory.Exists(dir);
                if (!exists)
                {
                    System.IO.Directory.CreateDirectory(dir);
                    WriteLog("Creada.",false);
                }
                else {
                    WriteLog("Existe.", false);
                }
            }
        }

        /// <summary>
        /// Creates the folder if needed and starts a watcher that calls OnChanged for each new .xml
        /// file. Only Created is handled, so changes to existing files and renames are not
        /// processed.
        /// </summary>
        private void IniciarWatcher(string Path)
        {
            WriteLog(String.Format("Iniciando Wathcer ({0})",Path));
            var exists = System.IO.Directory.Exists(Path);
            if (!exists)
            {
                System.IO.Directory.CreateDirectory(Path);
                WriteLog(String.Format("Carpeta Creada ({0})", Path));
            }
            watcher = new FileSystemWatcher();
            watchers.Add(watcher);
            // inotify (Mono) watches the path as given: with the system's separators.
            watcher.Path = Path.Replace('\\', System.IO.Path.DirectorySeparatorChar);

            watcher.NotifyFilter =
                  NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;


            watcher.Filter = "*.xml";

            watcher.Created += new FileSystemEventHandler(OnChanged);

            // Events start from here and arrive on thread-pool threads, because no
            // SynchronizingObject is set.
            watcher.EnableRaisingEvents = true;

            Console.WriteLine("Press 'q' to quit the sample.");
        }
        /// <summary>
        /// Same setup as IniciarWatcher, without logging, but new .xml files go to OnSyncronize.
        /// </summary>
        private void IniciarSincroWatcher(string Path)
        {
            var exists = System.IO.Directory.Exists(Path);
            if (!exists)
            {
                System.IO.Directory.CreateDirectory(Path);
            }
            watcher = new FileSystemWatcher();
            watchers.Add(watcher);
            // inotify (Mono) watches the path as given: with the system's separators.
            watcher.Path = Path.Replace('\\', System.IO.Path.DirectorySeparatorChar);

            watcher.NotifyFilter =
                  NotifyFilters.FileName | NotifyFilters.DirectoryName | NotifyFilters.LastWrite | NotifyFilters.LastAccess;


            watcher.Filter = "*.xml";

            watcher.Created += new FileSystemEventHandler(OnSyncronize);

            watcher.EnableRaisingEvents = true;
        }

        /// <summary>
        /// Every watcher Iniciar started is stopped; the handler removed is OnChanged, not
        /// OnSyncronize.
        /// </summary>
        private void DetenerWatcher()
        {
            foreach (var watcher in watchers)
            {
                watcher.EnableRaisingEvents = false;
                watcher.Created -= new FileSystemEventHandler(OnChanged);
            }
        }
        private void OnChanged(object source, FileSystemEventArgs e)
        {
            var procesado = false;
            if (ProcesXML_Pendiente != null)
                ProcesXML_Pendiente(getPendientes());
                // This call is outside the if above, which guards only the event raise, so
                // ProcesarXML runs for every created file.
                procesado = ProcesarXML(new string[] { e.FullPath });

            // Both counts come from getPendientes, which counts the Emitidos folder whichever
            // watched folder the file appeared in.
            var pendientes = getPendientes();
            if (ProcesXML_Procesado != null)
                ProcesXML_Procesado(pendientes);

            Console.WriteLine("File: " + e.FullPath + " " + e.ChangeType);
        }

        private void OnSyncronize(object source, FileSystemEventArgs e)
        {
            var syncronized = false;
            // The setting is read on each event, so turning SubirDteOnline off stops pushes
            // without stopping the watcher.
            if (Properties.Settings.Default.SubirDteOnline)
            {
                syncronized = SincronizarXML(new string[] { e.FullPath });
                if (syncronized)
                {
                    // After a successful push, the whole parent folder, which includes the new
                    // file, is pushed again file by file.
                    var path = Directory.GetParent(e.FullPath).FullName;
                    SyncronizeDirectory(path);
                }
                Console.WriteLine("File: " + e.FullPath + " " + e.ChangeType);
            }
        }

        public int getPendientes()
        {
            // Counts only .xml files directly in Emitidos and stores the count in _pendientes,
            // replacing whatever ProcessDirectory left there.
            var files = Directory.GetFiles(_Path + "\\Emitidos", "*.xml");
            _pendientes = files.Length;
            return _pendientes;
        }

        private void ProcessDirectory(string targetDirectory, bool unitario = true)
        {
            WriteLog(string.Format("Procesando Directorio ({0})", targetDirectory));
            var DirectorioOrd = new DirectoryInfo(targetDirectory);
            // Files are ordered by LastWriteTime, oldest first, so they are handled in the order
            // they were written; subfolders are not searched.
            var files = DirectorioOrd.GetFiles("*.xml").OrderBy(f => f.LastWriteTime).Select(p => p.FullName).ToArray();
            
            // An empty folder raises no events and leaves the counter as it was.
            if (files.Length != 0)
            {
                _pendientes = files.Length;
                WriteLog(string.Format("Encontramos {0} Archivos.", _pendientes));
                {
                    // Example with three files: Pendiente 3, Procesado 2, Pendiente 2, Procesado
                    // 1, Pendiente 1, Procesado 0, then the final Procesado 0 below.
                    if (unitario)
                    {
                        foreach (var fileName in files)
                        {
                            if (ProcesXML_Pendiente != null)
                                ProcesXML_Pendiente(_pendientes);
                            ProcesarXML(new string[] { fileName });
                            _pendientes--;

                            if (ProcesXML_Procesado != null)
                            {
                                ProcesXML_Procesado(_pendientes);
                            }
                        }
                    }
                    else
                    {
                        // Batch mode passes every file in one call with JobType.AutoCommit and
                        // lowers the counter once, so five files end with Procesado 4.
                        ProcesarBatchXML(files, JobType.AutoCommit);
                        _pendientes--;
                    }
                }

                if (ProcesXML_Procesado != null)
                {
                    ProcesXML_Procesado(_pendientes);
                }
            }
        }

        /// <summary>
        /// Pushes each .xml file of the folder on its own, oldest first, trying every file whatever
        /// the previous result; an empty folder does nothing.
        /// </summary>
        private void SyncronizeDirectory(string targetDirectory, bool unitario = true)
        {
            WriteLog(string.Format("SyncronizeDirectory: {0}", targetDirectory));
            var DirectorioOrd = new DirectoryInfo(targetDirectory);
            var files = DirectorioOrd.GetFiles("*.xml").OrderBy(f => f.LastWriteTime).Select(p => p.FullName).ToArray();

            var resul =  false;
            if (files.Length != 0)
            {
                foreach (var fileName in files)
                {
                    resul = SincronizarXML(new string[] { fileName });
                }       
            }
        }
    }
}
