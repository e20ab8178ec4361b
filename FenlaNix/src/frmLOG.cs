using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace FenlaNix
{
    public partial class frmLOG : Form
    {
        public frmLOG()
        {
            InitializeComponent();
        }

        private void frmLOG_Load(object sender, EventArgs e)
        {

            txt_info.ReadOnly = true;
            txt_info.ScrollBars = ScrollBars.Vertical;
        }

        //objeto txt_info
        public TextBox txt_info;

        //metodo que recibe y muestra los informes
        public void LogStatus(string Estado, bool newLine = true)
        {
            // LogStatus may be called from any thread, so the call is re-run on the control's UI
            // thread.
            if (txt_info.InvokeRequired)
            {
                txt_info.Invoke(new Action(() => LogStatus(Estado, newLine)));
                return;

            }
            // With newLine, each entry starts a new timestamped line. Without it, the text joins
            // the current line.
            if (newLine) txt_info.AppendText(string.Format("\r\n{0}: {1}", DateTime.Now.ToString(), Estado));
            else    txt_info.AppendText(string.Format("{0}",Estado));

        }


        private void VerificarTexto(string Texto)
        {

        }

        private void frmLOG_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing only hides the form, so the instance, its text and LogStatus stay usable.
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// Setting Text below raises this event again. Trimming repeats until the split gives 40
        /// entries or fewer, e.g. 41 becomes 40 in one pass.
        /// </summary>
        private void txt_info_TextChanged(object sender, EventArgs e)
        {

            if (txt_info.Text != "")
            {
                //dividimos el texto del objeto txt_info por el salto de linea 
                var Texto = txt_info.Text.Replace("\r", "").Split('\n');
                //creamos una lista de tipo string, donde guardaremos el texto
                List<string> l = new List<string>();

                //si el length del arreglo * (igual a la cantidad de filas de nuestro txt_info
                //sea mayor a 40 eliminaremos las 2 primeras filas del textbox
                if (Texto.Length > 40)
                {
                    string cadena_temp = "";
                    for (int i = 0; i < Texto.Length; i++)
                    {
                        l.Add(Texto[i]);
                    }
                    // LogStatus and the rebuild both start the text with a line break, so the
                    // first entry is empty and these two removals drop one visible line.
                    l.RemoveAt(0);
                    l.RemoveAt(0);
                    for (int i = 0; i < l.Count; i++)
                    {
                        cadena_temp = cadena_temp + string.Format(Environment.NewLine) + l[i];
                    }
                    //reemplazamos el texto del textbox
                    txt_info.Text = txt_info.Text.Replace(txt_info.Text, cadena_temp);
                }
            }
        }

        private void txt_info_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Ctrl + s
            char a = e.KeyChar;
            if (e.KeyChar == 19)
            {
                //limpiamos el textbox
                txt_info.Clear();
            }
        }
    }
}
