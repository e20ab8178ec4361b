/*
 * Lets the user edit and apply the issuer's working settings. On load it fills the printer list,
 * then copies `Settings.Default` and the static `StaticConfig.DeployMode` into the controls.
 * Aceptar first checks that the RUT exists in the Actores table through `StorageAccountWrapper`,
 * then validates the work folder and RUT. `GuardaSettings` writes the controls back, and when the
 * RUT changed an offline preparation runs. The environment combo writes `DeployMode` as soon as it
 * changes, so the value captured at load lets Cancel put it back. The download helpers pull the
 * certificate, CAF XML files and logo from Azure storage into subfolders of the work path's Config
 * folder.
 */
using TalsaTo;
using TalsaTo.Model;
using TalsaTo.SII.Model;
using TalsaTo.Tools;
using FenlaNix.Controller;
using FenlaNix.Properties;
using Microsoft.WindowsAzure.Storage.Blob;
using StorageAccountWrapper;
using System;
using System.Collections.Generic;
using System.Deployment.Application;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows.Forms;
using DTEType = TalsaTo.SII.Model.DTE.DTEType;

namespace FenlaNix {
    public partial class frmPropiedades : Form {
        /*//inicio instancia clase local*/
        private StaticConfig.ModeTypeEnum modoDeployOriginal;

        /// <summary>
        /// Only builds the controls and wires their handlers. Every value shown comes later from
        /// `frmPropiedades_Load`.
        /// </summary>
        public frmPropiedades() {
            InitializeComponent();
        }
        /*//fin instancia clase local*/

        /*//inicio ciclo de vida formulario*/
        private void frmPropiedades_Load(object sender, EventArgs e) {
            // Printers are listed before settings are loaded, so the saved printer name assigned
            // at the end of `CargaSettings` can match an item already in `cmbImpresora`.
            CargaImpresoras();
            CargaSettings();

            try {
                // `ApplicationDeployment.CurrentDeployment` throws `InvalidDeploymentException`
                // when the app was not installed through ClickOnce. The catch then labels the
                // build "Debug Mode" instead of showing a version.
                labVersion.Text = "Version: " + ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
            }
            catch (Exception) { labVersion.Text = "Debug Mode"; }

        }
        /*//fin ciclo de vida formulario*/

        /*//inicio metodos privados*/
        private void CargaSettings() {
            txtRutaTrabajo.Text = Settings.Default.RutaTrabajo;
            cmbModalidadSync.Text = (Settings.Default.FirmaOnline) ? "Online" : "Offline";
            // The download button is enabled only when `FirmaOnline` is false, i.e. when the saved
            // signing mode is Offline.
            btnDownload.Enabled = !Settings.Default.FirmaOnline;
            cmbModalidadUpload.Text = (Settings.Default.SubirDteOnline) ? "Online" : "Offline";
            MtbRutEmisor.Text = Settings.Default.RutEmisor;
            // The mask "90000000-A" has ten positions and its first one is optional. A 7-digit RUT
            // such as "1234567-8" (9 characters) therefore becomes " 1234567-8", which lines the
            // body up with the required digits.
            if (MtbRutEmisor.Text.Length < 10)
                MtbRutEmisor.Text = " " + MtbRutEmisor.Text;

            // Assigning `Value` outside the `NumericUpDown` range throws. The designer leaves the
            // default range of 0 to 100, so the saved copy count must fall within it.
            numImprimirNCopias.Value = Settings.Default.ImprimirNCopias;
            cmbEntornoTrabajo.Items.Clear();
            // Replaces the designer's Offline/Online items with the enum member names. This way
            // the text later parsed by `Enum.Parse`, at save and on selection change, names a
            // member.
            cmbEntornoTrabajo.Items.AddRange(
                Enum.GetNames(typeof(StaticConfig.ModeTypeEnum))
                .Cast<string>()
                .Select(x => x.ToString())
                .ToArray()
                );
            // Captured before the next line, because setting `Text` fires
            // `cmbEntornoTrabajo_SelectedIndexChanged`, which writes `DeployMode`. Cancel restores
            // this copy.
            modoDeployOriginal = StaticConfig.DeployMode;
            cmbEntornoTrabajo.Text = StaticConfig.DeployMode.ToString();
            // If the stored string matches no item ("80mm", "58mm", "Carta" / "Generico",
            // "Propio"), the combo is left with no selection.
            cmbFormatoImpresion.SelectedItem = Settings.Default.FormatoImpresion;
            cmb_DiseñoImpresion.SelectedItem = Settings.Default.DiseñoImpresion;

            // The path text boxes stay disabled whatever the checkbox says. Only the Abrir button
            // follows it, the same rule the `CheckedChanged` handlers apply.
            chkGeneraPDFAdicional.Checked = Settings.Default.PDFAdicional_Check;
            txtRutaPDFAdicional.Text = Settings.Default.PDFAdicional_Path;
            btnAbrirRutaPDFAdicional.Enabled = Settings.Default.PDFAdicional_Check;

            chkGeneraPDFBoletas.Checked = Settings.Default.PDFBoletas_Check;
            txtRutaPDFBoletas.Text = Settings.Default.PDFBoletas_Path;
            btnAbrirRutaPDFBoletas.Enabled = Settings.Default.PDFBoletas_Check;
            
            // On a `DropDownList` combo, setting `Text` selects an item only if an installed
            // printer has exactly that name. Otherwise nothing is selected.
            cmbImpresora.Text = Settings.Default.ImpresoraNombre;

        }

