/*
 * Runs a store-to-server transfer window: a timer tick chooses between Import and Export by time
 * of day, while buttons start Import, Export, Transfert, a connection test or a backup by hand.
 * Suppression_journaux purges old rows from a long list of j_ tables through the single command
 * object of the ClassBD it is given. Settings come from static members of Form_param_transf, which
 * the settings button reloads before restarting the timer. Minimizing hides the window from the
 * taskbar and shows a tray icon, and clicking that icon restores it. Closing by the user needs
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CGSoft.RecupErreur;
using CGSoft.BD;
using CGSoft.VerifUnSeulProc;

namespace transferts_vetements
{
    public partial class FormTransfert : Form
    {
        #region Suppression journaux

        bool Suppression_journaux(ref ClassBD bd, DateTime date)
        {
            try
            {

                if (debug == true)
                    MessageBox.Show("suppr journaux");

                // bd.Cmd may still hold @date_suppr from an earlier call on the same command, so
                // the existing parameter's value is overwritten instead of adding a second
                // parameter with the same name.
                if (bd.Cmd.Parameters.Contains("@date_suppr"))
                {
                    bd.Cmd.Parameters["@date_suppr"].Value = date;
                }
                else
                    bd.AjouterParam("@date_suppr", date);

                // The comparison is strict, so rows whose j_date equals the cutoff are kept. A
                // table's rows are removed only when that table's own j_date is earlier than the
                // cutoff.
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
                bd.Cmd.ExecuteNonQuery();
                // Reached only when all of the deletes above ran without an exception.
                return true;
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace, goes to the program's
                // journal, prefixed so the log line can be traced to this purge.
                Ecrire_journal("suppression journaux : " + ex.ToString());
                return false;
            }
        }

        #endregion

        #region SAUVEGARDE

        /// <summary>
        /// Opens FormSauvegarde modally for the local database, identified by catalog, server and
        /// instance from the static settings, plus a label of "Ag" followed by the agency number
        /// (agency 3 gives "Ag3"). The dialog is disposed once it closes. Any exception is reported
        /// through ClassErreur rather than propagated.
        /// </summary>
        private void Sauvegarde()
        {
            try
            {
                FormSauvegarde fs = new FormSauvegarde(false, Form_param_transf.catalog_local, Form_param_transf.serveur_local, Form_param_transf.instance_local, "Ag" + Form_param_transf.num_agence.ToString());

                fs.ShowDialog();
                fs.Dispose();
            }
            catch (Exception ex)
            {
                // The second argument is the version label "transfert vetement v.305" that
                // accompanies the error report.
                ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305.ToString());
            }

        }

        #endregion

        /// <summary>
        /// Stops the timer while the settings dialog is open, so no tick can start a transfer in
        /// the middle of editing. Afterwards it reloads the configuration and rebuilds the interval
        /// from seconds. For example, intervalle 60 gives 60000 ms.
        /// </summary>
        private void Params_toolStripButton1_Click(object sender, EventArgs e)
        {
            try
            {
                timer1.Enabled = false;
                Form_param_transf frm = new Form_param_transf(false);
                frm.ShowDialog();
                frm.Dispose();
                Form_param_transf.charger_infos_config(false);
                timer1.Interval = Form_param_transf.intervalle * 1000;
                // The timer is turned back on only when the interval is above 1 ms. A zero or
                // negative intervalle makes the Interval assignment above throw instead, so the
                // catch reports it and the timer stays disabled until the settings are fixed.
                if (timer1.Interval > 1)
                    timer1.Enabled = true;
            }
            catch (Exception ex)
            {
                ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305.ToString());
            }
        }

        /// <summary>
        /// Runs an import on the UI thread. The confirmation appears once Import returns, and
        /// nothing here checks whether the import succeeded.
        /// </summary>
        private void Import_button1_Click(object sender, EventArgs e)
        {
            Import();
            MessageBox.Show("Transfert terminé");
        }

        /// <summary>
        /// Asks for confirmation only when the user closes the window. Closes for other reasons,
        /// such as system shutdown or a close from code, go through without a prompt. Answering No
        /// cancels the close, and the timer keeps running.
        /// </summary>
        private void FormTransfert_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    if (MessageBox.Show("Êtes vous sûr(e) de vouloir quitter ce programme ?\nLes transferts vont s'arreter !", "ARRET DES TRANSFERTS ?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                // With debug on, the error is reported twice: once through ClassErreur and once
                // through Mess_erreur.
                if (debug == true)
                    ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305.ToString());
                Mess_erreur(ex.ToString(), "Closing");
            }
        }

        /// <summary>
        /// Picks the work for each tick. Imports are allowed in two windows, evening/night and
        /// midday, and only once the existing one-hour guard has passed; every other tick exports.
        /// For example, at 19:30 with the last import at 18:00, the guard ends at 19:00, so Import
        /// runs. At 19:30 with the last import at 19:00, the guard ends at 20:00, the midday test
        /// fails, and Export runs instead.
        /// </summary>
        private void Timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // One hour after the last recorded import. It only throttles repeated imports
                // inside the same window.
                DateTime import_suivant = date_import.AddHours(1);
                // Evening/night window: the hour tests cover 18:00 through 08:59, since Hour <= 8
                // still holds at 08:59.
                if ((DateTime.Now.Hour >= 18 || DateTime.Now.Hour <= 8) && DateTime.Now > import_suivant)
                {
                    Import();
                }
                else
                {
                    // Midday window: 12:00 through 13:59. Outside both windows, or when an import
                    // is too recent, the tick exports.
                    if ((DateTime.Now.Hour >= 12 && DateTime.Now.Hour < 14) && DateTime.Now > import_suivant)
                        Import();
                    else
                        Export();
                }
            }
            catch (Exception ex)
            {
                // A failure is shown and the tick ends, but the timer stays enabled, so the next
                // tick tries again.
                Mess_erreur(ex.ToString(), "tick");
            }
        }

        private void FormTransfert_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Moves the window between the taskbar and the tray. Normal state shows the taskbar entry
        /// and hides the icon, and minimized does the reverse. A maximized window changes neither,
        /// so the tray icon keeps whatever visibility it had.
        /// </summary>
        private void FormTransfert_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                notifyIcon1.Visible = false;
                this.ShowInTaskbar = true;
            }
            else if (WindowState == FormWindowState.Minimized)
            {
                this.ShowInTaskbar = false;
                notifyIcon1.Visible = true;
            }
        }

        /// <summary>
        /// Restoring the window state raises SizeChanged, which then hides the tray icon and brings
        /// back the taskbar entry.
        /// </summary>
        private void NotifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            WindowState = FormWindowState.Normal;
        }

        private void Conn_button2_Click(object sender, EventArgs e)
        {
            Tester_connexion();
        }

        /// <summary>
        /// When ClassVerifUnSeulProc.VerifUnSeulProc() returns false, the form disposes itself
        /// during Load, so this instance never stays open.
        /// </summary>
        private void FormTransfert_Load(object sender, EventArgs e)
        {
            try
            {
                if (!ClassVerifUnSeulProc.VerifUnSeulProc())
                    Dispose();
            }
            catch (Exception ex)
            {
                Mess_erreur(ex.ToString(), "Load");
            }
        }

        private void Sauv_button1_Click(object sender, EventArgs e)
        {
            Sauvegarde();
        }

        /// <summary>
        /// Shows the full cell text, which helps with long entries in the narrow, wrapped Raison
        /// column. A header double-click (RowIndex -1) or an empty cell (null Value) throws, and
        /// the exception text is displayed instead.
        /// </summary>
        private void DataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                MessageBox.Show(dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void Export_button1_Click(object sender, EventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Starts the combined operation, labelled Import+Export on its button, without any
        /// completion message.
        /// </summary>
        private void Transf_button1_Click(object sender, EventArgs e)
        {
            Transfert();
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the timer and the tray icon, so disposing it stops the timer and
            // removes the icon along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTransfert));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.import_button1 = new System.Windows.Forms.Button();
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
            this.export_button1 = new System.Windows.Forms.Button();
            this.transf_button1 = new System.Windows.Forms.Button();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // import_button1
            // 
            this.import_button1.Location = new System.Drawing.Point(224, 32);
            this.import_button1.Margin = new System.Windows.Forms.Padding(4);
            this.import_button1.Name = "import_button1";
            this.import_button1.Size = new System.Drawing.Size(75, 42);
            this.import_button1.TabIndex = 0;
            this.import_button1.Text = "Import";
            this.import_button1.UseVisualStyleBackColor = true;
            this.import_button1.Click += new System.EventHandler(this.Import_button1_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.params_toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(614, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // params_toolStripButton1
            // 
            this.params_toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.params_toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("params_toolStripButton1.Image")));
            this.params_toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.params_toolStripButton1.Name = "params_toolStripButton1";
            this.params_toolStripButton1.Size = new System.Drawing.Size(70, 22);
            this.params_toolStripButton1.Text = "Paramétres";
            this.params_toolStripButton1.Click += new System.EventHandler(this.Params_toolStripButton1_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_date,
            this.Etat,
            this.Column_raison});
            this.dataGridView1.Location = new System.Drawing.Point(12, 80);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.Size = new System.Drawing.Size(591, 208);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView1_CellDoubleClick);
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
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_raison.DefaultCellStyle = dataGridViewCellStyle2;
            this.Column_raison.HeaderText = "Raison";
            this.Column_raison.Name = "Column_raison";
            this.Column_raison.Width = 800;
            // 
            // timer1
            // 
            this.timer1.Interval = 3600000;
            this.timer1.Tick += new System.EventHandler(this.Timer1_Tick);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "TRANSFERTS VETEMENTS";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon1_MouseClick);
            // 
            // conn_button2
            // 
            this.conn_button2.Location = new System.Drawing.Point(332, 32);
            this.conn_button2.Margin = new System.Windows.Forms.Padding(4);
            this.conn_button2.Name = "conn_button2";
            this.conn_button2.Size = new System.Drawing.Size(121, 42);
            this.conn_button2.TabIndex = 3;
            this.conn_button2.Text = "Test connexion";
            this.conn_button2.UseVisualStyleBackColor = true;
            this.conn_button2.Click += new System.EventHandler(this.Conn_button2_Click);
            // 
            // sauv_button1
            // 
            this.sauv_button1.Location = new System.Drawing.Point(480, 32);
            this.sauv_button1.Margin = new System.Windows.Forms.Padding(4);
            this.sauv_button1.Name = "sauv_button1";
            this.sauv_button1.Size = new System.Drawing.Size(121, 42);
            this.sauv_button1.TabIndex = 4;
            this.sauv_button1.Text = "Sauvegarde";
            this.sauv_button1.UseVisualStyleBackColor = true;
            this.sauv_button1.Click += new System.EventHandler(this.Sauv_button1_Click);
            // 
            // debug_checkBox1
            // 
            this.debug_checkBox1.AutoSize = true;
            this.debug_checkBox1.Location = new System.Drawing.Point(417, 12);
            this.debug_checkBox1.Name = "debug_checkBox1";
            this.debug_checkBox1.Size = new System.Drawing.Size(66, 20);
            this.debug_checkBox1.TabIndex = 5;
            this.debug_checkBox1.Text = "debug";
            this.debug_checkBox1.UseVisualStyleBackColor = true;
            // 
            // export_button1
            // 
            this.export_button1.Location = new System.Drawing.Point(141, 32);
            this.export_button1.Margin = new System.Windows.Forms.Padding(4);
            this.export_button1.Name = "export_button1";
            this.export_button1.Size = new System.Drawing.Size(75, 42);
            this.export_button1.TabIndex = 6;
            this.export_button1.Text = "Export";
            this.export_button1.UseVisualStyleBackColor = true;
            this.export_button1.Click += new System.EventHandler(this.Export_button1_Click);
            // 
            // transf_button1
            // 
            this.transf_button1.Location = new System.Drawing.Point(13, 32);
            this.transf_button1.Margin = new System.Windows.Forms.Padding(4);
            this.transf_button1.Name = "transf_button1";
            this.transf_button1.Size = new System.Drawing.Size(120, 42);
            this.transf_button1.TabIndex = 7;
            this.transf_button1.Text = "Transfert (Import+Export)";
            this.transf_button1.UseVisualStyleBackColor = true;
            this.transf_button1.Click += new System.EventHandler(this.Transf_button1_Click);
            // 
            // FormTransfert
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(614, 298);
            this.Controls.Add(this.transf_button1);
            this.Controls.Add(this.export_button1);
            this.Controls.Add(this.debug_checkBox1);
            this.Controls.Add(this.sauv_button1);
            this.Controls.Add(this.conn_button2);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.import_button1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormTransfert";
            this.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Text = "MISE A JOUR MAGASIN <-> SERVEUR V.295";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormTransfert_FormClosing);
            this.Load += new System.EventHandler(this.FormTransfert_Load);
            this.SizeChanged += new System.EventHandler(this.FormTransfert_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.FormTransfert_VisibleChanged);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
