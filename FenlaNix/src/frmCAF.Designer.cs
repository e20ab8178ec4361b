namespace FenlaNix
{
    partial class frmCAF
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCAF));
            this.label8 = new System.Windows.Forms.Label();
            this.txtPathCAF = new System.Windows.Forms.TextBox();
            this.btnSubirArchivosCAF = new System.Windows.Forms.Button();
            this.LblCAFs = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label8
            // 
            this.label8.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label8.Location = new System.Drawing.Point(21, 34);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(79, 23);
            this.label8.TabIndex = 40;
            this.label8.Text = "Archivos CAF";
            // 
            // txtPathCAF
            // 
            this.txtPathCAF.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.txtPathCAF.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPathCAF.Location = new System.Drawing.Point(100, 34);
            this.txtPathCAF.Name = "txtPathCAF";
            this.txtPathCAF.Size = new System.Drawing.Size(501, 21);
            this.txtPathCAF.TabIndex = 39;
            // 
            // btnSubirArchivosCAF
            // 
            this.btnSubirArchivosCAF.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnSubirArchivosCAF.Location = new System.Drawing.Point(226, 70);
            this.btnSubirArchivosCAF.Margin = new System.Windows.Forms.Padding(5);
            this.btnSubirArchivosCAF.Name = "btnSubirArchivosCAF";
            this.btnSubirArchivosCAF.Size = new System.Drawing.Size(108, 24);
            this.btnSubirArchivosCAF.TabIndex = 38;
            this.btnSubirArchivosCAF.Text = "Subir";
            this.btnSubirArchivosCAF.UseVisualStyleBackColor = true;
            this.btnSubirArchivosCAF.Click += new System.EventHandler(this.btnSubirArchivosCAF_Click);
            // 
            // LblCAFs
            // 
            this.LblCAFs.Location = new System.Drawing.Point(137, 99);
            this.LblCAFs.Name = "LblCAFs";
            this.LblCAFs.Size = new System.Drawing.Size(313, 22);
            this.LblCAFs.TabIndex = 41;
            // 
            // frmCAF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(613, 126);
            this.Controls.Add(this.LblCAFs);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.txtPathCAF);
            this.Controls.Add(this.btnSubirArchivosCAF);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmCAF";
            this.Text = "frmCAF";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtPathCAF;
        private System.Windows.Forms.Button btnSubirArchivosCAF;
        private System.Windows.Forms.Label LblCAFs;
    }
}
