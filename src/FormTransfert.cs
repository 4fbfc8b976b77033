/*
 * Sets up a window that reports transfers between a shop database and a server database. At
 * start-up it puts a version in the title and tray tooltip, loads settings from Form_param_transf
 * and starts timer1 at the configured interval. Failures go to Mess_erreur, which shows a tray
 * balloon and adds a red row to the grid; if that fails, the text goes to Ecrire_journal, which
 * appends it to a text file. Tester_connexion opens the server connection and then the local one,
 * showing a message box at each step. The debug flag controls whether failures also raise message
 * boxes and ClassErreur reports.
 */
using CGSoft.BD;
using CGSoft.RecupErreur;
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace transferts_vetements
{
    public partial class FormTransfert : Form
    {
        private static DateTime _date_transf_ser;
        private bool init = true;
        /// <summary>
        /// This is a relative path, so File.AppendText resolves it against the process's current
        /// directory.
        /// </summary>
        private string file_trace = "journal_transferts.txt";
        /// <summary>
        /// When true, failures in Mess_erreur and Tester_connexion are also reported through
        /// ClassErreur, and Mess_erreur shows a message box.
        /// </summary>
        private bool debug;
        /// <summary>
        /// Passed as the first argument to every ClassBD built in Tester_connexion.
        /// </summary>
        private string bd_type = "sql";
        private bool maj_caisse_depuis_serveur = true;
        private DateTime date_import = Convert.ToDateTime("01/01/2000");
        private DateTime dat_dep;

        private System.ComponentModel.IContainer components;
        private Button import_button1;
        private ToolStrip toolStrip1;
        private ToolStripButton params_toolStripButton1;
        private DataGridView dataGridView1;
        private System.Windows.Forms.Timer timer1;
        private NotifyIcon notifyIcon1;
        private Button conn_button2;
        private Button sauv_button1;
        private DataGridViewTextBoxColumn Column_date;
        private DataGridViewTextBoxColumn Etat;
        private DataGridViewTextBoxColumn Column_raison;
        private CheckBox debug_checkBox1;
        private Button export_button1;
        private Button transf_button1;

        public FormTransfert()
        {

            // Raz uses notifyIcon1 and timer1, so it must run after the designer has created them.
            InitializeComponent();
            Raz();

        }

        private void Raz()
        {
            //affiche la version sur le titre de la forme
            try
            {
                this.Text = "MISE A JOUR MAGASIN <-> SERVEUR V." + 305.ToString();
                this.notifyIcon1.Text = this.Text;
                Form_param_transf.charger_infos_config(false);

                // The setting is taken as seconds, so 30 becomes 30000 ms. A setting of zero or
                // less is rejected by the Timer.Interval setter, and the catch below handles that.
                timer1.Interval = Form_param_transf.intervalle * 1000;

                if (timer1.Interval > 1)
                {
                    timer1.Enabled = true;
                }


            }
            catch (Exception f)
            {
                CGSoft.RecupErreur.ClassErreur.Erreur( f.ToString(),"transfert vetement v."+305.ToString());
                // The entry is the date and time, then "KO", then the full exception text.
                Ecrire_journal(DateTime.Now.ToShortDateString() + " " +DateTime.Now.ToShortTimeString() +" : KO" +"\n"+ f.ToString());

            }
        }

        private void Mess_erreur(string e, string importOuExport)
        {
            try { 
                notifyIcon1.BalloonTipText = e;
                notifyIcon1.ShowBalloonTip(10000000, "ERREUR", e, ToolTipIcon.Error);

                // The new row is filled in by indexing the last row, Rows.Count - 1.
                this.dataGridView1.Rows.Add();
                this.dataGridView1.Rows[this.dataGridView1.Rows.Count - 1].Cells[Column_date.Index].Value = DateTime.Now.ToShortDateString()+" "+DateTime.Now.ToShortTimeString();
                // The label is shown with " KO" after it; "TEST CONNEXION " is displayed as "TEST
                // CONNEXION  KO".
                this.dataGridView1.Rows[this.dataGridView1.Rows.Count - 1].Cells[Etat.Index].Value = importOuExport + " KO";
                this.dataGridView1.Rows[this.dataGridView1.Rows.Count - 1].DefaultCellStyle.BackColor = Color.Red;
                this.dataGridView1.Rows[this.dataGridView1.Rows.Count - 1].Cells[Column_raison.Index].Value = e;

                if (debug == true)
                {
                    MessageBox.Show(e);
                }

            }
            catch (Exception d)
            {
                if (debug == true) { CGSoft.RecupErreur.ClassErreur.Erreur(d.ToString(), "transfert vetement v."+305.ToString()); }
                // The report itself failed: the error and its cause go to the log file.
                Ecrire_journal(e + "\n" + d.ToString());

            }
        }

        /// <summary>
        /// Each entry has three lines: the range from dat_dep to now, the text, then a separator
        /// line.
        /// </summary>
        private void Ecrire_journal(string e)
        {

            StreamWriter log = null;
            try
            {
                DateTime dat_end = DateTime.Now;
                log = File.AppendText(file_trace);
                log.WriteLine(dat_dep.ToLongTimeString() + "->" + dat_end.ToLongTimeString());
                log.WriteLine(e);
                log.WriteLine("---------------------------------------------------------------");
                log.Flush();


            }
            catch (Exception f)
            {
                // If the file cannot be opened or written, the exception is shown on screen and no
                // entry is recorded.
                MessageBox.Show(f.ToString());

            }
            finally
            {
                // Closing in finally releases the file handle even when writing throws; log stays
                // null if AppendText itself failed.
                if (log != null)
                {
                    log.Close();
                }


            }
        }

        private void Tester_connexion()
        {
            // Settings are reloaded first, so values changed since start-up are used for both
            // connections.
            Form_param_transf.charger_infos_config(false);
            ClassBD classBD_ser = new ClassBD(bd_type, Form_param_transf.catalog_serveur,
                    Form_param_transf.serveur_serveur, Form_param_transf.instance_serveur);
            ClassBD classBD_local = null;
            try
            {
                MessageBox.Show("test");

                MessageBox.Show("tentative connexion serveur"); 
                classBD_ser.Cmd.Connection.Open();

                MessageBox.Show("connexion serveur réalisée avec succès");

                // The local object is created only after the server connection has opened, so a
                // server failure leaves classBD_local null.
                classBD_local = new ClassBD(bd_type, Form_param_transf.catalog_local, Form_param_transf.serveur_local, Form_param_transf.instance_local);

                MessageBox.Show("tentative connexion local");
                classBD_local.Cmd.Connection.Open();

                MessageBox.Show("connexion locale réalisée avec succès");

            }
            catch (Exception f)
            {
                if (debug == true) { CGSoft.RecupErreur.ClassErreur.Erreur(f.ToString(), "transfert vetement v."+305.ToString()); }

                // After a failed test, the timer is turned back on whenever a positive interval is
                // configured.
                if (timer1.Interval > 1)
                {
                    timer1.Enabled = true;
                }

                //affiche erreur
                Mess_erreur(f.ToString(), "TEST CONNEXION ");

            }
            finally
            {
                // The server object always exists by this point, so its connection is closed even
                // when Open failed.
                if (classBD_ser != null)
                {
                    classBD_ser.Cmd.Connection.Close();
                }
                if (classBD_local != null)
                {
                    classBD_local.Cmd.Connection.Close();
                }
            }

        }
    }


}
