/*
 * Main window that runs a FileMonitor on the working folder from the settings and shows its
 * events: log lines go to one frmLOG, while status and the upload, pending, processed and error
 * counts go to labels through EnPantalla, which moves each update onto the UI thread.
 * IniciarMonitor builds the monitor. Accepting the properties dialog or finishing an offline
 * download stops it with Detener and builds a new one, so changed settings take effect on a fresh
 * monitor. It is stopped when the window closes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using FenlaNix.Controller;
using FenlaNix.Properties;

namespace FenlaNix
{
    public partial class frmPrincipal : Form
    {
        private frmLOG frmLog = null;
        /// <summary>
        /// Replaced on each IniciarMonitor call; every caller after Load stops the old instance
        /// with Detener first.
        /// </summary>
        private FileMonitor fileMonitor = null;

        public frmPrincipal()
        {
            InitializeComponent();
        }

        private void frmPrincipal_Load(object sender, EventArgs e)
        {
            // Created once, before the monitor starts, so the log handlers always have a target;
            // the Log menu shows this same instance.
            frmLog = new frmLOG();
            IniciarMonitor();
        }

        private void frmPrincipal_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The check covers a close before Load created the monitor.
            if (fileMonitor != null)
                fileMonitor.Detener();
        }

        // Crea el monitor de la carpeta de trabajo, se suscribe a sus eventos y lo inicia.
        private void IniciarMonitor()
        {
            // The folder is read from Settings on every call, so a restart after the properties
            // dialog uses the saved value.
            fileMonitor = new FileMonitor(Settings.Default.RutaTrabajo);
            fileMonitor.formulario = this;
            fileMonitor.WriteLogEvent += fileMonitor_WriteLogEvent;
            fileMonitor.PrintBoletaCartaEvent += fileMonitor_PrintBoletaCartaEvent;
            fileMonitor.Status_Change += fileMonitor_Status_Change;
            fileMonitor.ProcesXML_Upload += fileMonitor_ProcesXML_Upload;
            fileMonitor.ProcesXML_Pendiente += fileMonitor_ProcesXML_Pendiente;
            fileMonitor.ProcesXML_Procesado += fileMonitor_ProcesXML_Procesado;
            fileMonitor.ProcesXML_Error += fileMonitor_ProcesXML_Error;
            // Handlers are attached before Iniciar, so events raised once it starts reach them.
            fileMonitor.Iniciar();
        }

        // Los eventos del monitor llegan también desde los hilos de FileSystemWatcher.
        private void EnPantalla(Label label, string texto)
        {
            // BeginInvoke queues the change on the label's thread without blocking, so a watcher
            // thread never waits for the UI.
            if (label.InvokeRequired)
                label.BeginInvoke(new Action(() => label.Text = texto));
            else
                label.Text = texto;
        }

        private void fileMonitor_WriteLogEvent(string log, bool newLine)
        {
            // Desde los hilos de FileSystemWatcher, al hilo de la ventana: frmLog puede no tener aún ventana propia.
            if (InvokeRequired)
                BeginInvoke(new Action(() => frmLog.LogStatus(log, newLine)));
            else
                frmLog.LogStatus(log, newLine);
        }

        // printBTE80mm entrega el HTML de la boleta llenado con sus datos.
        private void fileMonitor_PrintBoletaCartaEvent(string html)
        {
            // The boleta is not printed here; its HTML only goes to the log.
            frmLog.LogStatus("Impresión: " + html);
        }

        private void fileMonitor_Status_Change(string status)
        {
            EnPantalla(lblEstado, status);
        }

        private void fileMonitor_ProcesXML_Upload(int cantidad)
        {
            // Any count above zero shows as connected; zero or less shows no connection.
            EnPantalla(lblConexion, cantidad > 0 ? "Conectado" : "Sin conexión");
        }

        private void fileMonitor_ProcesXML_Pendiente(int cantidad)
        {
            EnPantalla(lblPendientes, cantidad.ToString());
        }

        private void fileMonitor_ProcesXML_Procesado(int cantidad)
        {
            EnPantalla(lblProcesados, cantidad.ToString());
        }

        private void fileMonitor_ProcesXML_Error(int cantidad)
        {
            EnPantalla(lblErrores, cantidad.ToString());
        }

        private void ModoOperacion_ProccesMessageEvent(string mensaje)
        {
            // Attached only while Modo_Offline runs in the offline menu handler.
            frmLog.LogStatus(mensaje);
        }

        private async void propiedadesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmPropiedades frm = new frmPropiedades();
            // El monitor se vuelve a crear con las propiedades guardadas (carpeta, RUT y lo que su
            // descarga offline trajo), una vez que Aceptar termina: el diálogo se cierra antes de que
            // acabe esa descarga (cursor de espera hasta el final).
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                // Polls every 200 ms without blocking the UI thread; the loop ends when the dialog
                // is disposed or its cursor leaves the wait state.
                while (!frm.IsDisposed && frm.Cursor == Cursors.WaitCursor)
                    await Task.Delay(200);
                fileMonitor.Detener();
                IniciarMonitor();
            }
        }

        private void subirCAFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmCAF frm = new frmCAF();
            frm.ShowDialog(this);
        }

        private async void bajarArchivosOfflineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Disabling the item and showing the wait cursor stop a second download from starting
            // while the await below gives the UI thread back.
            bajarArchivosOfflineToolStripMenuItem.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            ModoOperacion.ProccesMessageEvent += ModoOperacion_ProccesMessageEvent;
            bool resultado = await ModoOperacion.Modo_Offline();
            // Detached right after, so a later click does not add a second subscription and
            // duplicate every message.
            ModoOperacion.ProccesMessageEvent -= ModoOperacion_ProccesMessageEvent;
            // The monitor is rebuilt whether or not the download succeeded.
            fileMonitor.Detener();
            IniciarMonitor();
            this.Cursor = Cursors.Default;
            bajarArchivosOfflineToolStripMenuItem.Enabled = true;
            if (resultado)
                MessageBox.Show("Operación completada !", "Modo Offline", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show("Operación no pudo ser completada", "Modo Offline", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void logToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmLog.Show();
            frmLog.BringToFront();
        }
    }
}
