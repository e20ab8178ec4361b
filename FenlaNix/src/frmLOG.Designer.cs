namespace FenlaNix
{
    partial class frmLOG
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
            this.txt_info = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txt_info
            // 
            this.txt_info.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_info.Location = new System.Drawing.Point(0, 0);
            this.txt_info.Multiline = true;
            this.txt_info.Name = "txt_info";
            this.txt_info.ReadOnly = true;
            this.txt_info.Size = new System.Drawing.Size(724, 398);
            this.txt_info.TabIndex = 1;
            this.txt_info.TextChanged += new System.EventHandler(this.txt_info_TextChanged);
            this.txt_info.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_info_KeyPress);
            // 
            // frmLOG
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(724, 398);
            this.Controls.Add(this.txt_info);
            this.Name = "frmLOG";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Log";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmLOG_FormClosing);
            this.Load += new System.EventHandler(this.frmLOG_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
