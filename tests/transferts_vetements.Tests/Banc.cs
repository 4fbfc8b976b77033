using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace transferts_vetements.Tests
{
    /// <summary>
    /// Each test runs in a new temporary folder holding the two stand-in databases, MAGASIN.db
    /// (the shop) and SERVEUR.db (the central server), made from sql/schema.sql, with the
    /// settings file shipped beside the program (restored after the test).
    /// </summary>
    public abstract class Banc : IDisposable
    {
        static readonly string Parametres = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "param_transf.txt");
        static readonly FieldInfo TexteMessage = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
            .GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
        readonly string depart = Environment.CurrentDirectory;
        readonly List<Form> fenetres = new List<Form>();
        readonly string[] parametres = File.ReadAllLines(Parametres);
        protected readonly string Dossier = Path.Combine(Path.GetTempPath(), "transferts_" + Guid.NewGuid().ToString("N"));

        protected Banc()
        {
            Directory.CreateDirectory(Dossier);
            Environment.CurrentDirectory = Dossier;
            string schema = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql"));
            Sql("MAGASIN", schema);
            Sql("SERVEUR", schema);
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Concat(fenetres).ToList())
            {
                // The tray icon and its balloon go first, while the display is still open.
                FieldInfo icone = f.GetType().GetField("notifyIcon1", BindingFlags.Instance | BindingFlags.NonPublic);
                if (icone != null && !f.IsDisposed)
                {
                    ((NotifyIcon)icone.GetValue(f)).Visible = false;
                }
                f.Dispose();
            }
            // What is left is finalized now, while the display is still open.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.WriteAllLines(Parametres, parametres);
            Environment.CurrentDirectory = depart;
            Directory.Delete(Dossier, true);
        }

        /// <summary>Runs sql on the database file base (MAGASIN or SERVEUR), values as @p0, @p1…</summary>
        protected void Sql(string base_, string sql, params object[] valeurs)
        {
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Dossier, base_ + ".db")))
            using (SqliteCommand cmd = c.CreateCommand())
            {
                c.Open();
                cmd.CommandText = sql;
                for (int i = 0; i < valeurs.Length; i++)
                {
                    cmd.Parameters.AddWithValue("@p" + i, valeurs[i]);
                }
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>The rows of a query as "a|b|c" lines, nulls empty.</summary>
        protected List<string> Lignes(string base_, string sql)
        {
            List<string> lignes = new List<string>();
            using (SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Dossier, base_ + ".db")))
            using (SqliteCommand cmd = c.CreateCommand())
            {
                c.Open();
                cmd.CommandText = sql;
                using (SqliteDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        lignes.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r.GetValue(i), System.Globalization.CultureInfo.InvariantCulture))));
                    }
                }
            }
            return lignes;
        }

        protected static void Parametrer(string nom, string valeur)
        {
            File.WriteAllLines(Parametres, File.ReadAllLines(Parametres).Select(l => l.StartsWith(nom + "=") ? nom + "=" + valeur : l));
        }

        protected static string LireParametres()
        {
            return File.ReadAllText(Parametres);
        }

        /// <summary>
        /// Runs action on this thread while a timer answers every message box it opens with
        /// reponse (its caption and text are returned, "caption: text") and hands any other
        /// dialog, once, to dialogue.
        /// </summary>
        protected static List<string> Repondre(Action action, DialogResult reponse = DialogResult.OK, Action<Form> dialogue = null)
        {
            List<string> messages = new List<string>();
            HashSet<Form> vus = new HashSet<Form>();
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!f.Visible || !vus.Add(f))
                        {
                            continue;
                        }
                        if (f.GetType().DeclaringType == typeof(MessageBox))
                        {
                            messages.Add(f.Text + ": " + TexteMessage.GetValue(f));
                            f.DialogResult = reponse;
                        }
                        else if (f.Modal && dialogue != null)
                        {
                            // Posted, so that a message box the dialog opens is answered too.
                            f.BeginInvoke(dialogue, f);
                        }
                    }
                };
                timer.Start();
                action();
            }
            return messages;
        }

        protected T Ouvrir<T>(T f) where T : Form
        {
            fenetres.Add(f);
            Repondre(f.Show);
            return f;
        }

        protected static void Cliquer(Control f, string nom)
        {
            Control[] boutons = f.Controls.Find(nom, true);
            if (boutons.Length > 0)
            {
                ((Button)boutons[0]).PerformClick();
                return;
            }
            foreach (ToolStrip barre in f.Controls.OfType<ToolStrip>())
            {
                barre.Items[nom].PerformClick();
            }
        }

        protected static T Champ<T>(object o, string nom)
        {
            return (T)o.GetType().GetField(nom, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>The grid's rows as "Etat|Raison", the Raison cut to its first line.</summary>
        protected static List<string> Grille(Form f)
        {
            return Champ<DataGridView>(f, "dataGridView1").Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells["Etat"].Value + "|" + Convert.ToString(r.Cells["Column_raison"].Value).Split('\n')[0]).ToList();
        }

        protected static string Jour(double decalage_heures)
        {
            return DateTime.Now.AddHours(decalage_heures).ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
