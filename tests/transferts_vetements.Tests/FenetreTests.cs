/*
 * Exercises the main FormTransfert window, one behaviour per test: the title and timer taken from
 * the settings file, the tray icon and close confirmation, the debug messages and grid
 * double-click, the timer tick's choice between import and export, the settings dialog and the
 * local backup. Private members are reached by reflection, through Champ or GetMethod. Dialogs
 * opened by a click are handled by the callback given to Repondre, which runs inside their modal
 * loop, so a test can fill them and click their buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace transferts_vetements.Tests
{
    /// <summary>The main window: start, tray, closing, debug, grid, timer, settings, backup.</summary>
    public class FenetreTests : Banc
    {
        [Fact]
        public void Demarrage_titre_et_minuterie_des_parametres()
        {
            // The file holds seconds: 120 must become a 120000 ms timer interval.
            Parametrer("intervalle", "120");
            FormTransfert f = Ouvrir(new FormTransfert());
            Assert.Equal("MISE A JOUR MAGASIN <-> SERVEUR V.305", f.Text);
            Timer timer = Champ<Timer>(f, "timer1");
            Assert.Equal(120000, timer.Interval);
            Assert.True(timer.Enabled);
            Assert.True(f.Visible);
        }

        [Fact]
        public void Icone_de_la_barre_et_fermeture_confirmee()
        {
            FormTransfert f = Ouvrir(new FormTransfert());
            // Minimised by the window manager: the tray icon stands for the taskbar button.
            f.WindowState = FormWindowState.Minimized;
            // Polls up to 100 times, 20 ms apart (about two seconds), pumping messages so the
            // minimise is processed before the check.
            for (int i = 0; i < 100 && f.ShowInTaskbar; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.False(f.ShowInTaskbar);
            Assert.True(Champ<NotifyIcon>(f, "notifyIcon1").Visible);
            // Calls the private tray-icon click handler directly with a left click, which must
            // bring the window back to Normal.
            typeof(FormTransfert).GetMethod("NotifyIcon1_MouseClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(f, new object[] { null, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
            Assert.Equal(FormWindowState.Normal, f.WindowState);

            // Answering No to the confirmation cancels the close and keeps the form alive; Yes
            // then lets it close and dispose.
            List<string> non = Repondre(f.Close, DialogResult.No);
            Assert.StartsWith("ARRET DES TRANSFERTS ?: Êtes vous sûr(e) de vouloir quitter ce programme ?", non[0]);
            Assert.False(f.IsDisposed);
            Repondre(f.Close, DialogResult.Yes);
            Assert.True(f.IsDisposed);
        }

        [Fact]
        public void Debug_et_double_clic_sur_la_grille()
        {
            FormTransfert f = Ouvrir(new FormTransfert());
            // With debug on, the export shows its server and local connection strings in boxes
            // before using them.
            Champ<CheckBox>(f, "debug_checkBox1").Checked = true;
            // An unknown server catalog makes this export end as Export KO after those boxes.
            Parametrer("catalog_serveur", "ABSENT");
            List<string> messages = Repondre(() => Cliquer(f, "export_button1"));
            Assert.Contains(": chaine serveur", messages);
            Assert.Contains(": chaine local", messages);
            Assert.Equal("Export KO", Grille(f)[0].Split('|')[0]);

            DataGridView grille = Champ<DataGridView>(f, "dataGridView1");
            // Raises the grid's protected double-click on column 1 of row 0; the form answers with
            // a box repeating that row's state.
            List<string> texte = Repondre(() => typeof(DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grille, new object[] { new DataGridViewCellEventArgs(1, 0) }));
            Assert.Equal(new[] { ": Export KO" }, texte);
        }

        [Fact]
        public void Minuterie_importe_dans_ses_heures_sinon_exporte()
        {
            Sql("MAGASIN", "insert into parametrage (param_id,param_agence) values (1,1)");
            // A successful server journal row for agency 1, an hour old, so the tick's export
            // branch really exports rather than falling back to an import.
            Sql("SERVEUR", "insert into JOURNAL_TRANSFERT_DONNEES values (1,@p0,1,0,1,0,'O',1)", Jour(-1));
            FormTransfert f = Ouvrir(new FormTransfert());
            // Timer1_Tick is private, so it is invoked at once instead of waiting for the timer.
            Repondre(() => typeof(FormTransfert).GetMethod("Timer1_Tick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(f, new object[] { null, EventArgs.Empty }));
            int heure = DateTime.Now.Hour;
            // Same hours as the tick uses for import: 18:00 through 08:59, and 12:00 to 13:59. For
            // example, 13:30 expects IMPORT OK and 15:00 expects EXPORT OK.
            bool import = heure >= 18 || heure <= 8 || (heure >= 12 && heure < 14);
            Assert.Equal(new[] { import ? "IMPORT OK|" : "EXPORT OK|" }, Grille(f));
        }

        [Fact]
        public void Parametres_enregistres_par_le_dialogue_sont_ceux_du_programme()
        {
            FormTransfert f = Ouvrir(new FormTransfert());
            // The callback runs in the settings dialog: it checks the loaded interval, enters a
            // non-number and tries to save.
            List<string> erreur = Repondre(() => Cliquer(f, "params_toolStripButton1"), DialogResult.OK, d =>
            {
                // The dialog must show the interval shipped in the settings file, 3600 seconds.
                Assert.Equal("3600", d.Controls["intervalle_textBox"].Text);
                d.Controls["intervalle_textBox"].Text = "soixante";
                Cliquer(d, "enregistrer_button1");
                d.Close();
            });
            // The failed save leaves the file with its previous interval.
            Assert.Contains("intervalle=3600", LireParametres());
            // The non-numeric interval surfaces as a FormatException in a box with the program's
            // caption.
            Assert.StartsWith("transfert vetement v.305: System.FormatException", erreur[0]);

            // Valid values this time; both the file and the running form must pick them up, so 60
            // s becomes a 60000 ms interval and the static agency becomes 2.
            Repondre(() => Cliquer(f, "params_toolStripButton1"), DialogResult.OK, d =>
            {
                d.Controls["intervalle_textBox"].Text = "60";
                d.Controls["num_agence_textBox"].Text = "2";
                Cliquer(d, "enregistrer_button1");
            });
            Assert.Contains("intervalle=60", LireParametres());
            Assert.Equal(60000, Champ<Timer>(f, "timer1").Interval);
            Assert.Equal(2, Form_param_transf.num_agence);

            // The next transfer works for agency 2: with no server row for it, Export imports.
            Repondre(() => Cliquer(f, "export_button1"));
            Assert.Equal(new[] { "2|O" }, Lignes("SERVEUR", "select jtd_agence_dest,jtd_succes from JOURNAL_TRANSFERT_DONNEES"));
        }

        [Fact]
        public void Sauvegarde_de_la_base_locale()
        {
            // A sale dated now, so the backup copy has a known row to look for.
            Sql("MAGASIN", "insert into vente values (10,@p0,null)", Jour(0));
            FormTransfert f = Ouvrir(new FormTransfert());
            string dossier = Path.Combine(Dossier, "sauvegardes");
            Directory.CreateDirectory(dossier);
            List<List<string>> messages = new List<List<string>>();
            // First a folder that does not exist, then a real one; each attempt keeps its own list
            // of messages.
            foreach (string choix in new[] { Path.Combine(Dossier, "absent"), dossier })
            {
                messages.Add(Repondre(() => Cliquer(f, "sauv_button1"), DialogResult.OK, d =>
                {
                    d.Controls["dossier_textBox1"].Text = choix;
                    Cliquer(d, "sauv_button1");
                    d.Close();
                }));
            }
            // The missing folder gives an error box, and the backup does not create it.
            Assert.StartsWith("transfert vetement v.305: ", messages[0][0]);
            Assert.False(Directory.Exists(Path.Combine(Dossier, "absent")));
            string[] fichiers = Directory.GetFiles(dossier);
            Assert.Single(fichiers);
            // Expected name: Ag plus the agency, the base name, an 8-digit date and a 6-digit
            // time, then .bak.
            Assert.Matches(@"Ag1_MAGASIN_\d{8}_\d{6}\.bak$", fichiers[0]);
            Assert.Equal(": Sauvegarde réalisée : " + fichiers[0], messages[1][0]);
            // Copied under a .db name so Lignes can open it, which shows the backup is a readable
            // database holding the sale.
            File.Copy(fichiers[0], Path.Combine(Dossier, "COPIE.db"));
            Assert.Equal(new[] { "10" }, Lignes("COPIE", "select v_id from vente"));
        }
    }
}
