/*
 * Two buttons drive the dialog: the "..." button puts the folder picked in a folder dialog into
 * the text box, and the Sauvegarder button builds the file path from that box. It then sends a
 * parameterized backup statement through a new ClassBD on the "sql" provider, using the catalog,
 * server and instance the constructor keeps. It shows the path on success or the full exception on
 * failure, and it always closes the connection. No connection is kept between clicks.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CGSoft.BD;
using CGSoft.RecupErreur;

namespace transferts_vetements
{
    /// <summary>
    /// Backs up the shop's database (SQL Server "backup database") to a file of the chosen folder,
    /// named from the prefix, the catalog and the date and time.
    /// </summary>
    public class FormSauvegarde : Form
    {
        private readonly string catalog;
        private readonly string serveur;
        private readonly string instance;
        private readonly string prefixe;
        private TextBox dossier_textBox1;
        private Button parcourir_button1;
        private Button sauv_button1;

        /// <summary>restauration false (the only value passed): the dialog backs up.</summary>
        public FormSauvegarde(bool restauration, string catalog, string serveur, string instance, string prefixe)
        {
            this.catalog = catalog;
            this.serveur = serveur;
            this.instance = instance;
            this.prefixe = prefixe;
            InitializeComponent();
        }

        private void Parcourir_button1_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog choix = new FolderBrowserDialog())
            {
                if (choix.ShowDialog() == DialogResult.OK)
                {
                    dossier_textBox1.Text = choix.SelectedPath;
                }
            }
        }

        private void Sauv_button1_Click(object sender, EventArgs e)
        {
            ClassBD bd = new ClassBD("sql", catalog, serveur, instance);
            try
            {
                // The date and time go to the second, so two backups in the same second get the
                // same name. With an empty folder box, Path.Combine gives a bare file name. The
                // path is read on the database server's machine, not on this one.
                string fichier = Path.Combine(dossier_textBox1.Text, prefixe + "_" + catalog + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".bak");
                bd.AjouterParam("@base", catalog);
                bd.AjouterParam("@fichier", fichier);
                bd.Cmd.CommandText = "backup database @base to disk=@fichier";
                // ClassBD never opens its connection itself, so the backup needs this Open first.
                bd.Cmd.Connection.Open();
                bd.Cmd.ExecuteNonQuery();
                MessageBox.Show("Sauvegarde réalisée : " + fichier);
            }
            catch (Exception ex)
            {
                ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305.ToString());
            }
            finally
            {
                // This also runs after a failed Open or backup, so no connection stays open after
                // the click.
                bd.Cmd.Connection.Close();
            }
        }

        private void InitializeComponent()
        {
            this.dossier_textBox1 = new TextBox();
            this.parcourir_button1 = new Button();
            this.sauv_button1 = new Button();
            this.SuspendLayout();
            // 
            // dossier_textBox1
            // 
            this.dossier_textBox1.Location = new Point(12, 15);
            this.dossier_textBox1.Name = "dossier_textBox1";
            this.dossier_textBox1.Size = new Size(300, 22);
            this.dossier_textBox1.TabIndex = 0;
            // 
            // parcourir_button1
            // 
            this.parcourir_button1.Location = new Point(318, 13);
            this.parcourir_button1.Name = "parcourir_button1";
            this.parcourir_button1.Size = new Size(40, 26);
            this.parcourir_button1.TabIndex = 1;
            this.parcourir_button1.Text = "...";
            this.parcourir_button1.UseVisualStyleBackColor = true;
            this.parcourir_button1.Click += new EventHandler(this.Parcourir_button1_Click);
            // 
            // sauv_button1
            // 
            this.sauv_button1.Location = new Point(12, 50);
            this.sauv_button1.Name = "sauv_button1";
            this.sauv_button1.Size = new Size(120, 30);
            this.sauv_button1.TabIndex = 2;
            this.sauv_button1.Text = "Sauvegarder";
            this.sauv_button1.UseVisualStyleBackColor = true;
            this.sauv_button1.Click += new EventHandler(this.Sauv_button1_Click);
            // 
            // FormSauvegarde
            // 
            this.ClientSize = new Size(370, 95);
            this.Controls.Add(this.sauv_button1);
            this.Controls.Add(this.parcourir_button1);
            this.Controls.Add(this.dossier_textBox1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FormSauvegarde";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sauvegarde de la base " + catalog;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
