namespace FenlaNix {
    partial class frmPropiedades {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPropiedades));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnAbrirRutaPDFBoletas = new System.Windows.Forms.Button();
            this.chkGeneraPDFBoletas = new System.Windows.Forms.CheckBox();
            this.txtRutaPDFBoletas = new System.Windows.Forms.TextBox();
            this.chkGeneraPDFAdicional = new System.Windows.Forms.CheckBox();
            this.btnAbrirRutaPDFAdicional = new System.Windows.Forms.Button();
            this.txtRutaPDFAdicional = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnAceptar = new System.Windows.Forms.Button();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.labVersion = new System.Windows.Forms.LinkLabel();
            this.cmb_DiseñoImpresion = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cmbFormatoImpresion = new System.Windows.Forms.ComboBox();
            this.numImprimirNCopias = new System.Windows.Forms.NumericUpDown();
            this.lbl_copias = new System.Windows.Forms.Label();
            this.cmbEntornoTrabajo = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.cmbModalidadUpload = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.btnDownload = new System.Windows.Forms.Button();
            this.MtbRutEmisor = new System.Windows.Forms.MaskedTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbModalidadSync = new System.Windows.Forms.ComboBox();
            this.btnAbrirRutaTrabajo = new System.Windows.Forms.Button();
            this.txtRutaTrabajo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.cmbImpresora = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numImprimirNCopias)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cmbImpresora);
            this.groupBox1.Controls.Add(this.btnAbrirRutaPDFBoletas);
            this.groupBox1.Controls.Add(this.chkGeneraPDFBoletas);
            this.groupBox1.Controls.Add(this.txtRutaPDFBoletas);
            this.groupBox1.Controls.Add(this.chkGeneraPDFAdicional);
            this.groupBox1.Controls.Add(this.btnAbrirRutaPDFAdicional);
            this.groupBox1.Controls.Add(this.txtRutaPDFAdicional);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.labVersion);
            this.groupBox1.Controls.Add(this.cmb_DiseñoImpresion);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.cmbFormatoImpresion);
            this.groupBox1.Controls.Add(this.numImprimirNCopias);
            this.groupBox1.Controls.Add(this.lbl_copias);
            this.groupBox1.Controls.Add(this.cmbEntornoTrabajo);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.cmbModalidadUpload);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.btnDownload);
            this.groupBox1.Controls.Add(this.MtbRutEmisor);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.cmbModalidadSync);
            this.groupBox1.Controls.Add(this.btnAbrirRutaTrabajo);
            this.groupBox1.Controls.Add(this.txtRutaTrabajo);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(521, 498);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // btnAbrirRutaPDFBoletas
            // 
            this.btnAbrirRutaPDFBoletas.Location = new System.Drawing.Point(435, 173);
            this.btnAbrirRutaPDFBoletas.Name = "btnAbrirRutaPDFBoletas";
            this.btnAbrirRutaPDFBoletas.Size = new System.Drawing.Size(64, 23);
            this.btnAbrirRutaPDFBoletas.TabIndex = 30;
            this.btnAbrirRutaPDFBoletas.Text = "Abrir";
            this.btnAbrirRutaPDFBoletas.UseVisualStyleBackColor = true;
            this.btnAbrirRutaPDFBoletas.Click += new System.EventHandler(this.btnAbrirRutaPDFBoletas_Click);
            // 
            // chkGeneraPDFBoletas
            // 
            this.chkGeneraPDFBoletas.AutoSize = true;
            this.chkGeneraPDFBoletas.Location = new System.Drawing.Point(7, 154);
            this.chkGeneraPDFBoletas.Name = "chkGeneraPDFBoletas";
            this.chkGeneraPDFBoletas.Size = new System.Drawing.Size(174, 20);
            this.chkGeneraPDFBoletas.TabIndex = 29;
            this.chkGeneraPDFBoletas.Text = "Generar PDF de Boletas";
            this.chkGeneraPDFBoletas.UseVisualStyleBackColor = true;
            this.chkGeneraPDFBoletas.CheckedChanged += new System.EventHandler(this.chkGeneraPDFBoletas_CheckedChanged);
            // 
            // txtRutaPDFBoletas
            // 
            this.txtRutaPDFBoletas.Enabled = false;
            this.txtRutaPDFBoletas.Location = new System.Drawing.Point(7, 174);
            this.txtRutaPDFBoletas.Name = "txtRutaPDFBoletas";
            this.txtRutaPDFBoletas.Size = new System.Drawing.Size(422, 22);
            this.txtRutaPDFBoletas.TabIndex = 28;
            // 
            // chkGeneraPDFAdicional
            // 
            this.chkGeneraPDFAdicional.AutoSize = true;
            this.chkGeneraPDFAdicional.Location = new System.Drawing.Point(7, 107);
            this.chkGeneraPDFAdicional.Name = "chkGeneraPDFAdicional";
            this.chkGeneraPDFAdicional.Size = new System.Drawing.Size(231, 20);
            this.chkGeneraPDFAdicional.TabIndex = 27;
            this.chkGeneraPDFAdicional.Text = "Generar PDF en carpeta adicional";
            this.chkGeneraPDFAdicional.UseVisualStyleBackColor = true;
            this.chkGeneraPDFAdicional.CheckedChanged += new System.EventHandler(this.chkGeneraPDFAdicional_CheckedChanged);
            // 
            // btnAbrirRutaPDFAdicional
            // 
            this.btnAbrirRutaPDFAdicional.Location = new System.Drawing.Point(435, 126);
            this.btnAbrirRutaPDFAdicional.Name = "btnAbrirRutaPDFAdicional";
            this.btnAbrirRutaPDFAdicional.Size = new System.Drawing.Size(64, 23);
            this.btnAbrirRutaPDFAdicional.TabIndex = 26;
            this.btnAbrirRutaPDFAdicional.Text = "Abrir";
            this.btnAbrirRutaPDFAdicional.UseVisualStyleBackColor = true;
            this.btnAbrirRutaPDFAdicional.Click += new System.EventHandler(this.btnAbrirRutaPDFAdicional_Click);
            // 
            // txtRutaPDFAdicional
            // 
            this.txtRutaPDFAdicional.Enabled = false;
            this.txtRutaPDFAdicional.Location = new System.Drawing.Point(7, 127);
            this.txtRutaPDFAdicional.Name = "txtRutaPDFAdicional";
            this.txtRutaPDFAdicional.Size = new System.Drawing.Size(422, 22);
            this.txtRutaPDFAdicional.TabIndex = 25;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnAceptar);
            this.panel1.Controls.Add(this.btnCancelar);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 441);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(513, 53);
            this.panel1.TabIndex = 23;
            // 
            // btnAceptar
            // 
            this.btnAceptar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnAceptar.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.btnAceptar.Location = new System.Drawing.Point(192, 0);
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.Size = new System.Drawing.Size(321, 53);
            this.btnAceptar.TabIndex = 6;
            this.btnAceptar.Text = "Aceptar";
            this.btnAceptar.UseVisualStyleBackColor = true;
            this.btnAceptar.Click += new System.EventHandler(this.btnAceptar_Click);
            // 
            // btnCancelar
            // 
            this.btnCancelar.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnCancelar.ForeColor = System.Drawing.Color.Red;
            this.btnCancelar.Location = new System.Drawing.Point(0, 0);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(192, 53);
            this.btnCancelar.TabIndex = 5;
            this.btnCancelar.Text = "Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // labVersion
            // 
            this.labVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labVersion.AutoSize = true;
            this.labVersion.Location = new System.Drawing.Point(417, 416);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new System.Drawing.Size(97, 16);
            this.labVersion.TabIndex = 22;
            this.labVersion.TabStop = true;
            this.labVersion.Text = "Version: 0.0.0.0";
            this.labVersion.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labVersion_LinkClicked);
            // 
            // cmb_DiseñoImpresion
            // 
            this.cmb_DiseñoImpresion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_DiseñoImpresion.FormattingEnabled = true;
            this.cmb_DiseñoImpresion.Items.AddRange(new object[] {
            "Generico",
            "Propio"});
            this.cmb_DiseñoImpresion.Location = new System.Drawing.Point(241, 346);
            this.cmb_DiseñoImpresion.Name = "cmb_DiseñoImpresion";
            this.cmb_DiseñoImpresion.Size = new System.Drawing.Size(188, 24);
            this.cmb_DiseñoImpresion.TabIndex = 21;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(103, 350);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(116, 28);
            this.label8.TabIndex = 20;
            this.label8.Text = "Diseño Impresión:";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(95, 319);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(124, 28);
            this.label7.TabIndex = 19;
            this.label7.Text = "Formato Impresión:";
            // 
            // cmbFormatoImpresion
            // 
            this.cmbFormatoImpresion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFormatoImpresion.FormattingEnabled = true;
            this.cmbFormatoImpresion.Items.AddRange(new object[] {
            "80mm",
            "58mm",
            "Carta"});
            this.cmbFormatoImpresion.Location = new System.Drawing.Point(241, 316);
            this.cmbFormatoImpresion.Name = "cmbFormatoImpresion";
            this.cmbFormatoImpresion.Size = new System.Drawing.Size(188, 24);
            this.cmbFormatoImpresion.TabIndex = 18;
            // 
            // numImprimirNCopias
            // 
            this.numImprimirNCopias.Location = new System.Drawing.Point(314, 32);
            this.numImprimirNCopias.Name = "numImprimirNCopias";
            this.numImprimirNCopias.Size = new System.Drawing.Size(81, 22);
            this.numImprimirNCopias.TabIndex = 17;
            this.numImprimirNCopias.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numImprimirNCopias.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // lbl_copias
            // 
            this.lbl_copias.AutoSize = true;
            this.lbl_copias.Location = new System.Drawing.Point(311, 13);
            this.lbl_copias.Name = "lbl_copias";
            this.lbl_copias.Size = new System.Drawing.Size(127, 16);
            this.lbl_copias.TabIndex = 15;
            this.lbl_copias.Text = "Cantidad de Copias";
            // 
            // cmbEntornoTrabajo
            // 
            this.cmbEntornoTrabajo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbEntornoTrabajo.FormattingEnabled = true;
            this.cmbEntornoTrabajo.Items.AddRange(new object[] {
            "Offline",
            "Online"});
            this.cmbEntornoTrabajo.Location = new System.Drawing.Point(241, 286);
            this.cmbEntornoTrabajo.Name = "cmbEntornoTrabajo";
            this.cmbEntornoTrabajo.Size = new System.Drawing.Size(188, 24);
            this.cmbEntornoTrabajo.TabIndex = 14;
            this.cmbEntornoTrabajo.SelectedIndexChanged += new System.EventHandler(this.cmbEntornoTrabajo_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(95, 286);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(140, 28);
            this.label6.TabIndex = 13;
            this.label6.Text = "Entorno de Trabajo:";
            // 
            // cmbModalidadUpload
            // 
            this.cmbModalidadUpload.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModalidadUpload.FormattingEnabled = true;
            this.cmbModalidadUpload.Items.AddRange(new object[] {
            "Offline",
            "Online"});
            this.cmbModalidadUpload.Location = new System.Drawing.Point(241, 255);
            this.cmbModalidadUpload.Name = "cmbModalidadUpload";
            this.cmbModalidadUpload.Size = new System.Drawing.Size(188, 24);
            this.cmbModalidadUpload.TabIndex = 12;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(40, 255);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(203, 28);
            this.label5.TabIndex = 11;
            this.label5.Text = "Modalidad Sincronización DTE:";
            // 
            // btnDownload
            // 
            this.btnDownload.Enabled = false;
            this.btnDownload.Location = new System.Drawing.Point(435, 224);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(64, 23);
            this.btnDownload.TabIndex = 10;
            this.btnDownload.Text = "Bajar";
            this.btnDownload.UseVisualStyleBackColor = true;
            this.btnDownload.Visible = false;
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // MtbRutEmisor
            // 
            this.MtbRutEmisor.Location = new System.Drawing.Point(7, 28);
            this.MtbRutEmisor.Mask = "90000000-A";
            this.MtbRutEmisor.Name = "MtbRutEmisor";
            this.MtbRutEmisor.Size = new System.Drawing.Size(86, 22);
            this.MtbRutEmisor.TabIndex = 9;
            this.MtbRutEmisor.Text = "111111111";
            this.MtbRutEmisor.TypeValidationCompleted += new System.Windows.Forms.TypeValidationEventHandler(this.MtbRutEmisor_TypeValidationCompleted);
            this.MtbRutEmisor.Leave += new System.EventHandler(this.MtbRutEmisor_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(7, 9);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(173, 16);
            this.label4.TabIndex = 7;
            this.label4.Text = "Rut Empresa Emisora DTE:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(47, 226);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(188, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "Modalidad de Timbre y Firma:";
            // 
            // cmbModalidadSync
            // 
            this.cmbModalidadSync.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbModalidadSync.FormattingEnabled = true;
            this.cmbModalidadSync.Items.AddRange(new object[] {
            "Online",
            "Offline"});
            this.cmbModalidadSync.Location = new System.Drawing.Point(241, 223);
            this.cmbModalidadSync.Margin = new System.Windows.Forms.Padding(4);
            this.cmbModalidadSync.Name = "cmbModalidadSync";
            this.cmbModalidadSync.Size = new System.Drawing.Size(188, 24);
            this.cmbModalidadSync.TabIndex = 5;
            this.cmbModalidadSync.SelectedIndexChanged += new System.EventHandler(this.cmbModalidadSync_SelectedIndexChanged);
            // 
            // btnAbrirRutaTrabajo
            // 
            this.btnAbrirRutaTrabajo.Location = new System.Drawing.Point(435, 79);
            this.btnAbrirRutaTrabajo.Name = "btnAbrirRutaTrabajo";
            this.btnAbrirRutaTrabajo.Size = new System.Drawing.Size(64, 23);
            this.btnAbrirRutaTrabajo.TabIndex = 4;
            this.btnAbrirRutaTrabajo.Text = "Abrir";
            this.btnAbrirRutaTrabajo.UseVisualStyleBackColor = true;
            this.btnAbrirRutaTrabajo.Click += new System.EventHandler(this.btnAbrirRutaTrabajo_Click);
            // 
            // txtRutaTrabajo
            // 
            this.txtRutaTrabajo.Enabled = false;
            this.txtRutaTrabajo.Location = new System.Drawing.Point(7, 80);
            this.txtRutaTrabajo.Name = "txtRutaTrabajo";
            this.txtRutaTrabajo.Size = new System.Drawing.Size(422, 22);
            this.txtRutaTrabajo.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(109, 16);
            this.label2.TabIndex = 2;
            this.label2.Text = "Ruta de Trabajo:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(147, 380);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 16);
            this.label1.TabIndex = 34;
            this.label1.Text = "Impresora:";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // cmbImpresora
            // 
            this.cmbImpresora.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbImpresora.FormattingEnabled = true;
            this.cmbImpresora.Items.AddRange(new object[] {
            "Online",
            "Offline"});
            this.cmbImpresora.Location = new System.Drawing.Point(241, 377);
            this.cmbImpresora.Margin = new System.Windows.Forms.Padding(4);
            this.cmbImpresora.Name = "cmbImpresora";
            this.cmbImpresora.Size = new System.Drawing.Size(188, 24);
            this.cmbImpresora.TabIndex = 33;
            // 
            // frmPropiedades
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(521, 498);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPropiedades";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Propiedades";
            this.Load += new System.EventHandler(this.frmPropiedades_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numImprimirNCopias)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnAbrirRutaTrabajo;
        private System.Windows.Forms.TextBox txtRutaTrabajo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnCancelar;
        private System.Windows.Forms.Button btnAceptar;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbModalidadSync;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.MaskedTextBox MtbRutEmisor;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.ComboBox cmbModalidadUpload;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cmbEntornoTrabajo;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lbl_copias;
        private System.Windows.Forms.NumericUpDown numImprimirNCopias;
        private System.Windows.Forms.ComboBox cmbFormatoImpresion;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cmb_DiseñoImpresion;
        private System.Windows.Forms.Label label8;
        internal System.Windows.Forms.LinkLabel labVersion;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox chkGeneraPDFAdicional;
        private System.Windows.Forms.Button btnAbrirRutaPDFAdicional;
        private System.Windows.Forms.TextBox txtRutaPDFAdicional;
        private System.Windows.Forms.Button btnAbrirRutaPDFBoletas;
        private System.Windows.Forms.CheckBox chkGeneraPDFBoletas;
        private System.Windows.Forms.TextBox txtRutaPDFBoletas;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbImpresora;
    }
}
