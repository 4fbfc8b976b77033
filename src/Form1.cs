/*
 * A Windows Forms tray window that loads transfer settings from Form_param_transf, starts a timer
 * at the configured interval, and reports failures to the user and to a log file. The constructor
 * calls Raz, which sets the title and tray text, loads the configuration and enables timer1.
 * Mess_erreur shows an error as a tray balloon and a red "KO" grid row, and falls back to
 * Ecrire_journal if that display fails. Tester_connexion opens the server connection and then the
 * local one, announcing each step in a message box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CGSoft.BD;
using CGSoft.RecupErreur;
using System.IO;

namespace transferts_vetements
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Relative path, so the log is created in the process's current working directory.
        /// </summary>
        string file_trace = "journal_transferts.txt";

        static private DateTime _date_transf_ser;
        string bd_type = "sql";
        bool debug;
        bool init = true;
        
        /// <summary>
        /// Start time written before the current time in each log entry's header.
        /// </summary>
        DateTime dat_dep;
        
        public Form1()
        {
            InitializeComponent();
            
            Raz();
        }

        private void Raz()
        {
            try
            {
                Text = ("MISE A JOUR MAGASIN <-> SERVEUR V." + 305.ToString());
                notifyIcon1.Text = Text;
                Form_param_transf.charger_infos_config(false);
                                
                // The configured interval is in seconds and the timer wants milliseconds, so 60
                // becomes 60000; if the config load throws, this line and the enable are skipped.
                timer1.Interval = Form_param_transf.intervalle * 1000;
                timer1.Enabled = true;
            }
            
            catch (Exception e)
            {
                ClassErreur.Erreur(e.ToString(), "transfert vetement v." + 305.ToString());
                Ecrire_journal(System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + " : KO\n" + e.ToString());
            }
        }
                
        private void Mess_erreur(string e)
        {
            try
            {
                notifyIcon1.BalloonTipText = e;
                notifyIcon1.ShowBalloonTip(10000000, "ERREUR", e, ToolTipIcon.Error);
                // The three writes below address the row just added through Rows.Count - 1.
                dataGridView1.Rows.Add();
                dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[Column_date.Index].Value = System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString();
                dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[Etat.Index].Value = "KO";
                dataGridView1.Rows[dataGridView1.Rows.Count - 1].DefaultCellStyle.BackColor = Color.Red;
                dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[Column_raison.Index].Value = e;
                if (debug)
                {
                    MessageBox.Show(e);
                }
            }
            
            catch (Exception e1)
            {
                // The second exception is shown only in debug mode, but it is always written to
                // the log.
                if (debug)
                {
                    ClassErreur.Erreur(e1.ToString(), "transfert vetement v." + 305.ToString());
                }
                // The report itself failed: the error and its cause go to the log file.
                Ecrire_journal(e + "\n" + e1.ToString());
            }
        }
        
        private void Ecrire_journal(string e)
        {
            StreamWriter sw_trace = null;
            
            try
            {
                var dat_arr = System.DateTime.Now;
                // AppendText creates the file if it is missing and otherwise appends to it.
                sw_trace = File.AppendText(file_trace);
                sw_trace.WriteLine(dat_dep.ToLongTimeString() + "->" + dat_arr.ToLongTimeString());
                sw_trace.WriteLine(e);
                sw_trace.WriteLine("---------------------------------------------------------------");
                sw_trace.Flush();
            }
            catch (Exception er)
            {
                // Last-resort report when the log cannot be written; it blocks the UI until
                // dismissed.
                MessageBox.Show(er.ToString());
            }
            finally
            {
                // Null when AppendText itself threw, so there is nothing to close.
                if (sw_trace != null)
                {
                    sw_trace.Close();
                }
            }
        }
        
        private void Tester_connexion()
        {
            // Reloads the configuration so that parameters edited since startup are used for the
            // test.
            Form_param_transf.charger_infos_config(false);
            ClassBD classBDServeur = new ClassBD(bd_type,
            Form_param_transf.catalog_serveur,
            Form_param_transf.serveur_serveur,
            Form_param_transf.instance_serveur);
            ClassBD classBDLocale = null;
            try
            {
                MessageBox.Show("test");
                MessageBox.Show("tentative connexion serveur");
                classBDServeur.Cmd.Connection.Open();
                MessageBox.Show("connexion serveur réalisée avec succès");
                // Built only after the server connection has opened, so a server failure leaves
                // classBDLocale null and the local attempt is skipped.
                classBDLocale = new ClassBD(bd_type,
                Form_param_transf.catalog_local,
                Form_param_transf.serveur_local,
                Form_param_transf.instance_local);
                MessageBox.Show("tentative connexion local");
                classBDLocale.Cmd.Connection.Open();
                MessageBox.Show("connexion locale réalisée avec succès");
            }
            catch (Exception e)
            {
                if (debug)
                {
                    ClassErreur.Erreur(e.ToString(), "transfert vetement v." + 305.ToString());
                }
                // Turns the timer on again after a failed test before reporting the error.
                timer1.Enabled = true;
                Mess_erreur(e.ToString());
            }
            finally
            {
                // Runs on success and on failure, closing every connection object that was
                // created.
                if(classBDServeur != null) //si classBDServeur existe, on doit déconnecter
                {
                    classBDServeur.Cmd.Connection.Close();
                }
                if(classBDLocale != null) //si classBDLocale existe, on doit déconnecter
                {
                    classBDLocale.Cmd.Connection.Close();
                }
            }
        }
    }
}
