namespace transferts_vetements
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.transf_button1 = new System.Windows.Forms.Button();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.params_toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column_date = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Etat = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_raison = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.conn_button2 = new System.Windows.Forms.Button();
            this.sauv_button1 = new System.Windows.Forms.Button();
            this.debug_checkBox1 = new System.Windows.Forms.CheckBox();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // transf_button1
            // 
            this.transf_button1.Enabled = false;
            this.transf_button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.transf_button1.ForeColor = System.Drawing.Color.Red;
            this.transf_button1.Location = new System.Drawing.Point(12, 12);
            this.transf_button1.Name = "transf_button1";
            this.transf_button1.Size = new System.Drawing.Size(130, 57);
            this.transf_button1.TabIndex = 12;
            this.transf_button1.Text = "EXPORTER";
            this.transf_button1.UseVisualStyleBackColor = true;
            this.transf_button1.Visible = false;
            this.transf_button1.Click += new System.EventHandler(this.transf_button1_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AllowDrop = true;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.params_toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(512, 25);
            this.toolStrip1.TabIndex = 14;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // params_toolStripButton1
            // 
            this.params_toolStripButton1.Image = global::transferts_vetements.Properties.Resources.Outils;
            this.params_toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.params_toolStripButton1.Name = "params_toolStripButton1";
            this.params_toolStripButton1.Size = new System.Drawing.Size(93, 22);
            this.params_toolStripButton1.Text = "PARAMETRES";
            this.params_toolStripButton1.Click += new System.EventHandler(this.params_toolStripButton1_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithAutoHeaderText;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_date,
            this.Etat,
            this.Column_raison});
            this.dataGridView1.Location = new System.Drawing.Point(12, 75);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(488, 251);
            this.dataGridView1.TabIndex = 16;
            // 
            // Column_date
            // 
            this.Column_date.HeaderText = "DATE";
            this.Column_date.Name = "Column_date";
            this.Column_date.ReadOnly = true;
            // 
            // Etat
            // 
            this.Etat.HeaderText = "ETAT";
            this.Etat.Name = "Etat";
            this.Etat.ReadOnly = true;
            this.Etat.Visible = false;
            // 
            // Column_raison
            // 
            this.Column_raison.HeaderText = "INFORMATION";
            this.Column_raison.Name = "Column_raison";
            this.Column_raison.ReadOnly = true;
            this.Column_raison.Width = 330;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Visible = true;
            // 
            // conn_button2
            // 
            this.conn_button2.Location = new System.Drawing.Point(188, 12);
            this.conn_button2.Name = "conn_button2";
            this.conn_button2.Size = new System.Drawing.Size(136, 57);
            this.conn_button2.TabIndex = 20;
            this.conn_button2.Text = "Test connexion";
            this.conn_button2.UseVisualStyleBackColor = true;
            this.conn_button2.Visible = false;
            this.conn_button2.Click += new System.EventHandler(this.conn_button2_Click);
            // 
            // sauv_button1
            // 
            this.sauv_button1.Location = new System.Drawing.Point(356, 12);
            this.sauv_button1.Name = "sauv_button1";
            this.sauv_button1.Size = new System.Drawing.Size(144, 57);
            this.sauv_button1.TabIndex = 21;
            this.sauv_button1.Text = "Lancer transfert a l\'instant";
            this.sauv_button1.UseVisualStyleBackColor = true;
            this.sauv_button1.Click += new System.EventHandler(this.sauv_button1_Click);
            // 
            // debug_checkBox1
            // 
            this.debug_checkBox1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.debug_checkBox1.Location = new System.Drawing.Point(12, 45);
            this.debug_checkBox1.Name = "debug_checkBox1";
            this.debug_checkBox1.Padding = new System.Windows.Forms.Padding(5);
            this.debug_checkBox1.Size = new System.Drawing.Size(487, 24);
            this.debug_checkBox1.TabIndex = 22;
            this.debug_checkBox1.Text = "Mode debug  (signaler les erreurs par des dialogues sur l\'écran)";
            this.debug_checkBox1.TextImageRelation = System.Windows.Forms.TextImageRelation.Overlay;
            this.debug_checkBox1.UseVisualStyleBackColor = true;
            this.debug_checkBox1.CheckedChanged += new System.EventHandler(this.debug_checkBox1_CheckedChanged);
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(512, 338);
            this.Controls.Add(this.debug_checkBox1);
            this.Controls.Add(this.conn_button2);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.transf_button1);
            this.Controls.Add(this.sauv_button1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "MISE A JOUR MAGASIN <-> SERVEUR";
            this.ResizeEnd += new System.EventHandler(this.Form1_ResizeEnd);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button transf_button1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton params_toolStripButton1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Button conn_button2;
        private System.Windows.Forms.Button sauv_button1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_date;
        private System.Windows.Forms.DataGridViewTextBoxColumn Etat;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_raison;
        private System.Windows.Forms.CheckBox debug_checkBox1;
    }
}
