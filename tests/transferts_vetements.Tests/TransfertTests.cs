/*
 * Checks the transfer between the shop database MAGASIN and the server database SERVEUR, as driven
 * by FormTransfert's buttons. Magasin and Journal_serveur seed the two sides. The first gives the
 * shop rows waiting to be sent and the server an earlier import row; the second gives the server
 * journal rows newer than the last import. Each test clicks a button inside Repondre, then reads
 * both databases, the grid through Grille and journal_transferts.txt. These show what moved, which
 * rows were flagged as sent, and that a failure leaves both sides as they were.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

namespace transferts_vetements.Tests
{
    /// <summary>Export, Import, the whole transfer and the connection test of FormTransfert.</summary>
    public class TransfertTests : Banc
    {
        /// <summary>A shop of agency 1 with unsent rows, and the server's import of the day.</summary>
        void Magasin()
        {
            // Agency 1, with sales whose v_transf is null, 'N' and 'O', two tickets, a payment, a
            // till journal entry, two people of whom only one is in the person journal, and a
            // loyalty card, all dated an hour ago.
            Sql("MAGASIN", "insert into parametrage (param_id,param_agence) values (1,1);" +
                "insert into vente values (10,@p0,null),(11,@p0,'N'),(12,@p0,'O');" +
                "insert into ticket (t_numero,t_agence,t_transf) values (500,1,null),(501,1,null);" +
                "insert into reglement values (20,@p0,15.5,null);" +
                "insert into j_caisse (jcais_id,jcais_arrete,jcais_fond,j_date,j_type) values (3,'N',100,@p0,'I');" +
                "insert into personne (pers_id,pers_nom,pers_prenom) values (7,'DUPONT','Anne'),(8,'MARTIN','Paul');" +
                "insert into j_personne (jpers_id,jpers_nom,jpers_prenom,j_date,j_type) values (7,'DUPONT','Anne',@p0,'I');" +
                "insert into client_fidele values (8,40,12,'F8')", Jour(-1));
            // A successful server journal row for agency 1, two hours old, so Export sees a recent
            // import and exports instead of importing first.
            Sql("SERVEUR", "insert into JOURNAL_TRANSFERT_DONNEES values (1,@p0,1,0,1,0,'O',1)", Jour(-2));
        }

        [Fact]
        public void Export_envoie_les_lignes_non_envoyees_et_les_marque()
        {
            Magasin();
            // A local journal row with id 1, so the export's own journal row is expected with id
            // 2.
            Sql("MAGASIN", "insert into JOURNAL_TRANSFERT_DONNEES values (1,@p0,1,1,0,0,'O',1)", Jour(-3));
            // An alteration with one item, and a counter row whose ticket and sale numbers and
            // signatures must reach the server.
            Sql("MAGASIN", "insert into j_retouche (jret_id,jret_personne,j_date,j_type) values (4,7,@p0,'I');" +
                "insert into elem_retouche (er_retouche,er_art,er_qte,er_rendu) values (4,2,3,'N');" +
                "insert into compteur (c_agence,c_poste,c_num_ticket,c_signature_ticket,c_num_vente,c_signature_vente) values (1,1,501,'T501',11,'V11')", Jour(-1));
            FormTransfert f = Ouvrir(new FormTransfert());
            Repondre(() => Cliquer(f, "export_button1"));

            // Sales 10 and 11 go, flagged null and 'N'; sale 12, already 'O', is left out.
            Assert.Equal(new[] { "10", "11" }, Lignes("SERVEUR", "select v_id from vente order by v_id"));
            Assert.Equal(new[] { "500", "501" }, Lignes("SERVEUR", "select t_numero from ticket order by t_numero"));
            Assert.Equal(new[] { "20|15.5" }, Lignes("SERVEUR", "select regl_id,regl_montant from reglement"));
            // Local journal rows (j_caisse, j_personne, j_retouche) land in the server's plain
            // tables, with the j prefix dropped from the column names.
            Assert.Equal(new[] { "3|N|100" }, Lignes("SERVEUR", "select cais_id,cais_arrete,cais_fond from caisse"));
            // Only the person named in the person journal is sent, not the whole table.
            Assert.Equal(new[] { "7|DUPONT" }, Lignes("SERVEUR", "select pers_id,pers_nom from personne"));
            Assert.Equal(new[] { "4|7" }, Lignes("SERVEUR", "select ret_id,ret_personne from retouche"));
            Assert.Equal(new[] { "4|2|3|N" }, Lignes("SERVEUR", "select er_retouche,er_art,er_qte,er_rendu from elem_retouche"));
            Assert.Equal(new[] { "501|T501|11|V11" }, Lignes("SERVEUR", "select c_num_ticket,c_signature_ticket,c_num_vente,c_signature_vente from compteur"));
            Assert.Equal(new[] { "O", "O", "O" }, Lignes("MAGASIN", "select v_transf from vente"));
            // Tickets are flagged 1, where sales and payments are flagged 'O'.
            Assert.Equal(new[] { "1", "1" }, Lignes("MAGASIN", "select t_transf from ticket"));
            Assert.Equal(new[] { "O" }, Lignes("MAGASIN", "select regl_transf from reglement"));
            // The export's own local journal row: origin agency 1, destination 0, success.
            Assert.Equal(new[] { "1|0|O" }, Lignes("MAGASIN", "select jtd_agence_origine,jtd_agence_dest,jtd_succes from JOURNAL_TRANSFERT_DONNEES where jtd_id=2"));
            // A success leaves the Raison column empty.
            Assert.Equal(new[] { "EXPORT OK|" }, Grille(f));
            Assert.Contains("Export : ", File.ReadAllText("journal_transferts.txt"));

            // A second export sends nothing twice (a ticket sent again would break its key).
            Repondre(() => Cliquer(f, "export_button1"));
            // The second run adds a second OK row, and the server still holds only sales 10 and
            // 11.
            Assert.Equal(new[] { "EXPORT OK|", "EXPORT OK|" }, Grille(f));
            Assert.Equal(new[] { "10", "11" }, Lignes("SERVEUR", "select v_id from vente order by v_id"));
        }

        [Fact]
        public void Premier_export_envoie_personne_et_client_fidele_en_entier()
        {
            Magasin();
            // With an empty person journal, the full person table still goes.
            Sql("MAGASIN", "delete from j_personne");
            FormTransfert f = Ouvrir(new FormTransfert());
            Repondre(() => Cliquer(f, "export_button1"));
            // Although neither person nor the card has a journal row, both people and the loyalty
            // card reach the server.
            Assert.Equal(new[] { "EXPORT OK|" }, Grille(f));
            Assert.Equal(new[] { "7|DUPONT", "8|MARTIN" }, Lignes("SERVEUR", "select pers_id,pers_nom from personne order by pers_id"));
            Assert.Equal(new[] { "8|40|12|F8" }, Lignes("SERVEUR", "select * from client_fidele"));
        }

        [Fact]
        public void Export_sans_import_du_jour_fait_un_import()
        {
            // A sale dated now, with no server journal row at all for the agency.
            Sql("MAGASIN", "insert into vente values (10,@p0,null)", Jour(0));
            FormTransfert f = Ouvrir(new FormTransfert());
            // No server row for the agency, then a row over a day old: both times Export imports.
            Repondre(() => Cliquer(f, "export_button1"));
            // Moving the server row 25 hours back makes it older than a day, so the second Export
            // imports again.
            Sql("SERVEUR", "update JOURNAL_TRANSFERT_DONNEES set jtd_date=@p0", Jour(-25));
            Repondre(() => Cliquer(f, "export_button1"));
            Assert.Equal(new[] { "IMPORT OK|", "IMPORT OK|" }, Grille(f));
            // Each forced import writes its own server journal row for agency 1, with ids 1 and 2.
            Assert.Equal(new[] { "1|1", "2|1" }, Lignes("SERVEUR", "select jtd_id,jtd_agence_dest from JOURNAL_TRANSFERT_DONNEES"));
            // The sale is never exported: it stays unflagged locally and is absent from the
            // server.
            Assert.Equal(new[] { "" }, Lignes("MAGASIN", "select v_transf from vente"));
            Assert.Empty(Lignes("SERVEUR", "select * from vente"));
        }

        [Fact]
        public void Echec_export_annule_les_deux_cotes()
        {
            Magasin();
            // The server has ticket 501 already: its insert fails after the caisse and the
            // personne are written and the local rows are flagged.
            Sql("SERVEUR", "insert into ticket (t_numero) values (501)");
            FormTransfert f = Ouvrir(new FormTransfert());
            Repondre(() => Cliquer(f, "export_button1"));
            // On failure, the grid's Raison names the table and key that failed.
            Assert.Equal(new[] { "Export KO|ticket : 501" }, Grille(f));
            // Rolled back on the server: the caisse and personne rows written before the ticket
            // are gone.
            Assert.Empty(Lignes("SERVEUR", "select * from caisse"));
            Assert.Empty(Lignes("SERVEUR", "select * from personne"));
            // The local flags are back to null, 'N' and 'O', so the local side was rolled back as
            // well.
            Assert.Equal(new[] { "", "N", "O" }, Lignes("MAGASIN", "select v_transf from vente order by v_id"));
            Assert.Equal(new[] { "", "" }, Lignes("MAGASIN", "select t_transf from ticket"));
            Assert.Contains(" : KO\nticket : 501", File.ReadAllText("journal_transferts.txt"));

            // A server commit that fails (the server busy past the wait) leaves the local rows unsent.
            Sql("SERVEUR", "delete from ticket");
            // An open read transaction keeps a shared lock on SERVEUR.db, so the export can write
            // but its commit cannot take the exclusive lock and fails once the busy wait runs out.
            using (SqliteConnection lecteur = new SqliteConnection("Data Source=" + Path.Combine(Dossier, "SERVEUR.db")))
            using (SqliteCommand lecture = lecteur.CreateCommand())
            {
                lecteur.Open();
                lecture.CommandText = "begin; select count(*) from ticket";
                lecture.ExecuteScalar();
                Repondre(() => Cliquer(f, "export_button1"));
            }
            // The second grid row is this failed export.
            Assert.StartsWith("Export KO|", Grille(f)[1]);
            Assert.Empty(Lignes("SERVEUR", "select * from vente"));
            Assert.Equal(new[] { "", "N", "O" }, Lignes("MAGASIN", "select v_transf from vente order by v_id"));

            // A server catalog that does not exist stops the export before anything is written.
            Parametrer("catalog_serveur", "ABSENT");
            Repondre(() => Cliquer(f, "export_button1"));
            Assert.StartsWith("Export KO|", Grille(f)[2]);
            // After three failures, the local flags are still unchanged.
            Assert.Equal(new[] { "", "N", "O" }, Lignes("MAGASIN", "select v_transf from vente order by v_id"));
        }

        /// <summary>Server journal rows after the last import, and the local rows they change.</summary>
        void Journal_serveur()
        {
            // Shop side: article 2, a loyalty card, and two stock rows for article 2, one with a
            // null sa_ref and quantity 5, the other with reference 3 and quantity 9.
            Sql("MAGASIN", "insert into article values (2,'JUPE',10,1);" +
                "insert or replace into client_fidele values (8,40,12,'F8');" +
                "insert into stock_article values (2,null,1,5,null),(2,3,1,9,null)");
            Sql("SERVEUR", "insert into j_article values (1,'ROBE',20,1,@p0,'I'),(2,'JUPE LONGUE',12,1,@p0,'U');" +
                "insert into j_client_fidele values (8,40,12,'F8',@p0,'D');" +
                "insert into j_stock_article values (2,null,1,7,null,@p0,'U');" +
                "insert into j_cheque_cadeau (jkdo_id,jkdo_montant,j_date,j_type) values (4,30,@p0,'I');" +
                "insert into j_caisse (jcais_id,jcais_arrete,jcais_fond,j_date,j_type) values (3,'O',50,@p0,'I')", Jour(-1));
        }

        [Fact]
        public void Import_applique_le_journal_du_serveur()
        {
            Journal_serveur();
            FormTransfert f = Ouvrir(new FormTransfert());
            List<string> messages = Repondre(() => Cliquer(f, "import_button1"));
            Assert.Equal(new[] { ": Transfert terminé" }, messages);
            Assert.Equal(new[] { "IMPORT OK|" }, Grille(f));
            Assert.Equal(new[] { "1|ROBE|20", "2|JUPE LONGUE|12" }, Lignes("MAGASIN", "select art_id,art_libelle,art_pruht from article order by art_id"));
            Assert.Empty(Lignes("MAGASIN", "select * from client_fidele"));
            // Only the null-reference row changed, from 5 to 7; reference 3 keeps 9. The null
            // sorts first and prints empty, giving "|7".
            Assert.Equal(new[] { "|7", "3|9" }, Lignes("MAGASIN", "select sa_ref,sa_qte from stock_article order by sa_ref"));
            Assert.Equal(new[] { "4|30" }, Lignes("MAGASIN", "select kdo_id,kdo_montant from cheque_cadeau"));
            Assert.Equal(new[] { "3|O|50" }, Lignes("MAGASIN", "select cais_id,cais_arrete,cais_fond from caisse"));
            // The import's server journal row: company 1, origin 0, destination agency 1, success,
            // attempt 1.
            Assert.Equal(new[] { "1|1|0|1|O|1" }, Lignes("SERVEUR", "select jtd_id,jtd_soc,jtd_agence_origine,jtd_agence_dest,jtd_succes,jtd_tentative from JOURNAL_TRANSFERT_DONNEES"));

            // A second import finds nothing new; an export right after exports.
            Sql("MAGASIN", "update article set art_libelle='JUPE COURTE' where art_id=2");
            Repondre(() => Cliquer(f, "import_button1"));
            // The local edit survives, so journal rows already applied are not replayed.
            Assert.Equal(new[] { "JUPE COURTE" }, Lignes("MAGASIN", "select art_libelle from article where art_id=2"));
            // Agency 1 is set, and the import just logged for it lets Export export rather than
            // import.
            Sql("MAGASIN", "insert into parametrage (param_id,param_agence) values (1,1)");
            Repondre(() => Cliquer(f, "export_button1"));
            Assert.Equal(new[] { "IMPORT OK|", "IMPORT OK|", "EXPORT OK|" }, Grille(f));
        }

        [Fact]
        public void Echec_import_ne_change_rien()
        {
            Journal_serveur();
            // The cheque_cadeau rows come after the article rows and cannot be written locally.
            Sql("MAGASIN", "drop table cheque_cadeau");
            FormTransfert f = Ouvrir(new FormTransfert());
            Repondre(() => Cliquer(f, "import_button1"));
            // The failing table and key are reported, here the gift cheque with id 4.
            Assert.Equal(new[] { "Import KO|import cheque_cadeau : 4" }, Grille(f));
            // The article changes applied before the failure were rolled back.
            Assert.Equal(new[] { "2|JUPE" }, Lignes("MAGASIN", "select art_id,art_libelle from article"));
            // No server journal row is written for the failed import.
            Assert.Empty(Lignes("SERVEUR", "select * from JOURNAL_TRANSFERT_DONNEES"));
            Assert.Contains(" : KO\nimport cheque_cadeau : 4", File.ReadAllText("journal_transferts.txt"));

            // An unknown server catalog makes the import fail too.
            Parametrer("catalog_serveur", "ABSENT");
            Repondre(() => Cliquer(f, "import_button1"));
            Assert.StartsWith("Import KO|", Grille(f)[1]);
        }

        [Fact]
        public void Transfert_importe_puis_exporte()
        {
            Magasin();
            Journal_serveur();
            FormTransfert f = Ouvrir(new FormTransfert());
            // The whole transfer imports first and then exports, giving two grid rows in that
            // order.
            Repondre(() => Cliquer(f, "transf_button1"));
            Assert.Equal(new[] { "IMPORT OK|", "EXPORT OK|" }, Grille(f));
            // The journal's new article 1 arrived before the shop's sales went out.
            Assert.Equal(new[] { "1|ROBE" }, Lignes("MAGASIN", "select art_id,art_libelle from article where art_id=1"));
            Assert.Equal(new[] { "10", "11" }, Lignes("SERVEUR", "select v_id from vente order by v_id"));
        }

        [Fact]
        public void Test_connexion()
        {
            FormTransfert f = Ouvrir(new FormTransfert());
            // A successful test shows one box per step and adds nothing to the grid.
            List<string> messages = Repondre(() => Cliquer(f, "conn_button2"));
            Assert.Equal(new[] { ": test", ": tentative connexion serveur", ": connexion serveur réalisée avec succès",
                ": tentative connexion local", ": connexion locale réalisée avec succès" }, messages);
            Assert.Empty(Grille(f));

            // With an unknown server host, the test stops after the server attempt, and the local
            // connection is not tried.
            Parametrer("serveur_serveur", "serveur-inconnu");
            messages = Repondre(() => Cliquer(f, "conn_button2"));
            Assert.Equal(new[] { ": test", ": tentative connexion serveur" }, messages);
            Assert.StartsWith("TEST CONNEXION  KO|", Grille(f)[0]);

            // A grid that cannot take the error row: the failure goes to the journal file.
            Champ<DataGridView>(f, "dataGridView1").DataSource = new System.Data.DataTable();
            Repondre(() => Cliquer(f, "conn_button2"));
            // The journal file gets both the connection error and the failure to add its grid row.
            Assert.Contains("Serveur introuvable", File.ReadAllText("journal_transferts.txt"));
            Assert.Contains("InvalidOperationException", File.ReadAllText("journal_transferts.txt"));
        }
    }
}
