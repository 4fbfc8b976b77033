/*
 * Holds the settings in static fields that charger_infos_config fills from the file and the rest
 * of the program reads, such as Import at the start of each run. The constructor reads the file,
 * then copies the static fields into the text boxes through Valeurs. Enregistrer writes the boxes
 * back to the file in the order of noms. The static fields themselves change only at the next
 * charger_infos_config call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CGSoft.RecupErreur;

namespace transferts_vetements
{
    /// <summary>
    /// The transfer settings, kept in static fields and in the file param_transf.txt beside the
    /// program (one "name=value" line each), and the dialog that edits them.
    /// </summary>
    public class Form_param_transf : Form
    {
        public static int intervalle;
        public static int timeout;
        public static string catalog_serveur;
        public static string serveur_serveur;
        public static string instance_serveur;
        public static string catalog_local;
        public static string serveur_local;
        public static string instance_local;
        public static int num_agence;

        /// <summary>
        /// The order of the file's lines and of the rows of the dialog. Each name here must also be
        /// a key of Valeurs and of the file, or boites[nom] and valeurs[nom] throw
        /// KeyNotFoundException.
        /// </summary>
        private static readonly string[] noms = { "intervalle", "timeout", "catalog_serveur", "serveur_serveur",
            "instance_serveur", "catalog_local", "serveur_local", "instance_local", "num_agence" };

        /// <summary>
        /// Filled by InitializeComponent, one box per setting name.
        /// </summary>
        private readonly Dictionary<string, TextBox> boites = new Dictionary<string, TextBox>();
        private Button enregistrer_button1;

        /// <summary>
        /// lecture_seule false (the only value passed): the settings can be edited and saved.
        /// </summary>
        public Form_param_transf(bool lecture_seule)
        {
            // This must come first: boites is empty until InitializeComponent fills it.
            InitializeComponent();
            // A missing file, a missing name or a value that is not a number throws out of the
            // constructor, so the dialog is not created.
            charger_infos_config(false);
            Dictionary<string, string> valeurs = Valeurs();
            foreach (string nom in noms)
            {
                boites[nom].Text = valeurs[nom];
            }
        }

        private static string Fichier()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "param_transf.txt");
        }

        private static Dictionary<string, string> Valeurs()
        {
            return new Dictionary<string, string> {
                { "intervalle", intervalle.ToString() }, { "timeout", timeout.ToString() },
                { "catalog_serveur", catalog_serveur }, { "serveur_serveur", serveur_serveur }, { "instance_serveur", instance_serveur },
                { "catalog_local", catalog_local }, { "serveur_local", serveur_local }, { "instance_local", instance_local },
                { "num_agence", num_agence.ToString() } };
        }

        /// <summary>
        /// Reads the settings from the file into the static fields. valeurs_defaut false (the only
        /// value passed): the values are the file's.
        /// </summary>
        public static void charger_infos_config(bool valeurs_defaut)
        {
            Dictionary<string, string> lu = new Dictionary<string, string>();
            foreach (string ligne in File.ReadAllLines(Fichier()))
            {
                // The line is split at its first '=', so the value may itself contain '='. For
                // example, "timeout = 30" gives key "timeout" and value "30". A line with no '='
                // or starting with '=' is skipped, and a name found twice keeps its last value.
                int egal = ligne.IndexOf('=');
                if (egal > 0)
                {
                    lu[ligne.Substring(0, egal).Trim()] = ligne.Substring(egal + 1).Trim();
                }
            }
            // A missing name throws KeyNotFoundException and a non-number throws FormatException.
            // Fields assigned before the failing one keep their new values.
            intervalle = Convert.ToInt32(lu["intervalle"]);
            timeout = Convert.ToInt32(lu["timeout"]);
            catalog_serveur = lu["catalog_serveur"];
            serveur_serveur = lu["serveur_serveur"];
            instance_serveur = lu["instance_serveur"];
            catalog_local = lu["catalog_local"];
            serveur_local = lu["serveur_local"];
            instance_local = lu["instance_local"];
            num_agence = Convert.ToInt32(lu["num_agence"]);
        }

        private void Enregistrer_button1_Click(object sender, EventArgs e)
        {
            try
            {
                // The numbers are checked first: nothing is written when one of them is not a number.
                Convert.ToInt32(boites["intervalle"].Text);
                Convert.ToInt32(boites["timeout"].Text);
                Convert.ToInt32(boites["num_agence"].Text);
                List<string> lignes = new List<string>();
                foreach (string nom in noms)
                {
                    lignes.Add(nom + "=" + boites[nom].Text.Trim());
                }
                // WriteAllLines replaces the whole file, with one trimmed "name=value" line per
                // setting.
                File.WriteAllLines(Fichier(), lignes);
                // The dialog closes only after a successful write; on an error it stays open with
                // the text as typed.
                Close();
            }
            catch (Exception ex)
            {
                ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305.ToString());
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            for (int i = 0; i < noms.Length; i++)
            {
                Label label = new Label();
                label.Location = new Point(12, 15 + i * 30);
                label.Size = new Size(130, 20);
                label.Text = noms[i];
                TextBox boite = new TextBox();
                boite.Location = new Point(150, 12 + i * 30);
                boite.Name = noms[i] + "_textBox";
                boite.Size = new Size(200, 22);
                boite.TabIndex = i;
                boites[noms[i]] = boite;
                this.Controls.Add(label);
                this.Controls.Add(boite);
            }
            this.enregistrer_button1 = new Button();
            this.enregistrer_button1.Location = new Point(150, 15 + noms.Length * 30);
            this.enregistrer_button1.Name = "enregistrer_button1";
            this.enregistrer_button1.Size = new Size(120, 30);
            this.enregistrer_button1.TabIndex = noms.Length;
            this.enregistrer_button1.Text = "Enregistrer";
            this.enregistrer_button1.UseVisualStyleBackColor = true;
            this.enregistrer_button1.Click += new EventHandler(this.Enregistrer_button1_Click);
            this.Controls.Add(this.enregistrer_button1);
            this.ClientSize = new Size(370, 60 + noms.Length * 30);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "Form_param_transf";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Paramètres des transferts";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