        private void CargaImpresoras(){
            // Appends the name of each printer installed on this machine. Load runs once per form,
            // so the list is not duplicated.
            foreach (string printer in PrinterSettings.InstalledPrinters) {
                cmbImpresora.Items.Add(printer);
            }
        }

        /// <summary>
        /// Downloads the issuer's certificate, writes its trimmed bytes to `Config\CDSIG\CDC` and
        /// stores the password through `Encriptacion` in `CDCP`. The result only reports whether
        /// `CDC` exists afterwards, so a file left by an earlier run also yields true.
        /// </summary>
        private async Task<bool> DescargarCertificadosBlob(string RUTEmpresa) {
            string password = "";
            X509Certificate2 certificado = null;
            byte[] destination = null;
            try {
                // The RUT is trimmed and its hyphen removed, e.g. "12345678-9" becomes
                // "123456789". Only the first dictionary entry is used: its key holds the content
                // and its value the password. An empty dictionary makes `ElementAt(0)` throw, the
                // general catch swallows it, and `certificado` stays null.
                Dictionary<byte[], string> talsaToCert = await Tools.downloadCert(RUTEmpresa.Trim().Replace("-", ""));

                //contenido del certificado 
                byte[] certByte = (from objectCert in talsaToCert
                                   select objectCert).ElementAt(0).Key;
                if (password == "") //verifica si ya se obtuvo la clave del certificado
                    password = (from objectCert in talsaToCert
                                select objectCert).ElementAt(0).Value;

                // Copies from index 27 with length `Length - 28`, which drops the first 27 bytes
                // and the last byte. A 1000-byte download yields 972 bytes, taken from indices 27
                // to 998. Fewer than 28 bytes gives a negative length, and the exception is
                // swallowed below.
                int sourceStartIndex = 27;
                int destinationLength = certByte.Length - 28;
                int destinationStartIndex = 0;
                destination = new byte[destinationLength];
                Array.Copy(certByte, sourceStartIndex, destination, destinationStartIndex, destinationLength);

                // A wrong password or malformed bytes throw here. Such errors are caught below and
                // nothing is written to disk.
                certificado = new X509Certificate2(destination,
                    password,
                    X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
            }
            catch (NullReferenceException) {
                Console.WriteLine("File must be a .cer file. Program does not have access to that type of file.");
            }
            catch (Exception ex) {
                var Mensaje = ex.Message;
            }
            if (certificado != null) {
                // Runs only when the certificate parsed. `File.WriteAllBytes` does not create
                // folders, so `Config\CDSIG` must already exist.
                File.WriteAllBytes(txtRutaTrabajo.Text + @"\Config\CDSIG\CDC", destination);

                /**Inicio de Encriptacion**/
                Encriptacion Codex = new Encriptacion();
                // The RUT exactly as passed in goes to `EncryptStringToFile` together with the
                // certificate password.
                string passwordEnc = RUTEmpresa;
                Codex.EncryptStringToFile(txtRutaTrabajo.Text + @"\Config\CDSIG\CDCP", passwordEnc, password);
                Console.WriteLine("The given password is surely nothing.");

                /*****Fin***/
            }
            //comprueba si existe el fichero
            return File.Exists(txtRutaTrabajo.Text + @"\Config\CDSIG\CDC");
        }

        /// <summary>
        /// Fetches every CAF entry for this RUT and document type from the Caf table and writes
        /// each blob's XML under `Config\CAF\T&lt;type&gt;`. Returns true when at least one file
        /// exists afterwards. Any exception ends the loop, and files written so far still count.
        /// </summary>
        public async Task<bool> DescargarCafBlob(string RutOwner, DTEType TpoDoc) {
            Int32 CantidadArchivosGrabados = 0;
            AUTORIZACION autorizacion;

            try {
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                string idTalsaTo = Guid.NewGuid().ToString();

                StorageAccountWrapper.StorageAccountWrapper wrapper = null;
                string[] aBlobName = null;
                RutOwner = RutOwner.Trim();
                RutOwner = RutOwner.Replace(".", "").Replace("-", "");
                // Normalises the RUT: "12.345.678-9" becomes "123456789" and then "12345678-9",
                // with the hyphen placed before the last character.
                RutOwner = RutOwner.Insert(RutOwner.Length-1, "-");
                // The container name is the lower-cased RUT, as Azure container names must be
                // lower case. A "K" check digit, as in "12345678-K", becomes "12345678-k".
                if (wrapper == null)
                    wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2, RutOwner.ToLower(), null, StaticConfig.Tables.Caf.ToString());
                //Lee el contenido del blob
                List<Table_WCFCafModel> tableWCFCaf = wrapper.GetEntitieOfWCFCaf_by_IDEmpresa_TipoDTE_Estado(RutOwner, (Convert.ToInt32(TpoDoc)), true, "WCFCaf");


                // A null list writes nothing, so the method returns false.
                if (tableWCFCaf != null)
                    foreach (var ItemTabla in tableWCFCaf) {
                        string blobName = ItemTabla.BlobName;
                        char[] separador = { '/' };
                        // The third '/'-separated segment of the blob name is used as the local
                        // file name. For "a/b/caf.xml" it is "caf.xml", and fewer than three
                        // segments throws.
                        aBlobName = blobName.Split(separador);
                        CloudBlockBlob blobDocumento = await wrapper.GetBlob(blobName, RutOwner.ToLower());
                        string ContenidoXml = (string)await wrapper.DownloadBlob(blobDocumento);

                        // The XML is parsed before it is written. A parse failure throws and stops
                        // the loop, so that file and the later ones are skipped.
                        autorizacion = DTETools.ConvertToCafAutorizacion(ContenidoXml);

                        // For type 39 the path is `<work>\Config\CAF\T39\<name>`, and that folder
                        // must exist.
                        File.WriteAllText(txtRutaTrabajo.Text + @"\Config\CAF\T" + Convert.ToInt32(TpoDoc).ToString() + @"\" + aBlobName[2], ContenidoXml);
                        CantidadArchivosGrabados = CantidadArchivosGrabados + Convert.ToInt32(File.Exists(txtRutaTrabajo.Text + @"\Config\CAF\T" + Convert.ToInt32(TpoDoc).ToString() + @"\" + aBlobName[2]));
                    }
            }
            catch (Exception ex) {
                var Mensaje = ex.Message;
            }
            return Convert.ToBoolean(CantidadArchivosGrabados);
        }

        /// <summary>
        /// Reads a blob as bytes through the connection from `Utils.ObtenerConexionAzure`. On any
        /// failure it shows a message, waits one second and returns null, so callers must check for
        /// null.
        /// </summary>
        public async Task<byte[]> LeerByteArrayBlob(string sRutaContenedorBlob,string ContainerName) {
            try {
                StorageAccountWrapper.StorageAccountWrapper wrapper = Utils.ObtenerConexionAzure(StaticConfig.Tables.BlobStorage);

                //Lee el contenido del blob
                CloudBlockBlob blobDocumento = await wrapper.GetBlob(sRutaContenedorBlob, ContainerName);
                byte[] MatrizContenidoXml = (byte[])await wrapper.DownloadBlobToByteArray(blobDocumento);
                return MatrizContenidoXml;

            }
            catch (Exception) {
                MessageBox.Show("Archivo: " + sRutaContenedorBlob + " no pudo ser leido", "Proceso de Archivo", MessageBoxButtons.OK);
                await System.Threading.Tasks.Task.Delay(1000);
                return null;
            }
        }

        private void GuardaSettings() {
            string MtbRutEmisorTrim="";
            if (!MtbRutEmisor.Text.Contains("-"))
            {
                MtbRutEmisor.Text.Insert(MtbRutEmisor.Text.Length - 1, "-");
            }

            // Trimming drops the pad space added at load, so " 1234567-8" is saved as "1234567-8".
            MtbRutEmisorTrim = MtbRutEmisor.Text.Trim();
            Settings.Default.RutEmisor = MtbRutEmisorTrim;
            Settings.Default.RutaTrabajo = txtRutaTrabajo.Text;

            // Only the exact text "Offline" maps to false; any other selection saves true. The
            // upload combo follows the same rule.
            if (cmbModalidadSync.SelectedItem.ToString() == "Offline") {
                Settings.Default.FirmaOnline = false;
            }
            else {
                Settings.Default.FirmaOnline = true;
            }

            if (cmbModalidadUpload.SelectedItem.ToString() == "Offline") {
                Settings.Default.SubirDteOnline = false;
            }
            else {
                Settings.Default.SubirDteOnline = true;
            }
            Settings.Default.PDFAdicional_Check = chkGeneraPDFAdicional.Checked;
            // The path is stored only while the box is checked. Unchecking keeps the last saved
            // path in settings.
            if (chkGeneraPDFAdicional.Checked) {
                Settings.Default.PDFAdicional_Path = txtRutaPDFAdicional.Text;
            }

            Settings.Default.PDFBoletas_Check = chkGeneraPDFBoletas.Checked;
            if (chkGeneraPDFBoletas.Checked)
            {
                Settings.Default.PDFBoletas_Path = txtRutaPDFBoletas.Text;
            }
            Settings.Default.ImprimirNCopias = Convert.ToInt32(numImprimirNCopias.Value);
            // These three combos must each have a selection. A null `SelectedItem` throws before
            // `Save`, and the exception reaches `btnAceptar_Click`'s catch.
            Settings.Default.FormatoImpresion = cmbFormatoImpresion.SelectedItem.ToString();
            Settings.Default.DiseñoImpresion = cmb_DiseñoImpresion.SelectedItem.ToString();
            Settings.Default.ImpresoraNombre = cmbImpresora.SelectedItem.ToString();
            Settings.Default.Save();

            // Applied after `Save`, from the same enum names loaded into the combo.
            StaticConfig.DeployMode = (StaticConfig.ModeTypeEnum)Enum.Parse(typeof(StaticConfig.ModeTypeEnum), cmbEntornoTrabajo.Text);

            // Built from the work path just saved, so `checkFolders` runs against the new folder.
            FileMonitor fileMonitor = new FileMonitor(Settings.Default.RutaTrabajo);
            fileMonitor.checkFolders();

            // Lets the caller of `ShowDialog` tell a saved result from Cancel, which sets No.
            this.DialogResult = DialogResult.OK;
        }
        /*//fin metodos privados*/

        /*//inicio Botones*/
        private void btnCancelar_Click(object sender, EventArgs e) {
            // Undoes any environment change the combo already applied to the static `DeployMode`
            // during editing.
            StaticConfig.DeployMode = modoDeployOriginal;
            this.DialogResult = DialogResult.No;

            Close();
        }

        private async void btnAceptar_Click(object sender, EventArgs e) {
            try {

                int numeroRut = 0;
                bool lResultado = false;
                // Must be computed before `GuardaSettings` overwrites `RutEmisor`, or the
                // comparison would always match.
                bool lRutCambiado = MtbRutEmisor.Text != Settings.Default.RutEmisor.Trim();
                //Obtiene la conexion de azure
                string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
                string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
                StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2);
                // The issuer must exist in the Actores table under partition "talsato-cl". This
                // check runs before anything changes, and its message reaches the catch below.
                Table_ActoresModel actor = await wrapper.ReadTableEntity<Table_ActoresModel>("talsato-cl", MtbRutEmisor.Text.Trim(), StaticConfig.Tables.Actores.ToString());
                if (actor == null) {
                    throw new Exception("Rut NO registrado en TalsaTo");
                }

                // Each early return below re-enables the button and restores the cursor, so the
                // form stays usable.
                btnAceptar.Enabled = false;
                this.Cursor = Cursors.WaitCursor;

                if (txtRutaTrabajo.Text == null || txtRutaTrabajo.Text == "") {
                    MessageBox.Show("Debe asignar una carpeta de trabajo","Carpeta de trabajo", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnAceptar.Enabled = true;
                    this.Cursor = Cursors.Default;
                    return;
                }

                if (MtbRutEmisor.Text.Contains("-")) {
                    // `TryParse` accepts leading spaces. For " 1234567-8" the part before the
                    // hyphen, " 1234567", parses to 1234567, while "12A45678-9" fails.
                    lResultado = Int32.TryParse(MtbRutEmisor.Text.Substring(0, MtbRutEmisor.Text.IndexOf("-")), out numeroRut);
                    if (!lResultado) {
                        MessageBox.Show("Rut incorrecto", "Rut Emisor DTE", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        btnAceptar.Enabled = true;
                        this.Cursor = Cursors.Default;
                        return;
                    }
                }
                else {
                    MessageBox.Show("Rut incorrecto. debe contener un guion", "Rut Emisor DTE", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    btnAceptar.Enabled = true;
                    this.Cursor = Cursors.Default;
                    return;
                }

                // Settings are saved only after the actor, folder and RUT checks have all passed.
                GuardaSettings();

                if (lRutCambiado) {
                    // The handler is attached only for this call and detached afterwards, so
                    // repeated clicks do not stack handlers.
                    ModoOperacion.ProccesMessageEvent += ModoOperacion_ProccesMessageEvent;
                    var resultado = await ModoOperacion.Modo_Offline();
                    ModoOperacion.ProccesMessageEvent -= ModoOperacion_ProccesMessageEvent;

                    // Only the four-digit year of the resolution date is kept, formatted with
                    // "yyyy".
                    Settings.Default.FchResolucion = Convert.ToDateTime(actor.FechaResolucion).ToString("yyyy");
                    Settings.Default.NroResolucion = actor.NumeroResolucion.ToString();
                }
                this.Cursor = Cursors.Default;
                Close();
            }
            catch (Exception ex) {
                // Every failure ends here, including an unregistered RUT or an error while saving.
                // The form stays open with the message shown.
                btnAceptar.Enabled = true;
                this.Cursor = Cursors.Default;
                MessageBox.Show(ex.Message, "Grabar propiedades de Emisor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void ModoOperacion_ProccesMessageEvent(string mensaje) {
            // Progress messages from `ModoOperacion` arrive here and are not displayed.
            string P = " ";
        }

        private void btnAbrirRutaTrabajo_Click(object sender, EventArgs e) {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            DialogResult result;
            result = folderBrowserDialog.ShowDialog();
            // The path box is disabled, so this dialog is the only way to change the work folder.
            txtRutaTrabajo.Text = folderBrowserDialog.SelectedPath;
        }

        private void btnAbrirRutaPDFAdicional_Click(object sender, EventArgs e) {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            DialogResult result;
            result = folderBrowserDialog.ShowDialog();
            txtRutaPDFAdicional.Text = folderBrowserDialog.SelectedPath;
        }

        /// <summary>
        /// Realiza las acciones necesarias para trabajar en modo offline
        /// </summary>
        private async Task<bool> Modo_Offline() {
            // Uses the saved work path and RUT. Exceptions, such as an unregistered RUT, propagate
            // to the caller.
            string rutaTrabajo = Settings.Default.RutaTrabajo;
            bool certificadoGrabado = false;
            bool archivoGrabado = false;
            string rutEmisor = Settings.Default.RutEmisor.Trim();
            //Obtiene la conexion de azure
            string connString = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey1);
            string connString2 = string.Format(StaticConfig._connStringFormat, StaticConfig._accountName, StaticConfig._accountKey2);
            StorageAccountWrapper.StorageAccountWrapper wrapper = new StorageAccountWrapper.StorageAccountWrapper(connString, connString2);
            Table_ActoresModel actor = await wrapper.ReadTableEntity<Table_ActoresModel>("talsato-cl", MtbRutEmisor.Text.Trim(), StaticConfig.Tables.Actores.ToString());
            if (actor == null) {
                throw new Exception("Rut NO registrado en TalsaTo");
            }
            this.Cursor = Cursors.WaitCursor;

            // Deletes every .xml file under `Config\CAF` and its subfolders before downloading, so
            // only freshly fetched CAFs remain. `GetFiles` throws if that folder is missing.
            string[] fileEntries = new DirectoryInfo(rutaTrabajo + "\\Config\\CAF").GetFiles("*.xml",SearchOption.AllDirectories)
                .Select(p=>p.FullName)
                .ToArray(); foreach (var FileName in fileEntries) {
                File.Delete(FileName);
            }

            //descarga el certificado desde el blob
            certificadoGrabado = await DescargarCertificadosBlob(rutEmisor);

            //  DTE 39
            archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item39);

            //  DTE 33
            archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item33);

            //  DTE 61
            archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item61);


            //  DTE 56
            archivoGrabado = await DescargarCafBlob(rutEmisor, DTEType.Item56);

            //Copio el logo de boleta para impresion
            byte[] aLogo = await global::TalsaTo.Tools.Certificacion.SetBasico.LeerImagen("logo-boleta.png", rutEmisor);
            // Needs `Config\IMP\Boletas` to exist. The return value reflects only the certificate
            // download; the four CAF results are not part of it.
            File.WriteAllBytes(rutaTrabajo + @"\Config\IMP\Boletas\logo-boleta.png", aLogo);
            this.Cursor = Cursors.Default;
            return certificadoGrabado;
        }

        private async void btnDownload_Click(object sender, EventArgs e) {
            try {
                // Any exception from `Modo_Offline` is shown as a warning, and the form stays
                // open.
                bool lResultado = await Modo_Offline();
                if (lResultado) {
                    MessageBox.Show("Operación completada !", "Modo Offline", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else if (!lResultado) {
                    MessageBox.Show("Operación no pudo ser completada. Se restaurará al modo anterior", "Modo Offline", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, "Descarga de archivos", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
        }

        private void MtbRutEmisor_Leave(object sender, EventArgs e) {
            // Pads exactly as load does, then compares trimmed values. Focus loss after a real RUT
            // change wipes the local configuration before Aceptar is pressed.
            if (MtbRutEmisor.Text.Length < 10)
                MtbRutEmisor.Text = " " + MtbRutEmisor.Text;
            // Runs on focus loss of the RUT box only when the value differs from the saved one.
            if (MtbRutEmisor.Text.Trim() != Settings.Default.RutEmisor.Trim())
                LimpiarConfiguracion();
        }

        /// <summary>
        /// Deletes every file and subfolder inside `&lt;work&gt;\Config`, leaving the Config folder
        /// itself, then calls `Settings.Default.Reset()` to restore every setting to its default.
        /// An empty work path returns first, and nothing is touched.
        /// </summary>
        private void LimpiarConfiguracion() {
            string path = Settings.Default.RutaTrabajo;

            if (path.Length == 0) return;

            DirectoryInfo di = new DirectoryInfo(path + @"\Config\");

            foreach (FileInfo file in di.GetFiles()) {
                file.Delete();
            }
            foreach (DirectoryInfo dir in di.GetDirectories()) {
                dir.Delete(true);
            }
            Settings.Default.Reset();
        }
        private void cmbModalidadSync_SelectedIndexChanged(object sender, EventArgs e) {

        }

        private void MtbRutEmisor_TypeValidationCompleted(object sender, TypeValidationEventArgs e) {
            // A parsed value without a hyphen shows a tooltip and sets `Cancel`, which keeps focus
            // in the box. Input that fails the mask only shows the tooltip. Each tooltip appears
            // 20 pixels above the box for 5000 ms.
            if (e.IsValidInput) {
                string strRUT = (string)e.ReturnValue;
                if (!strRUT.Contains("-")) {
                    toolTip1.ToolTipTitle = "Rut NO valido";
                    toolTip1.Show("el rut debe contener un guion.", (IWin32Window)MtbRutEmisor, 0, -20, 5000);
                    e.Cancel = true;
                    return;
                }
            }
            else {
                toolTip1.ToolTipTitle = "Rut NO valido";
                toolTip1.Show("Los datos suministrados deben ser un rut con el formato 99999999-9", (IWin32Window)MtbRutEmisor, 0, -20, 5000);
            }
        }

        private void labVersion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            VerificaActualizaciones();
        }

        private void VerificaActualizaciones() {
            // The update check runs only for a ClickOnce installation. Each failure to check shows
            // a message and returns without updating.
            if (ApplicationDeployment.IsNetworkDeployed) {
                Boolean updateAvailable = false;
                ApplicationDeployment currentDeployment = ApplicationDeployment.CurrentDeployment;

                try {
                    updateAvailable = currentDeployment.CheckForUpdate();
                }
                catch (DeploymentDownloadException dde) {
                    System.Windows.Forms.MessageBox.Show("The application cannt check for the existence of a new version at this time. \n\nPlease check your network connection, or try again later. Error: " + dde);
                    return;
                }
                catch (InvalidDeploymentException ide) {
                    System.Windows.Forms.MessageBox.Show("The application cannot check for an update. The ClickOnce deployment is corrupt. Please redeploy the application and try again. Error: " + ide.Message);
                    return;
                }
                catch (InvalidOperationException ioe) {
                    System.Windows.Forms.MessageBox.Show("This application cannot check for an update. This most often happens if the application is already in the process of updating. Error: " + ioe.Message);
                    return;
                }
                if (updateAvailable) {
                    try {
                        // After a successful `Update`, `Application.Restart` closes this process
                        // and starts the installed new version.
                        currentDeployment.Update();
                        System.Windows.Forms.MessageBox.Show("The application has been upgraded, and will now restart.");
                        Application.Restart();
                    }
                    catch (DeploymentDownloadException dde) {
                        System.Windows.Forms.MessageBox.Show("Cannot install the latest version of the application. Either the deployment server is unavailable, or your network connection is down. \n\nPlease check your network connection, or try again later. Error: " + dde.Message);
                    }
                    catch (TrustNotGrantedException tnge) {
                        System.Windows.Forms.MessageBox.Show("The application cannot be updated. The system did not grant the application the appropriate level of trust. Please contact your system administrator or help desk for further troubleshooting. Error: " + tnge.Message);
                    }
                }
            }
        }

        private void chkGeneraPDFAdicional_CheckedChanged(object sender, EventArgs e) {
            // Only the button follows the checkbox; the path box stays disabled.
            btnAbrirRutaPDFAdicional.Enabled = chkGeneraPDFAdicional.Checked;
        }

        private void cmbEntornoTrabajo_SelectedIndexChanged(object sender, EventArgs e) {
            // Writes the global mode immediately on every selection, which is why Cancel restores
            // the copy captured at load.
            StaticConfig.DeployMode = (StaticConfig.ModeTypeEnum)Enum.Parse(typeof(StaticConfig.ModeTypeEnum), cmbEntornoTrabajo.Text);
        }

        private void btnAbrirRutaPDFBoletas_Click(object sender, EventArgs e) {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            DialogResult result;
            result = folderBrowserDialog.ShowDialog();
            // As with the work path, the disabled Boletas path box can only be filled through this
            // dialog.
            txtRutaPDFBoletas.Text = folderBrowserDialog.SelectedPath;
        }

        private void chkGeneraPDFBoletas_CheckedChanged(object sender, EventArgs e) {
            btnAbrirRutaPDFBoletas.Enabled = chkGeneraPDFBoletas.Checked;
        }

        private void label1_Click(object sender, EventArgs e) {

        }
        /*//fin Botones*/
    }
}
