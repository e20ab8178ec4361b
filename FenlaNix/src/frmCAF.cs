/*
 * Lets the user pick one or more XML CAF files and uploads each one for the issuer RUT read from
 * settings when the form is built. The click handler reads each file as ISO-8859-1, parses it with
 * DTETools, checks that its issuer matches, asks SetBasico whether the file is already stored, and
 * writes and logs new ones before reporting how many were uploaded.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TalsaTo.SII.Model;
using TalsaTo.Tools;
using TalsaTo.Tools.Certificacion;
using FenlaNix.Properties;
using System.IO;

namespace FenlaNix
{
    public partial class frmCAF : Form
    {

        public frmCAF()
        {
            InitializeComponent();

            // If reading the setting throws, the exception is swallowed and RutEmisor keeps its
            // empty default, so the click handler stops at its empty-RUT warning.
            try
            {
                RutEmisor = Settings.Default.RutEmisor;
            }
            catch (Exception ex)
            {
                var Error = ex.Message;
            }


        }

        string RutEmisor = "";

        private async void btnSubirArchivosCAF_Click(object sender, EventArgs e)
        {

            char[] separador = ".".ToCharArray();
            char[] Guion = "-".ToCharArray();
            string NumeroRut = "";
            string DigitoRut = "";
            string TipoDocCaf = "";

            if (RutEmisor == "")
            {
                System.Windows.Forms.MessageBox.Show("Debe completar el Rut del Emisor del certificado", "Certificado", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The RUT is split at the hyphen: "12345678-K" gives "12345678" and "k".
            NumeroRut = RutEmisor.Split(Guion)[0];
            DigitoRut = RutEmisor.Split(Guion)[1].ToLower();

            OpenFileDialog ofgCafSetPruebasBasico = new OpenFileDialog();
            ofgCafSetPruebasBasico.InitialDirectory = "Desktop";
            ofgCafSetPruebasBasico.Filter = "files (*.xml)|*.xml";
            ofgCafSetPruebasBasico.FilterIndex = 2;
            ofgCafSetPruebasBasico.RestoreDirectory = true;
            ofgCafSetPruebasBasico.Multiselect = true;

            string sNombreArchivoCAF = "";
            Encoding encoding = Encoding.GetEncoding("ISO-8859-1");
            string fileText = "";
            int nArchivosSubidos = 0;


            if (ofgCafSetPruebasBasico.ShowDialog() == DialogResult.OK)
            {
                if (ofgCafSetPruebasBasico.FileNames.Count() > 0)
                {
                    // With Multiselect, FileName holds the first selected file, so the box shows
                    // that file's folder.
                    txtPathCAF.Text = Path.GetDirectoryName(ofgCafSetPruebasBasico.FileName);
                    string Extension = ofgCafSetPruebasBasico.FileName.Split(separador)[1];
                    sNombreArchivoCAF = ofgCafSetPruebasBasico.FileName;
                }

                foreach (string nombreArchivoCAF in ofgCafSetPruebasBasico.FileNames)
                {
                    try
                    {

                        fileText = File.ReadAllText(nombreArchivoCAF, encoding);

                        AUTORIZACIONCAF autorizacionCAF = DTETools.ConvertToCafAutorizacion(fileText).CAF;

                        // TD is converted to an int and back to text so the folder uses its plain
                        // number form, e.g. a text "033" becomes "33".
                        TipoDocCaf = Convert.ToInt32(autorizacionCAF.DA.TD).ToString();

                        // The issuer check is an exact, case-sensitive string match; a mismatch
                        // ends the whole handler, so the remaining files are skipped and no count
                        // message appears.
                        if (RutEmisor != autorizacionCAF.DA.RE)
                        {
                            MessageBox.Show("Archivo CAF no pertenece al Emisor", "subir CAFs", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            return;
                        }

                        bool lExiste = await SetBasico.ExisteArchivo("CAF/" + TipoDocCaf + "/" + Path.GetFileName(nombreArchivoCAF), RutEmisor.ToLower());

                        if (!lExiste)
                        {
                            await SetBasico.GrabarArchivo("CAF/" + TipoDocCaf + "/" + Path.GetFileName(nombreArchivoCAF), fileText, RutEmisor, "text/xml; encoding='ISO-8859-1'");
                            SetBasico.LogWCFCAF(Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), autorizacionCAF, "CAF/" + TipoDocCaf + "/" + Path.GetFileName(nombreArchivoCAF));
                            nArchivosSubidos += 1;
                        }
                        else
                        {
                            MessageBox.Show("El archivo ya fue subido con anterioridad.", "Subir Archivos", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that fails to read, parse or upload is reported with its name and
                        // error, skipped, and the loop goes on.
                        string Mensaje = ex.Message;
                        MessageBox.Show("No se pudo subir el archivo " + nombreArchivoCAF + ": " + Mensaje, "Subir Archivos", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }

                // The count covers only newly written files, not duplicates or files that failed.
                MessageBox.Show(nArchivosSubidos.ToString() + " archivo(s) subidos", "Subir Archivos", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                LblCAFs.Text = nArchivosSubidos.ToString() + " archivo(s) subidos";

            }


        }


    }
}
