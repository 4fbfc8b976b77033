/*
 * Drives the main transfer window: a timer ticks every hour and runs a transfer only between 19:00
 * and 06:59. Buttons let the user run a transfer, test the connection, back up the local database
 * or edit parameters. Transfers are handed to a short-lived FormTransfert and backups to
 * FormSauvegarde. Settings come from static members of Form_param_transf, which are reloaded after
 * the parameters dialog closes. Minimizing moves the window from the taskbar to a tray icon, and
 * clicking the icon restores it. A separate routine purges history rows older than a cutoff from
 * many j_ tables through one shared command on the caller's ClassBD.
 */
using CGSoft.RecupErreur;
using CGSoft.VerifUnSeulProc;
using System;
using CGSoft.BD;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Data.SqlClient;

namespace transferts_vetements
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Deletes, table by table, every row whose j_date is strictly before date, all through the
        /// same command object of bd, so a row dated exactly at the cutoff is kept. Returns true
        /// when all deletes run, and false after the first one that throws; later tables are then
        /// not reached.
        /// </summary>
        private bool Suppression_journaux(ref ClassBD bd, DateTime date
            )
        {
            try
            {
                // With the debug flag set, a message box pauses the purge until the user closes
                // it.
                if (debug)
                {
                    MessageBox.Show("suppr journaux");
                }
                // The parameter is updated in place when it is already on the command, so calling
                // this again with the same ClassBD does not add a second @date_suppr.
                if (bd.Cmd.Parameters.Contains("@date_suppr"))
                {
                    bd.Cmd.Parameters["@date_suppr"].Value = date;
                }
                else
                {
                    bd.AjouterParam("@date_suppr", date);
                }
                // Detail tables mostly go before their header tables, for example j_elem_fac_vente
                // before j_facture_vente and j_elem_devis before j_devis. Each step overwrites
                // CommandText, so afterwards the command holds only the last delete.
                bd.Cmd.CommandText = "delete from j_cotisation_retraite where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_cotisation_sal where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_paye_repet where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_paye where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_paye where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_retraite_salarie where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_emploi where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_permis where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_banque_personne where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_salarie where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_ordre_reparation where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_mecanicien where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_remise_en_cuve where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_registre_carb where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_jaugeage where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_indice_carburant where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_inventaire where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_inventaire where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_bon where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_bon_livraison where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_echeancier where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_achat where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_facture_achat where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_entree_stock where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_promo where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_promotion where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_article where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_ref_article where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_stock_article where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_commentaire_fac where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_fac_vente where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_facture_vente where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_bl_vente where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_bon_liv_vente where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_commentaire_devis where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_elem_devis where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_devis where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_mvt_caisse where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_cheque_impaye where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_cheque_impaye where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_cheque_encaiss where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_reglement where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_vente where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_vente_stock_fac where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_position_stock where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_sous_caisse where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_caisse where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_modif_stock_article where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_transfert_article where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_rayon where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_sous_rayon where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_immobilisation where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_decl_tva where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_ecriture_comptable where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_ecriture_client where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_exercice_comptable where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_nb_visiteurs where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_remise_client where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_majoration where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_client_fidele  where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_fournisseur where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_vehicule_cli where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_client_credit where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_banque_societe where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_cheque_cadeau where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery();
                bd.Cmd.CommandText = "delete from j_param_cheque_cadeau_accompte where j_date<@date_suppr ";
                bd.Cmd.ExecuteNonQuery(  ); 


                return true;
            }
            catch (Exception ex)
            {
                // The full exception text, stack included, goes to Ecrire_journal rather than to
                // the user, and the caller learns of the failure only from the false result.
                Ecrire_journal("suppression journaux : " + ex.ToString());

                return false;
            }
        }

        /// <summary>
        /// Opens the backup dialog modally for the local database described by Form_param_transf;
        /// the last argument is the agency label, so num_agence 12 gives "Ag12".
        /// </summary>
        private void Sauvegarde()
        {
            try
            {
                FormSauvegarde fs = new FormSauvegarde(false, Form_param_transf.catalog_local,
                    Form_param_transf.serveur_local, Form_param_transf.instance_local,
                    "Ag" + Form_param_transf.num_agence);

                fs.ShowDialog();
                // A form shown with ShowDialog is hidden, not disposed, when it closes, so it is
                // released here explicitly; this line is skipped if ShowDialog throws.
                fs.Dispose();
            }
            catch (Exception ex)
            {
                // Errors are reported through ClassErreur with the program label and a version
                // number instead of being rethrown.
                ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305);
            }
        }

        /// <summary>
        /// The timer is stopped while the parameters dialog is open, so no hourly transfer starts
        /// during editing. The static settings are then reloaded before the timer restarts. If
        /// anything throws first, the timer stays off.
        /// </summary>
        private void Params_toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                timer1.Enabled = false;
                Form_param_transf fpt = new Form_param_transf(false);
                fpt.ShowDialog();
                fpt.Dispose();
                Form_param_transf.charger_infos_config(
                    false);
                timer1.Enabled = true;
            }
            catch (Exception ex)
            {
                ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305);
            }
        }

        /// <summary>
        /// The transfer of this earlier window is FormTransfert's: Import then Export.
        /// </summary>
        private void Transfert()
        {
            // The using block disposes the FormTransfert as soon as its Transfert call returns,
            // and the caller is blocked until then.
            using (FormTransfert transfert = new FormTransfert())
            {
                transfert.Transfert();
            }
        }

        private void Transf_button1_Click(object sender, EventArgs e)
        {
            // Nothing is caught here, so the confirmation appears only when the transfer returns
            // normally.
            Transfert();
            MessageBox.Show("Transfert terminé");
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Only a user-initiated close asks for confirmation; closes caused by Windows
                // shutdown, the task manager or Application.Exit go through without a prompt.
                // Answering No cancels the close.
                if (e.CloseReason == CloseReason.UserClosing && MessageBox.Show("Êtes vous sûr(e) de vouloir quitter ce programme ?" + "\n" + "Les transferts vont s\'arreter !", "ARRET DES TRANSFERTS ?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // The detailed report through ClassErreur appears only in debug mode, while
                // Mess_erreur is called in every case.
                if (debug)
                    ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305);

                Mess_erreur(ex.ToString());
            }
        }

        private void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Hours 19 to 23 and 0 to 6 qualify, that is 19:00 to 06:59. A tick at 06:45 (Hour
                // 6) transfers, while one at 07:10 (Hour 7) does nothing. With the one-hour
                // interval, that gives about twelve attempts per night.
                if (DateTime.Now.Hour >= 19 || DateTime.Now.Hour <= 6)
                {
                    Transfert();
                }
            }
            catch (Exception ex)
            {
                // A failed transfer is shown through Mess_erreur and the timer stays enabled, so
                // the next qualifying tick tries again.
                Mess_erreur(ex.ToString());
            }
        }

        private void Form1_VisibleChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Swaps between taskbar and tray: Normal shows the taskbar button and hides the tray icon,
        /// Minimized does the reverse, and Maximized changes neither.
        /// </summary>
        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Normal)
            {
                notifyIcon1.Visible = false;
                this.ShowInTaskbar = true;
                return;
            }

            if (this.WindowState == FormWindowState.Minimized)
            {
                this.ShowInTaskbar = false;
                notifyIcon1.Visible = true;
            }

        }

        private void NotifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            // Setting the state back to Normal raises SizeChanged, whose handler hides the tray
            // icon and brings back the taskbar button.
            WindowState = FormWindowState.Normal;

        }

        private void Conn_button2_Click(object sender, EventArgs e)
        {
            Tester_connexion();

        }

        private void Form1_Load(object sender, EventArgs e)
        {
            try
            {
                // When the ClassVerifUnSeulProc check returns false, the form is disposed from
                // within its own Load handler.
                if (!ClassVerifUnSeulProc.VerifUnSeulProc())
                {
                    Dispose();
                }
            }
            catch (Exception ex)
            {
                Mess_erreur(ex.ToString());
            }
        }

        private void Sauv_button1_Click(object sender, EventArgs e)
        {
            Sauvegarde();
        }

        /// <summary>
        /// The components container owns timer1 and notifyIcon1, so disposing it stops the timer
        /// and removes the tray icon.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. timer1 gets an Interval of 3600000 ms, which is one hour, and is
        /// not enabled here. The tray icon starts visible, and the Raison column wraps its text
        /// within a width of 800 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            DataGridViewCellStyle raisonCellStyle = new DataGridViewCellStyle();
            this.transf_button1 = new Button();
            this.toolStrip1 = new ToolStrip();
            this.params_toolStripButton1 = new ToolStripButton();
            this.dataGridView1 = new DataGridView();
            this.Column_date = new DataGridViewTextBoxColumn();
            this.Etat = new DataGridViewTextBoxColumn();
            this.Column_raison = new DataGridViewTextBoxColumn();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.conn_button2 = new Button();
            this.sauv_button1 = new Button();
            this.debug_checkBox1 = new CheckBox();
            this.toolStrip1.SuspendLayout();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // transf_button1
            // 
            this.transf_button1.Location = new Point(12, 32);
            this.transf_button1.Margin = new Padding(4);
            this.transf_button1.Name = "transf_button1";
            this.transf_button1.Size = new Size(100, 28);
            this.transf_button1.TabIndex = 0;
            this.transf_button1.Text = "Mettre à jour";
            this.transf_button1.UseVisualStyleBackColor = true;
            this.transf_button1.Click += new EventHandler(this.Transf_button1_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.params_toolStripButton1});
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(494, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // params_toolStripButton1
            // 
            this.params_toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.params_toolStripButton1.Image = ((Image)(resources.GetObject("params_toolStripButton1.Image")));
            this.params_toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.params_toolStripButton1.Name = "params_toolStripButton1";
            this.params_toolStripButton1.Size = new Size(70, 22);
            this.params_toolStripButton1.Text = "Paramétres";
            this.params_toolStripButton1.Click += new EventHandler(this.Params_toolStripButton1_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.Column_date,
            this.Etat,
            this.Column_raison});
            this.dataGridView1.Location = new Point(12, 66);
            this.dataGridView1.Margin = new Padding(3, 2, 3, 2);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new Size(471, 171);
            this.dataGridView1.TabIndex = 2;
            // 
            // Column_date
            // 
            this.Column_date.HeaderText = "Date";
            this.Column_date.Name = "Column_date";
            this.Column_date.Width = 150;
            // 
            // Etat
            // 
            this.Etat.HeaderText = "Etat";
            this.Etat.Name = "Etat";
            this.Etat.Width = 150;
            // 
            // Column_raison
            // 
            raisonCellStyle.WrapMode = DataGridViewTriState.True;
            this.Column_raison.DefaultCellStyle = raisonCellStyle;
            this.Column_raison.HeaderText = "Raison";
            this.Column_raison.Name = "Column_raison";
            this.Column_raison.Width = 800;
            // 
            // timer1
            // 
            this.timer1.Interval = 3600000;
            this.timer1.Tick += new EventHandler(this.Timer1_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "TRANSFERTS VETEMENTS";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new MouseEventHandler(this.NotifyIcon1_MouseClick);
            // 
            // conn_button2
            // 
            this.conn_button2.Location = new Point(184, 32);
            this.conn_button2.Margin = new Padding(4);
            this.conn_button2.Name = "conn_button2";
            this.conn_button2.Size = new Size(121, 28);
            this.conn_button2.TabIndex = 3;
            this.conn_button2.Text = "Test connexion";
            this.conn_button2.UseVisualStyleBackColor = true;
            this.conn_button2.Click += new EventHandler(this.Conn_button2_Click);
            // 
            // sauv_button1
            // 
            this.sauv_button1.Location = new Point(360, 32);
            this.sauv_button1.Margin = new Padding(4);
            this.sauv_button1.Name = "sauv_button1";
            this.sauv_button1.Size = new Size(121, 28);
            this.sauv_button1.TabIndex = 4;
            this.sauv_button1.Text = "Sauvegarde";
            this.sauv_button1.UseVisualStyleBackColor = true;
            this.sauv_button1.Click += new EventHandler(this.Sauv_button1_Click);
            // 
            // debug_checkBox1
            // 
            this.debug_checkBox1.AutoSize = true;
            this.debug_checkBox1.Location = new Point(417, 12);
            this.debug_checkBox1.Name = "debug_checkBox1";
            this.debug_checkBox1.Size = new Size(66, 20);
            this.debug_checkBox1.TabIndex = 5;
            this.debug_checkBox1.Text = "debug";
            this.debug_checkBox1.UseVisualStyleBackColor = true;
            // 
            // Form1
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(494, 247);
            this.Controls.Add(this.debug_checkBox1);
            this.Controls.Add(this.sauv_button1);
            this.Controls.Add(this.conn_button2);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.transf_button1);
            this.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(4);
            this.Name = "Form1";
            this.RightToLeft = RightToLeft.No;
            this.Text = "MISE A JOUR MAGASIN <-> SERVEUR V.295";
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new EventHandler(this.Form1_Load);
            this.SizeChanged += new EventHandler(this.Form1_SizeChanged);
            this.VisibleChanged += new EventHandler(this.Form1_VisibleChanged);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
