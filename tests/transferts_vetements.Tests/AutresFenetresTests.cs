/*
 * Drives two secondary windows through the Banc helpers. Each test seeds the temporary databases
 * with Sql, opens the window with Ouvrir, clicks buttons inside Repondre to collect the message
 * boxes, and then checks the databases, the journal file or the window's controls.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace transferts_vetements.Tests
{
    /// <summary>Form1, the earlier copy of the window, and FormTest.</summary>
    public class AutresFenetresTests : Banc
    {
        [Fact]
        public void Form1_transfert_importe_puis_exporte()
        {
            // Agency 1 settings and one sale an hour old with no transfer flag, so the transfer
            // has a row to export.
            Sql("MAGASIN", "insert into parametrage (param_id,param_agence) values (1,1);" +
                "insert into vente values (10,@p0,null)", Jour(-1));
            // Opened first in a run, before any settings are loaded, Form1 still starts its timer.
            Form_param_transf.intervalle = 0;
            Form1 f = null;
            // The constructor must open no message box.
            Assert.Empty(Repondre(() => f = new Form1()));
            // The expected interval is one hour (3600000 ms), even though the static interval was
            // set to 0.
            Assert.Equal(3600000, Champ<Timer>(f, "timer1").Interval);
            Ouvrir(f);

            // One click runs the whole transfer; the box has an empty caption, hence the leading
            // ": ".
            List<string> messages = Repondre(() => Cliquer(f, "transf_button1"));
            Assert.Equal(new[] { ": Transfert terminé" }, messages);
            Assert.Equal(new[] { "1|1|O" }, Lignes("SERVEUR", "select jtd_id,jtd_agence_dest,jtd_succes from JOURNAL_TRANSFERT_DONNEES"));
            Assert.Equal(new[] { "10" }, Lignes("SERVEUR", "select v_id from vente"));
            Assert.Equal(new[] { "O" }, Lignes("MAGASIN", "select v_transf from vente"));

            // A failed connection test whose error row cannot be added goes to the journal file.
            Parametrer("serveur_serveur", "serveur-inconnu");
            // A data-bound grid refuses direct row adds, so the error row cannot be written to it.
            Champ<DataGridView>(f, "dataGridView1").DataSource = new System.Data.DataTable();
            Repondre(() => Cliquer(f, "conn_button2"));
            Assert.Contains("InvalidOperationException", System.IO.File.ReadAllText("journal_transferts.txt"));
        }

        [Fact]
        public void FormTest_tire_un_nombre_entre_les_bornes()
        {
            FormTest f = Ouvrir(new FormTest());
            f.Controls["debtextBox1"].Text = "5";
            f.Controls["fintextBox2"].Text = "10";
            List<string> messages = Repondre(() => Cliquer(f, "button1"));
            Assert.Matches(@"^: \d+$", messages[0]);
            int valeur = int.Parse(f.Controls["reslabel1"].Text);
            // The expected range is 5 to 9, so the end value 10 is never drawn.
            Assert.InRange(valeur, 5, 9);
        }
    }
}
