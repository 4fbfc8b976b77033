/*
 * Copies one shop's recorded activity from its local database up to the central server database,
 * pausing timer1 for the whole pass. It first checks the server journal for this agency and hands
 * control to Import when no successful server-side transfer is recorded or the latest is more than
 * a day old. Otherwise it reads every local journal table since the last local export, opens a
 * transaction on the server and replays those rows, mostly as insert-or-update statements. It then
 * opens a local transaction that flags unsent sales, tickets, payments and till movements as sent
 * while inserting them on the server. Each side runs all its statements through one command object
 * whose parameter list keeps growing, so later statements rely on names added earlier, such as
 * @date_transf. The pass ends by writing a local journal row, committing server then local, and
 * logging the outcome, and finally blocks close both connections and re-arm timer1.
 */
using CGSoft.BD;
using CGSoft.RecupErreur;
using CGSoft.VerifUnSeulProc;
using System;
using System.Data;
using System.Data.Sql;
using System.Drawing;
using System.Windows.Forms;

namespace transferts_vetements
{
    public partial class FormTransfert : Form
    {
        
        #region transfert 
        /// <summary>
        /// Runs one export pass and returns nothing: the outcome is reported through the grid,
        /// Ecrire_journal and Mess_erreur. Control can leave early at the two Import hand-offs, at
        /// the person error branch and through the exception handlers. Each of these exits still
        /// passes through both finally blocks, which close the two connections and turn timer1 back
        /// on when its Interval is above 1.
        /// </summary>
        private void Export()
        {
            // timer1 stays off for the whole pass and is switched back on only in the catch and
            // finally blocks, and only when its Interval is above 1.
            timer1.Enabled = false;
            // Label of the step in progress. Each section overwrites it before work that may fail,
            // so the KO log line and the error message name the table and often the id that
            // failed. It starts empty, so a failure before the first assignment is logged with no
            // label.
            string lib_erreur = "";
            try
            {
                // Ticking the box only ever sets debug to true. Nothing in this method sets it
                // back to false, so once enabled, the step-by-step message boxes stay on for later
                // passes.
                if (debug_checkBox1.Checked)
                {
                    debug = true;
                }

                // dat_dep keeps the moment this pass began in a form field; this method does not
                // read it again.
                dat_dep = DateTime.Now;
                // Called before any field of Form_param_transf is read below, so the interval,
                // timeout, agency number and connection values used in this pass are those present
                // after the call.
                Form_param_transf.charger_infos_config(false);

                // The configured interval is in seconds and Timer.Interval is in milliseconds: an
                // intervalle of 300 gives 300000, that is five minutes.
                timer1.Interval = Form_param_transf.intervalle * 1000;

                // The same timeout is handed to both database objects below.
                int timeout = Form_param_transf.timeout;

                if (debug)
                {
                    MessageBox.Show("chaine serveur");
                }

                // Server-side database object built from the server catalog, host and instance.
                // Its connection is opened explicitly only at the transaction step further down,
                // so the two server reads made before that step run before any transaction exists.
                ClassBD bd_serveur = new ClassBD(bd_type, Form_param_transf.catalog_serveur, Form_param_transf.serveur_serveur, Form_param_transf.instance_serveur,timeout);
                if (debug)
                {
                    MessageBox.Show("chaine local");
                }
                // Local shop database object. Like the server one, its connection is opened
                // explicitly only when the local transaction starts, after all the journal tables
                // have been read.
                ClassBD bd_local = new ClassBD(bd_type, Form_param_transf.catalog_local, Form_param_transf.serveur_local, Form_param_transf.instance_local, timeout);

                try
                {
                    // Becomes true when the local journal holds no row addressed to agency 0, that
                    // is when no export has been recorded locally. It later widens the person,
                    // loyalty and network steps to full-table copies and suppresses the loyalty
                    // and network journal reads.
                    bool premiere_transf = false;
                    // @ag limits the server journal read to rows whose destination agency is this
                    // shop's configured agency number.
                    bd_serveur.AjouterParam("@ag", Form_param_transf.num_agence);
                    bd_serveur.Cmd.CommandText = "select * from JOURNAL_TRANSFERT_DONNEES where jtd_agence_dest=@ag";
                    bd_serveur.DataAdapter.SelectCommand = bd_serveur.Cmd;
                    DataTable dt_akn_serveur = new DataTable();
                    bd_serveur.DataAdapter.Fill(dt_akn_serveur);
                    // Default used when the journal is empty. It is set far enough back that any
                    // real journal row is newer, but here it is overwritten or the method goes to
                    // Import, so it is never used as a bound on this side.
                    DateTime date_transf_serveur = Convert.ToDateTime("01/12/2000");
                    // Three outcomes: no server journal row for this agency sends control to
                    // Import; a latest success older than one day also sends it to Import; only a
                    // success within the last 24 hours lets the export continue.
                    if (dt_akn_serveur.Rows.Count > 0)
                    {
                        // Picks the newest row with jtd_succes 'O' by sorting on jtd_date
                        // descending. If rows exist but none has succeeded, Select returns an
                        // empty array, the [0] index throws, and the general catch below logs and
                        // shows it without exporting anything.
                        date_transf_serveur = Convert.ToDateTime(dt_akn_serveur.Select(" jtd_succes='O'", "jtd_date desc")[0]["jtd_date"]);
                        // The server date is kept in the _date_transf_ser field; the Sunday
                        // journal purge at the end of the pass uses it as its reference date.
                        _date_transf_ser = date_transf_serveur;
                        // Example: a last success 30 hours ago plus one day is still 6 hours in
                        // the past, before now, so Import runs. A success 20 hours ago plus one
                        // day lies 4 hours in the future, so the export goes on.
                        if (date_transf_serveur.AddDays(1) < DateTime.Now) 
                        {
                            // After Import the method returns at once and exports nothing on this
                            // pass. The finally blocks still run, closing both connections and
                            // re-arming timer1.
                            Import();
                            return;
                        }
                    }
                    else
                    {
                        // An agency with no server journal rows at all is treated the same way and
                        // goes to Import first.
                        Import();
                        return;
                    }
                    // Destination agency 0 marks the rows this method itself writes at the end of
                    // a successful export, so this read finds the previous exports made from this
                    // shop.
                    bd_local.Cmd.CommandText = "select * from JOURNAL_TRANSFERT_DONNEES where jtd_agence_dest=0";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_akn_local = new DataTable();
                    bd_local.DataAdapter.Fill(dt_akn_local);
                    // Without a local success row this default stays in force and becomes the base
                    // of every journal query below, so the first export reads each journal from
                    // its oldest row onward.
                    DateTime date_transf_local = Convert.ToDateTime("01/12/2000");
                    // Fixed value, written as jtd_soc in the journal row added at the end of the
                    // pass.
                    int num_serveur = 1;
                    if (dt_akn_local.Rows.Count > 0)
                    {
                        // Latest local success, by jtd_date descending. As on the server side,
                        // rows present with none marked jtd_succes 'O' make the [0] index throw
                        // into the general catch.
                        date_transf_local = Convert.ToDateTime(dt_akn_local.Select(" jtd_succes='O'", "jtd_date desc")[0]["jtd_date"]);
                        // First value given to @date_transf on the local command: five minutes
                        // before the last local success.
                        bd_local.AjouterParam("@date_transf", date_transf_local.AddMinutes(-5));
                    }
                    else
                    {
                        // No previous export is recorded locally, so the person, loyalty and
                        // network tables will be copied in full further down instead of from their
                        // journals.
                        premiere_transf = true;
                    }


                    // Current time taken from the local database rather than from this PC, and
                    // taken before any journal table is read. It becomes the jtd_date of this
                    // pass's journal row, and therefore the base of the next pass's journal
                    // window.
                    bd_local.Cmd.CommandText = "select getdate() as date";
                    DataTable dt_now = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_now);
                    DateTime date_now = Convert.ToDateTime(dt_now.Rows[0]["date"]);


                    // Supplies @date_transf again under the same name, now two minutes before the
                    // last local success, whether or not the branch above ran; on a first transfer
                    // it is the default minus two minutes. Example: a last success at 14:30 gives
                    // 14:28, so journal rows stamped in those two minutes are read once more.
                    // Sections that test for an existing row before inserting turn such repeats
                    // into updates or no-ops.
                    bd_local.AjouterParam("@date_transf", date_transf_local.AddMinutes(-2));
                    // The journal reads start here. Each one fills a new DataTable through the
                    // shared local command, replacing CommandText and reusing @date_transf. None
                    // of them runs in a transaction: the local connection is not open yet, so each
                    // Fill opens and closes it on its own. This first one filters vente_ardp on
                    // its own va_date column rather than a journal j_date.
                    bd_local.Cmd.CommandText = "select * from vente_ardp  where va_date>=@date_transf order by va_date asc ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_caisse_stat_vente_ardp = new DataTable();
                    bd_local.DataAdapter.Fill(dt_caisse_stat_vente_ardp);

                    // Gift vouchers: the journal is joined to the current cheque_cadeau row, so
                    // the values later sent are today's voucher data rather than a snapshot, and a
                    // journal row whose voucher no longer exists locally drops out of the result.
                    bd_local.Cmd.CommandText = "select * from j_cheque_cadeau join cheque_cadeau on jkdo_id=kdo_id  where j_date>=@date_transf order by j_date asc,j_type asc ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_cheque_cadeau = new DataTable();
                    bd_local.DataAdapter.Fill(dt_cheque_cadeau);

                    // Ordered by j_date ascending so that, when one till appears several times,
                    // the rows are replayed oldest first and the newest state is the one written
                    // last on the server.
                    bd_local.Cmd.CommandText = "select * from j_caisse where j_date>=@date_transf order by j_date asc";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_caisse = new DataTable();
                    bd_local.DataAdapter.Fill(dt_caisse);
                    if (debug)
                    {
                        MessageBox.Show("chargement table locale caisse local nbligne1=" + dt_caisse.Rows.Count);
                    }
                    // Sub-till journal, read over the same window and in the same order as the
                    // tills.
                    bd_local.Cmd.CommandText = "select * from j_sous_caisse where j_date>=@date_transf order by j_date asc";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_sous_caisse = new DataTable();
                    bd_local.DataAdapter.Fill(dt_sous_caisse);
                    if (debug)
                    {
                        MessageBox.Show("chargement table locale sous caisse loc : " + dt_sous_caisse.Rows.Count);
                    }

                    // Rows with j_type 'D' are left out, so a deletion journalled locally never
                    // reaches the server billetage table.
                    bd_local.Cmd.CommandText = " select * from j_billetage where j_date>=@date_transf  and j_type<>'D' order by j_date asc ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_billetage = new DataTable();
                    bd_local.DataAdapter.Fill(dt_billetage);

                    // Deletion rows are kept in this read: the cheque section further down turns a
                    // 'D' row into a delete on the server.
                    bd_local.Cmd.CommandText = "select * from j_cheque_encaiss where j_date>=@date_transf order by j_date asc,j_type asc ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_cheque_encaiss = new DataTable();
                    bd_local.DataAdapter.Fill(dt_cheque_encaiss);
                    if (debug)
                    {
                        MessageBox.Show("chargement table locale cheq encaiss local mag");
                    }

                    // Delivery-note journal, ordered by date then type like most journals here.
                    bd_local.Cmd.CommandText = " select * from j_bon_liv_vente where j_date>=@date_transf order by j_date asc,j_type asc";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_j_bon_liv_vente = new DataTable();
                    dt_j_bon_liv_vente.Clear();
                    bd_local.DataAdapter.Fill(dt_j_bon_liv_vente);

                    bd_local.Cmd.CommandText = " select * from j_facture_vente where j_date>=@date_transf order by j_date asc,j_type asc";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_jfacture_vente = new DataTable();
                    bd_local.DataAdapter.Fill(dt_jfacture_vente);

                    // Reservation journal. Each of its rows later causes that reservation's lines
                    // on the server to be deleted and rebuilt from the local lines.
                    bd_local.Cmd.CommandText = " select * from j_reservation_client where j_date>=@date_transf order by j_date asc,j_type asc ";
                    DataTable dt_reserv_client = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_reserv_client);

                    bd_local.Cmd.CommandText = " select * from j_remarque_vente where j_date>=@date_transf order by j_date asc,j_type asc ";
                    DataTable dt_j_remarque_vente = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_j_remarque_vente);

                    // Alteration journal; only its insert and update rows are acted on later.
                    bd_local.Cmd.CommandText = " select * from j_retouche where j_date>=@date_transf order by j_date asc,j_type asc ";
                    DataTable dt_j_retouche = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_j_retouche);

                    // Restock journal; like alterations, only its insert and update rows are acted
                    // on later.
                    bd_local.Cmd.CommandText = "select * from j_reassort where   j_date>=@date_transf order by j_date asc,j_type asc ";
                    DataTable dt_j_reassort = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_j_reassort);

                    // Station-card journal; its rows become an upsert keyed on the card code.
                    bd_local.Cmd.CommandText = "select * from j_carte_station where j_date>=@date_transf  order by j_date asc,j_type asc   ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_j_carte_station = new DataTable();
                    bd_local.DataAdapter.Fill(dt_j_carte_station);

                    bd_local.Cmd.CommandText = "select * from j_commande_carte where j_date>=@date_transf  order by j_date asc,j_type asc   ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_j_commande_carte = new DataTable();
                    bd_local.DataAdapter.Fill(dt_j_commande_carte);

                    // Card-payment journal; these payments are only ever inserted on the server,
                    // never updated.
                    bd_local.Cmd.CommandText = "select * from j_reglement_carte where j_date>=@date_transf  order by j_date asc,j_type asc   ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_j_reglement_carte = new DataTable();
                    bd_local.DataAdapter.Fill(dt_j_reglement_carte);

                    // Journal of the extra payment-mode amounts attached to a till count.
                    bd_local.Cmd.CommandText = "select * from j_compl_billetage  where j_date>=@date_transf order by j_date asc,j_type asc ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_j_compl_billetage = new DataTable();
                    bd_local.DataAdapter.Fill(dt_j_compl_billetage);

                    // Inventories are selected by their own inv_date_traitement rather than
                    // through a journal. Each selected inventory later has its header upserted and
                    // all its lines rewritten on the server.
                    bd_local.Cmd.CommandText = "select * from inventaire where inv_date_traitement>=@date_transf ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_inventaire = new DataTable();
                    bd_local.DataAdapter.Fill(dt_inventaire);

                    // Person journal; on the server an existing person is updated only when one of
                    // the compared fields differs.
                    bd_local.Cmd.CommandText = "select * from j_personne where j_date>=@date_transf order by j_date asc,j_type asc";
                    DataTable dt_j_client = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_j_client);

                    // Customer-account journal; its rows become an upsert keyed on cc_id.
                    bd_local.Cmd.CommandText = "select * from j_client_credit where j_date>=@date_transf order by j_date asc,j_type asc";
                    DataTable dt_j_client_credit = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_j_client_credit);

                    // Both tables stay empty on a first transfer. The first-transfer branch later
                    // fills them with the whole local client_fidele and personne_reseau tables
                    // instead of journal rows.
                    DataTable dt_j_client_fidele = new DataTable();
                    DataTable dt_j_personne_reseau = new DataTable();
                    if (!premiere_transf)
                    {
                        bd_local.Cmd.CommandText = "select * from j_client_fidele  where j_date>=@date_transf order by j_date asc,j_type asc ";
                        bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                        bd_local.DataAdapter.Fill(dt_j_client_fidele);

                        bd_local.Cmd.CommandText = "select * from j_personne_reseau  where j_date>=@date_transf order by j_date asc,j_type asc ";
                        bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                        bd_local.DataAdapter.Fill(dt_j_personne_reseau);
                    }

                    // Point movements whose jpf_raison is 'pts perime' or whose agent is 0 are
                    // left out of the read, so those movements are never sent.
                    bd_local.Cmd.CommandText = " select * from j_points_fidelite where j_date>=@date_transf and jpf_raison<>'pts perime' and jpf_agent<>0 order by j_date asc,j_type asc ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_j_points_fidelite = new DataTable();
                    bd_local.DataAdapter.Fill(dt_j_points_fidelite);


                    // Set before the query so that an empty parametrage table, which makes Rows[0]
                    // throw, is reported under this label.
                    lib_erreur = "Agence non definie dans parametres";
                    // Reads param_agence from the parametrage row with the highest param_id, taken
                    // here as the current settings row.
                    bd_local.Cmd.CommandText = " select param_agence from parametrage where param_id in (select max(param_id) from parametrage)";
                    DataTable dt_agence = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_agence);
                    // This agency number comes from the local database, not from
                    // Form_param_transf.num_agence, which is used for the journal rows; it filters
                    // the inter-agency transfers read next.
                    int agence_locale = Convert.ToInt32(dt_agence.Rows[0]["param_agence"]);

                    // Only transfers whose origin is this agency are read, so transfers arriving
                    // from other agencies are not sent from here.
                    bd_local.Cmd.CommandText = " select * from j_transfert_inter_agence where jtia_agence_origine=@agence_loc and  j_date>=@date_transf order by j_date asc,j_type asc ";
                    DataTable dt_j_transfert_inter_agence = new DataTable();
                    bd_local.AjouterParam("@agence_loc", agence_locale);
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_j_transfert_inter_agence);

                    // Mapping of agency numbers to at_cli and at_stock, read once before the
                    // transaction and looked up for each inter-agency transfer near the end.
                    bd_serveur.Cmd.CommandText = " select * from agence_transfert ";
                    DataTable dt_agences_transfert = new DataTable();
                    bd_serveur.DataAdapter.SelectCommand = bd_serveur.Cmd;
                    bd_serveur.DataAdapter.Fill(dt_agences_transfert);

                    // Opening the connection explicitly keeps it open across all the server
                    // commands below, which the transaction needs; lib_erreur names this step if
                    // the open itself fails.
                    lib_erreur = "connexion serveur";
                    bd_serveur.Cmd.Connection.Open();
                    // Assigning Trans to Cmd.Transaction puts every later ExecuteNonQuery,
                    // ExecuteScalar and Fill made through bd_serveur.Cmd inside this transaction,
                    // including the price and parameter lookups in the inter-agency section.
                    bd_serveur.Trans = bd_serveur.Cmd.Connection.BeginTransaction();
                    bd_serveur.Cmd.Transaction = bd_serveur.Trans;
                    if (debug)
                    {
                        MessageBox.Show("connexion serveur OK");
                    }


                    // Each section from here follows one pattern: add its parameters with DBNull,
                    // set CommandText, then assign values from each row and execute. The
                    // parameters stay on the shared command after a section ends, so every later
                    // statement carries them too; each SQL text only reads the names it mentions.
                    if (dt_caisse.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@cais_id", DBNull.Value);
                        bd_serveur.AjouterParam("@cais_fin", DBNull.Value);
                        bd_serveur.AjouterParam("@cais_arrete", DBNull.Value);
                        bd_serveur.AjouterParam("@cais_date_cloture", DBNull.Value);
                        bd_serveur.AjouterParam("@cais_util_clot", DBNull.Value);
                        bd_serveur.AjouterParam("@cais_soc", DBNull.Value);
                        bd_serveur.AjouterParam("@cais_fond", DBNull.Value);
                        // The trigger on the server caisse table is switched off for the loop so
                        // it does not fire on rows coming from the shop. It is switched back on
                        // only after every row has succeeded; an exception skips the enable and
                        // goes to the catch blocks.
                        bd_serveur.Cmd.CommandText = "disable trigger trig_caisse_updated on caisse";
                        bd_serveur.Cmd.ExecuteNonQuery();

                        foreach (DataRow dr in dt_caisse.Rows)
                        {

                            // Ids come straight from the journal row, so the server till keeps the
                            // shop's own cais_id.
                            bd_serveur.Cmd.Parameters["@cais_id"].Value = dr["jcais_id"];
                            bd_serveur.Cmd.Parameters["@cais_fin"].Value = dr["jcais_fin"];
                            // DBNull.ToString() returns an empty string, so a null and a blank
                            // jcais_arrete are both sent as DBNull.
                            if (dr["jcais_arrete"].ToString().Trim() == "")
                            {
                                bd_serveur.Cmd.Parameters["@cais_arrete"].Value = DBNull.Value;
                            }
                            else
                            {
                                bd_serveur.Cmd.Parameters["@cais_arrete"].Value = dr["jcais_arrete"];
                            }
                            // The closing date and the closing user travel together: a blank or
                            // null date sends DBNull for both, even when jcais_util_clot holds a
                            // value.
                            if (dr["jcais_date_cloture"].ToString().Trim() == "")
                            {
                                bd_serveur.Cmd.Parameters["@cais_date_cloture"].Value = DBNull.Value;
                                bd_serveur.Cmd.Parameters["@cais_util_clot"].Value = DBNull.Value;
                            }
                            else
                            {
                                bd_serveur.Cmd.Parameters["@cais_date_cloture"].Value = dr["jcais_date_cloture"];
                                bd_serveur.Cmd.Parameters["@cais_util_clot"].Value = dr["jcais_util_clot"];
                            }
                            // A blank or null company is sent as DBNull; note the update branch
                            // below does not write cais_soc, so it is set only on insert.
                            if (dr["jcais_soc"].ToString().Trim() == "")
                            {
                                bd_serveur.Cmd.Parameters["@cais_soc"].Value = DBNull.Value;
                            }
                            else
                            {
                                bd_serveur.Cmd.Parameters["@cais_soc"].Value = dr["jcais_soc"];
                            }
                            bd_serveur.Cmd.Parameters["@cais_fond"].Value = dr["jcais_fond"];
                            // Set per row so a failure names the till id being written.
                            lib_erreur = " maj serveur caisse : " + dr["jcais_id"].ToString();
                            // Inserts the till when it is new on the server. Otherwise it updates
                            // only while the server copy is not yet closed, cais_arrete 'O'; once
                            // closed on the server, later shop changes to that till are ignored.
                            // CommandText is reassigned on every row with the same text.
                            bd_serveur.Cmd.CommandText = " if not exists (select cais_id from caisse where cais_id=@cais_id) " +
                            " insert into caisse " +
                            " (cais_id,cais_fin,cais_arrete,cais_date_cloture,cais_util_clot,cais_soc,cais_fond) " +
                            " values (@cais_id,@cais_fin,@cais_arrete,@cais_date_cloture,@cais_util_clot,@cais_soc,@cais_fond) " +
                            " else " +
                            " if not exists (select cais_id from caisse where cais_id=@cais_id and cais_arrete='O') " +
                            " update caisse " +
                            " set cais_fin=@cais_fin," +
                            " cais_arrete=@cais_arrete," +
                            " cais_date_cloture=@cais_date_cloture, " +
                            " cais_util_clot=@cais_util_clot,cais_fond=@cais_fond where cais_id=@cais_id";


                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                        // Reached only when the whole loop succeeded; the trigger is back on
                        // before the sub-till section starts.
                        bd_serveur.Cmd.CommandText = "enable trigger trig_caisse_updated  on caisse";
                        bd_serveur.Cmd.ExecuteNonQuery();

                    }

                    if (dt_sous_caisse.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@sc_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@sc_id", DBNull.Value);
                        bd_serveur.AjouterParam("@sc_util", DBNull.Value);
                        bd_serveur.AjouterParam("@sc_hdeb", DBNull.Value);
                        bd_serveur.AjouterParam("@sc_libelle", DBNull.Value);
                        bd_serveur.AjouterParam("@sc_num_impression", DBNull.Value);
                        bd_serveur.AjouterParam("@sc_controle", DBNull.Value);
                        bd_serveur.AjouterParam("@sc_fond", DBNull.Value);
                        // Same trigger handling as for tills, here on sous_caisse.
                        bd_serveur.Cmd.CommandText = "disable trigger trig_sous_caisse_updated on sous_caisse";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        // Upsert keyed on the pair sc_caisse and sc_id. Unlike the till statement
                        // it has no closed-state guard, so the server copy always takes the shop's
                        // values. It is set once before the loop because nothing in the loop
                        // changes CommandText.
                        bd_serveur.Cmd.CommandText = " if not exists (select sc_caisse from sous_caisse where " +
                          " sc_caisse=@sc_caisse and sc_id=@sc_id) insert into sous_caisse " +
                          " (sc_caisse,sc_id,sc_util,sc_hdeb,sc_libelle,sc_num_impression,sc_controle,sc_fond) " +
                          " values (@sc_caisse,@sc_id,@sc_util,@sc_hdeb,@sc_libelle,@sc_num_impression,@sc_controle,@sc_fond) " +
                          " else " +
                          " update sous_caisse set " +
                          " sc_util=@sc_util,sc_hdeb=@sc_hdeb,sc_libelle=@sc_libelle, " +
                          " sc_num_impression=@sc_num_impression,sc_controle=@sc_controle,sc_fond=@sc_fond " +
                          " where sc_caisse=@sc_caisse and sc_id=@sc_id";
                        if (debug)
                        {
                            MessageBox.Show("sous caisse loc 2 : " + dt_sous_caisse.Rows.Count);
                        }
                        foreach (DataRow dr in dt_sous_caisse.Rows)
                        {
                            // Convert.ToInt32 and Convert.ToDateTime throw on a DBNull, so a
                            // journal row missing its till, id, user or start time aborts the pass
                            // in the general catch, with lib_erreur still naming the previous
                            // step.
                            bd_serveur.Cmd.Parameters["@sc_caisse"].Value = Convert.ToInt32(dr["jsc_caisse"]);
                            bd_serveur.Cmd.Parameters["@sc_id"].Value = Convert.ToInt32(dr["jsc_id"]);
                            bd_serveur.Cmd.Parameters["@sc_util"].Value = Convert.ToInt32(dr["jsc_util"]);
                            bd_serveur.Cmd.Parameters["@sc_hdeb"].Value = Convert.ToDateTime(dr["jsc_hdeb"]);
                            bd_serveur.Cmd.Parameters["@sc_libelle"].Value = dr["jsc_libelle"];
                            bd_serveur.Cmd.Parameters["@sc_num_impression"].Value = dr["jsc_num_impression"];
                            bd_serveur.Cmd.Parameters["@sc_controle"].Value = dr["jsc_controle"];
                           
                            bd_serveur.Cmd.Parameters["@sc_fond"].Value = dr["jsc_fond"];
                            // Label built from the parameter values just assigned, giving till and
                            // sub-till numbers.
                            lib_erreur = "sous caisse : " + bd_serveur.Cmd.Parameters["@sc_caisse"].Value.ToString() +
                                " sc=" + bd_serveur.Cmd.Parameters["@sc_id"].Value.ToString();

                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                        bd_serveur.Cmd.CommandText = "enable trigger trig_sous_caisse_updated on sous_caisse";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }



                    if (dt_jfacture_vente.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@fv_id", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_date", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_cli", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_fac_num", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_util", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_date_valid", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_type", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_poste", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_stock", DBNull.Value);
                        bd_serveur.AjouterParam("@fv_vendeur", DBNull.Value);
                        // Invoice upsert keyed on fv_id; on update every other column is replaced
                        // by the shop's value. Set once, before the loop.
                        bd_serveur.Cmd.CommandText = "if not exists (select fv_id from facture_vente where fv_id=@fv_id) " +
                          " insert into facture_vente " +
                          " (fv_id,fv_date,fv_cli,fv_fac_num,fv_util,fv_date_valid,fv_type,fv_poste,fv_stock,fv_vendeur) " +
                          " values (@fv_id,@fv_date,@fv_cli,@fv_fac_num,@fv_util,@fv_date_valid,@fv_type,@fv_poste,@fv_stock,@fv_vendeur) " +
                          " else " +
                          " update facture_vente set " +
                          " fv_date=@fv_date,fv_cli=@fv_cli,fv_fac_num=@fv_fac_num,fv_util=@fv_util, " +
                          " fv_date_valid=@fv_date_valid,fv_type=@fv_type,fv_poste=@fv_poste,fv_stock=@fv_stock,fv_vendeur=@fv_vendeur " +
                          " where fv_id=@fv_id ";

                        foreach (DataRow dr in dt_jfacture_vente.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@fv_id"].Value = dr["jfv_id"];
                            bd_serveur.Cmd.Parameters["@fv_date"].Value = dr["jfv_date"];
                            bd_serveur.Cmd.Parameters["@fv_cli"].Value = dr["jfv_cli"];
                            bd_serveur.Cmd.Parameters["@fv_fac_num"].Value = dr["jfv_fac_num"];
                            bd_serveur.Cmd.Parameters["@fv_util"].Value = dr["jfv_util"];
                            bd_serveur.Cmd.Parameters["@fv_date_valid"].Value = dr["jfv_date_valid"];
                            bd_serveur.Cmd.Parameters["@fv_type"].Value = dr["jfv_type"];
                            bd_serveur.Cmd.Parameters["@fv_poste"].Value = dr["jfv_poste"];
                            bd_serveur.Cmd.Parameters["@fv_stock"].Value = dr["jfv_stock"];
                            // A blank or null seller is stored as DBNull rather than as an empty
                            // value.
                            if (dr["jfv_vendeur"].ToString().Trim() != "")
                            {
                                bd_serveur.Cmd.Parameters["@fv_vendeur"].Value = dr["jfv_vendeur"];
                            }
                            else
                            {
                                bd_serveur.Cmd.Parameters["@fv_vendeur"].Value = DBNull.Value;
                            }
                            // Set after the parameters, so a failure while assigning them is
                            // logged with the previous label.
                            lib_erreur = " facture id=" + bd_serveur.Cmd.Parameters["@fv_id"].Value.ToString();
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }

                    if (dt_j_bon_liv_vente.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@blv_id", DBNull.Value);
                        bd_serveur.AjouterParam("@blv_date", DBNull.Value);
                        bd_serveur.AjouterParam("@blv_cli", DBNull.Value);
                        bd_serveur.AjouterParam("@blv_fac", DBNull.Value);
                        bd_serveur.AjouterParam("@blv_util", DBNull.Value);
                        bd_serveur.AjouterParam("@blv_date_valid", DBNull.Value);
                        bd_serveur.AjouterParam("@blv_type", DBNull.Value);
                        bd_serveur.AjouterParam("@blv_poste", DBNull.Value);
                        bd_serveur.AjouterParam("@blv_stock", DBNull.Value);
                        // Delivery-note upsert keyed on blv_id; on update every other column is
                        // replaced.
                        bd_serveur.Cmd.CommandText = " if not exists (select blv_id from bon_liv_vente where blv_id=@blv_id)" +
                           " insert into bon_liv_vente " +
                           " (blv_id,blv_date,blv_cli,blv_fac,blv_util,blv_date_valid,blv_type,blv_poste,blv_stock)" +
                           " values (@blv_id,@blv_date,@blv_cli,@blv_fac,@blv_util,@blv_date_valid,@blv_type,@blv_poste,@blv_stock) " +
                           " else " +
                           " update bon_liv_vente set " +
                           " blv_date=@blv_date,blv_cli=@blv_cli,blv_fac=@blv_fac,blv_util=@blv_util, " +
                           " blv_date_valid=@blv_date_valid,blv_type=@blv_type,blv_poste=@blv_poste,blv_stock=@blv_stock " +
                           " where blv_id=@blv_id ";

                        foreach (DataRow dr in dt_j_bon_liv_vente.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@blv_id"].Value = dr["jblv_id"];
                            bd_serveur.Cmd.Parameters["@blv_date"].Value = dr["jblv_date"];
                            bd_serveur.Cmd.Parameters["@blv_cli"].Value = dr["jblv_cli"];
                            bd_serveur.Cmd.Parameters["@blv_fac"].Value = dr["jblv_fac"];
                            bd_serveur.Cmd.Parameters["@blv_util"].Value = dr["jblv_util"];
                            bd_serveur.Cmd.Parameters["@blv_date_valid"].Value = dr["jblv_date_valid"];
                            bd_serveur.Cmd.Parameters["@blv_type"].Value = dr["jblv_type"];
                            bd_serveur.Cmd.Parameters["@blv_poste"].Value = dr["jblv_poste"];
                            bd_serveur.Cmd.Parameters["@blv_stock"].Value = dr["jblv_stock"];
                            lib_erreur = " bon liv : " + bd_serveur.Cmd.Parameters["@blv_id"].Value.ToString();
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }

                    // The billetage parameters are added even when no counting row follows; the
                    // loop below then simply does nothing.
                    bd_serveur.AjouterParam("@bil_caisse", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_sous_caisse", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_util", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_num", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_type", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_b500", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_b200", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_b100", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_b50", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_b20", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_b10", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_b5", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p5", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p2", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p1", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p05", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p02", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p01", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p005", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p002", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p001", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_cheques", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_tickets_resto", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_p10", DBNull.Value);

                    bd_serveur.AjouterParam("@bil_r2x25", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_r1x25", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_r05x40", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_r02x40", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_r01x40", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_r005x50", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_r002x50", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_r001x50", DBNull.Value);
                    bd_serveur.AjouterParam("@bil_credit", DBNull.Value);

                    bd_serveur.AjouterParam("@bil_fond", DBNull.Value);
                    // Upsert keyed on bil_caisse and bil_sous_caisse, not on bil_id: bil_id is
                    // written only on insert, and a later count for the same sub-till overwrites
                    // the earlier one. Example: two journal rows for till 5, sub-till 2 leave one
                    // server row holding the later counts, since rows are replayed in j_date
                    // order.
                    bd_serveur.Cmd.CommandText = " if not exists (select bil_caisse from billetage " +
                        " where bil_caisse=@bil_caisse and bil_sous_caisse=@bil_sous_caisse ) insert into billetage " +
                        " (bil_id,bil_caisse,bil_sous_caisse,bil_util,bil_num,bil_type,bil_b500,bil_b200, " +
                        " bil_b100,bil_b50,bil_b20,bil_b10,bil_b5,bil_p5,bil_p2,bil_p1,bil_p05,bil_p02, " +
                        " bil_p01,bil_p005,bil_p002,bil_p001,bil_cheques,bil_tickets_resto " +
                        " ,bil_credit,bil_fond, bil_p10,bil_r2x25,bil_r1x25,bil_r05x40,bil_r02x40,bil_r01x40,bil_r005x50,bil_r002x50,bil_r001x50,bil_especes " +
                        " ) " +
                        " values " +
                        " (@bil_id,@bil_caisse,@bil_sous_caisse,@bil_util,@bil_num,@bil_type,@bil_b500,@bil_b200, " +
                        " @bil_b100,@bil_b50,@bil_b20,@bil_b10,@bil_b5,@bil_p5,@bil_p2,@bil_p1,@bil_p05,@bil_p02, " +
                        " @bil_p01,@bil_p005,@bil_p002,@bil_p001,@bil_cheques,@bil_tickets_resto " +
                        " ,@bil_credit,@bil_fond, @bil_p10,@bil_r2x25,@bil_r1x25,@bil_r05x40,@bil_r02x40,@bil_r01x40,@bil_r005x50,@bil_r002x50,@bil_r001x50,@bil_especes " +
                        " ) " +
                        " else update billetage set " +
                        " bil_util=@bil_util,bil_num=@bil_num,bil_type=@bil_type,bil_b500=@bil_b500,bil_b200=@bil_b200, " +
                        " bil_b100=@bil_b100,bil_b50=@bil_b50,bil_b20=@bil_b20,bil_b10=@bil_b10, " +
                        " bil_b5=@bil_b5,bil_p5=@bil_p5,bil_p2=@bil_p2,bil_p1=@bil_p1,bil_p05=@bil_p05,bil_p02=@bil_p02, " +
                        " bil_p01=@bil_p01,bil_p005=@bil_p005,bil_p002=@bil_p002,bil_p001=@bil_p001,bil_cheques=@bil_cheques,bil_tickets_resto=@bil_tickets_resto " +
                        " ,bil_credit=@bil_credit,bil_fond=@bil_fond, bil_p10=@bil_p10,bil_r2x25=@bil_r2x25,bil_r1x25=@bil_r1x25,bil_r05x40=@bil_r05x40 " +
                        " ,bil_r02x40=@bil_r02x40,bil_r01x40=@bil_r01x40,bil_r005x50=@bil_r005x50,bil_r002x50=@bil_r002x50,bil_r001x50=@bil_r001x50 " +
                        " ,bil_especes=@bil_especes " +
                        " where bil_caisse=@bil_caisse and bil_sous_caisse=@bil_sous_caisse ";
                    if (debug)
                    {
                        MessageBox.Show("debut insere billetage loc : " + dt_billetage.Rows.Count);
                    }
                    foreach (DataRow dr in dt_billetage.Rows)
                    {
                        // @bil_especes and @bil_id are supplied through AjouterParam on each row
                        // instead of being declared with the others above.
                        bd_serveur.AjouterParam("@bil_especes", dr["jbil_especes"]);
                        bd_serveur.AjouterParam("@bil_id", dr["jbil_id"]);
                        bd_serveur.Cmd.Parameters["@bil_caisse"].Value = dr["jbil_caisse"];
                        bd_serveur.Cmd.Parameters["@bil_sous_caisse"].Value = dr["jbil_sous_caisse"];
                        bd_serveur.Cmd.Parameters["@bil_util"].Value = dr["jbil_util"];
                        bd_serveur.Cmd.Parameters["@bil_num"].Value = dr["jbil_num"];
                        bd_serveur.Cmd.Parameters["@bil_type"].Value = dr["jbil_type"];
                        bd_serveur.Cmd.Parameters["@bil_b500"].Value = dr["jbil_b500"];
                        bd_serveur.Cmd.Parameters["@bil_b200"].Value = dr["jbil_b200"];
                        bd_serveur.Cmd.Parameters["@bil_b100"].Value = dr["jbil_b100"];
                        bd_serveur.Cmd.Parameters["@bil_b50"].Value = dr["jbil_b50"];
                        bd_serveur.Cmd.Parameters["@bil_b20"].Value = dr["jbil_b20"];
                        bd_serveur.Cmd.Parameters["@bil_b10"].Value = dr["jbil_b10"];
                        bd_serveur.Cmd.Parameters["@bil_b5"].Value = dr["jbil_b5"];
                        bd_serveur.Cmd.Parameters["@bil_p5"].Value = dr["jbil_p5"];
                        bd_serveur.Cmd.Parameters["@bil_p2"].Value = dr["jbil_p2"];
                        bd_serveur.Cmd.Parameters["@bil_p1"].Value = dr["jbil_p1"];
                        bd_serveur.Cmd.Parameters["@bil_p05"].Value = dr["jbil_p05"];
                        bd_serveur.Cmd.Parameters["@bil_p02"].Value = dr["jbil_p02"];
                        bd_serveur.Cmd.Parameters["@bil_p01"].Value = dr["jbil_p01"];
                        bd_serveur.Cmd.Parameters["@bil_p005"].Value = dr["jbil_p005"];
                        bd_serveur.Cmd.Parameters["@bil_p002"].Value = dr["jbil_p002"];
                        bd_serveur.Cmd.Parameters["@bil_p001"].Value = dr["jbil_p001"];
                        bd_serveur.Cmd.Parameters["@bil_cheques"].Value = dr["jbil_cheques"];
                        bd_serveur.Cmd.Parameters["@bil_tickets_resto"].Value = dr["jbil_tickets_resto"];
                        bd_serveur.Cmd.Parameters["@bil_credit"].Value = dr["jbil_credit"];

                        bd_serveur.Cmd.Parameters["@bil_fond"].Value = dr["jbil_fond"];
                        bd_serveur.Cmd.Parameters["@bil_p10"].Value = dr["jbil_p10"];

                        bd_serveur.Cmd.Parameters["@bil_r2x25"].Value = dr["jbil_r2x25"];
                        bd_serveur.Cmd.Parameters["@bil_r1x25"].Value = dr["jbil_r1x25"];
                        bd_serveur.Cmd.Parameters["@bil_r05x40"].Value = dr["jbil_r05x40"];
                        bd_serveur.Cmd.Parameters["@bil_r02x40"].Value = dr["jbil_r02x40"];
                        bd_serveur.Cmd.Parameters["@bil_r01x40"].Value = dr["jbil_r01x40"];
                        bd_serveur.Cmd.Parameters["@bil_r005x50"].Value = dr["jbil_r005x50"];
                        bd_serveur.Cmd.Parameters["@bil_r002x50"].Value = dr["jbil_r002x50"];
                        bd_serveur.Cmd.Parameters["@bil_r001x50"].Value = dr["jbil_r001x50"];

                        // Label set just before executing, naming the count's id.
                        lib_erreur = "billetage id=" + bd_serveur.Cmd.Parameters["@bil_id"].Value.ToString();
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }
                    if (debug)
                    {
                        MessageBox.Show("fin billetage");
                    }


                    if (dt_j_retouche.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@ret_id", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_date_demande", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_personne", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_prix_ttc", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_date_paiement", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_date_retour", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_date_rendu", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_user", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_commentaire", DBNull.Value);
                        bd_serveur.AjouterParam("@ret_clos", DBNull.Value);
                        bd_serveur.AjouterParam("@er_art", DBNull.Value);
                        bd_serveur.AjouterParam("@er_ref", DBNull.Value);
                        bd_serveur.AjouterParam("@er_commentaire", DBNull.Value);
                        bd_serveur.AjouterParam("@er_qte", DBNull.Value);
                        bd_serveur.AjouterParam("@er_rendu", DBNull.Value);
                        // Alteration trigger off for the whole loop, including the line rewrites.
                        bd_serveur.Cmd.CommandText = " disable trigger trig_retouche_updated on retouche";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        foreach (DataRow dr in dt_j_retouche.Rows)
                        {
                            // Only insert (I) and update (U) journal rows are replayed; a deletion
                            // leaves the server alteration in place. The test trims and
                            // upper-cases j_type, so 'i' or 'U ' also match.
                            if (dr["j_type"].ToString().Trim().ToUpper() == "I" || dr["j_type"].ToString().Trim().ToUpper() == "U")
                            {
                                bd_serveur.Cmd.Parameters["@ret_id"].Value = dr["jret_id"];
                                bd_serveur.Cmd.Parameters["@ret_date_demande"].Value = dr["jret_date_demande"];
                                bd_serveur.Cmd.Parameters["@ret_personne"].Value = dr["jret_personne"];
                                bd_serveur.Cmd.Parameters["@ret_prix_ttc"].Value = dr["jret_prix_ttc"];
                                bd_serveur.Cmd.Parameters["@ret_date_paiement"].Value = dr["jret_date_paiement"];
                                bd_serveur.Cmd.Parameters["@ret_date_retour"].Value = dr["jret_date_retour"];
                                bd_serveur.Cmd.Parameters["@ret_date_rendu"].Value = dr["jret_date_rendu"];
                                bd_serveur.Cmd.Parameters["@ret_user"].Value = dr["jret_user"];
                                bd_serveur.Cmd.Parameters["@ret_commentaire"].Value = dr["jret_commentaire"];
                                bd_serveur.Cmd.Parameters["@ret_clos"].Value = dr["jret_clos"];
                                // Alteration upsert keyed on ret_id, replacing every column on
                                // update. It is reassigned per row because the line statements
                                // below change CommandText.
                                bd_serveur.Cmd.CommandText = "if not exists (select ret_id from retouche where ret_id=@ret_id) " +
                                    " insert into retouche (ret_id,ret_date_demande,ret_personne,ret_prix_ttc,ret_date_paiement,ret_date_retour, " +
                                    " ret_date_rendu,ret_user,ret_commentaire,ret_clos) " +
                                    " values (@ret_id,@ret_date_demande,@ret_personne,@ret_prix_ttc,@ret_date_paiement,@ret_date_retour, " +
                                    " @ret_date_rendu,@ret_user,@ret_commentaire,@ret_clos) " +
                                    " else " +
                                    " update retouche set " +
                                    " ret_date_demande=@ret_date_demande,ret_personne=@ret_personne,ret_prix_ttc=@ret_prix_ttc,ret_date_paiement=@ret_date_paiement, ret_date_retour=@ret_date_retour, " +
                                    " ret_date_rendu=@ret_date_rendu,ret_user=@ret_user,ret_commentaire=@ret_commentaire,ret_clos=@ret_clos " +
                                    " where ret_id=@ret_id ";
                                bd_serveur.Cmd.ExecuteNonQuery();
                                // The lines of the alteration are read locally by @ret_id.
                                bd_local.AjouterParam("@ret_id", dr["jret_id"]);
                                // Lines come from the current local elem_retouche table, not from
                                // a journal, so they reflect the state at export time.
                                bd_local.Cmd.CommandText = "select * from elem_retouche where er_retouche=@ret_id";
                                DataTable dt_er = new DataTable();
                                bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                                bd_local.DataAdapter.Fill(dt_er);

                                // The server's lines for this alteration are cleared before the
                                // local ones are inserted, so an alteration with no local lines
                                // ends up with none on the server.
                                bd_serveur.Cmd.CommandText = " delete from elem_retouche where er_retouche=@ret_id";
                                bd_serveur.Cmd.ExecuteNonQuery();

                                bd_serveur.Cmd.CommandText = " insert into elem_retouche (er_retouche,er_art,er_ref,er_commentaire,er_qte,er_rendu) " +
                                    " values(@ret_id,@er_art,@er_ref,@er_commentaire,@er_qte,@er_rendu) ";
                                // @ret_id still holds this alteration's id from above, so each
                                // inserted line is attached to it.
                                foreach (DataRow dr_er in dt_er.Rows)
                                {
                                    bd_serveur.Cmd.Parameters["@er_art"].Value = dr_er["er_art"];
                                    bd_serveur.Cmd.Parameters["@er_ref"].Value = dr_er["er_ref"];
                                    bd_serveur.Cmd.Parameters["@er_commentaire"].Value = dr_er["er_commentaire"];
                                    bd_serveur.Cmd.Parameters["@er_qte"].Value = dr_er["er_qte"];
                                    bd_serveur.Cmd.Parameters["@er_rendu"].Value = dr_er["er_rendu"];
                                    bd_serveur.Cmd.ExecuteNonQuery();

                                }
                            }
                        }
                        // Enabled again only after every alteration succeeded.
                        bd_serveur.Cmd.CommandText = " enable trigger trig_retouche_updated on retouche";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    string repl_modif;

                    if (debug)
                    {
                        MessageBox.Show("debut reserv serveur");
                    }

                    if (dt_reserv_client.Rows.Count > 0)
                    {
                        // Both the insert and update triggers on reservation_client are off while
                        // the rows are replayed.
                        bd_serveur.Cmd.CommandText = " disable trigger trig_reservation_client_inserted on reservation_client ";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = " disable trigger trig_reservation_client_updated on reservation_client ";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        // The upsert text is kept in repl_modif because the loop switches
                        // CommandText between the upsert, the line delete and the line insert for
                        // every reservation.
                        repl_modif = " if not exists (select res_id from reservation_client where res_id=@res_id) " +
                            " insert into reservation_client " +
                            " (res_id,res_personne,res_date_demande,res_agent,res_caisse,res_accompte, " +
                            " res_date_prevue,res_ttc,res_clos,res_remarque,res_caisse_retour,res_sous_caisse_retour,res_acc_mode) " +
                            " values (@res_id,@res_personne,@res_date_demande,@res_agent,@res_caisse,@res_accompte, " +
                            " @res_date_prevue,@res_ttc,@res_clos,@res_remarque,@res_caisse_retour,@res_sous_caisse_retour,@res_acc_mode) " +
                            " else " +
                            " update reservation_client set " +
                            " res_personne=@res_personne,res_date_demande=@res_date_demande,res_agent=@res_agent,res_caisse=@res_caisse, " +
                            " res_accompte=@res_accompte, " +
                            " res_date_prevue=@res_date_prevue,res_ttc=@res_ttc,res_clos=@res_clos,res_remarque=@res_remarque, " +
                            " res_caisse_retour=@res_caisse_retour,res_sous_caisse_retour=@res_sous_caisse_retour,res_acc_mode=@res_acc_mode " +
                            " where res_id=@res_id ";
                        bd_serveur.AjouterParam("@res_id", DBNull.Value);
                        bd_serveur.AjouterParam("@res_personne", DBNull.Value);
                        bd_serveur.AjouterParam("@res_date_demande", DBNull.Value);
                        bd_serveur.AjouterParam("@res_agent", DBNull.Value);
                        bd_serveur.AjouterParam("@res_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@res_accompte", DBNull.Value);
                        bd_serveur.AjouterParam("@res_date_prevue", DBNull.Value);
                        bd_serveur.AjouterParam("@res_ttc", DBNull.Value);
                        bd_serveur.AjouterParam("@res_clos", DBNull.Value);
                        bd_serveur.AjouterParam("@res_remarque", DBNull.Value);
                        bd_serveur.AjouterParam("@res_caisse_retour", DBNull.Value);
                        bd_serveur.AjouterParam("@res_sous_caisse_retour", DBNull.Value);
                        bd_serveur.AjouterParam("@res_acc_mode", DBNull.Value);
                        bd_serveur.AjouterParam("@erc_art", DBNull.Value);
                        bd_serveur.AjouterParam("@erc_ref", DBNull.Value);
                        bd_serveur.AjouterParam("@erc_qte", DBNull.Value);
                        bd_serveur.AjouterParam("@erc_prix_ttc", DBNull.Value);
                        bd_serveur.AjouterParam("@erc_date_recup", DBNull.Value);
                        // @res_id is also added on the local command, for the per-reservation read
                        // of elem_reservation_client.
                        bd_local.AjouterParam("@res_id", DBNull.Value);
                        // Cleared here, so a failure while the first row's parameters are assigned
                        // is logged with no label.
                        lib_erreur = "";
                        // Every journal row is replayed whatever its j_type, unlike the alteration
                        // and restock sections, which act only on insert and update rows.
                        foreach (DataRow dr in dt_reserv_client.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@res_id"].Value = dr["jres_id"];
                            bd_serveur.Cmd.Parameters["@res_personne"].Value = dr["jres_personne"];
                            bd_serveur.Cmd.Parameters["@res_date_demande"].Value = dr["jres_date_demande"];
                            bd_serveur.Cmd.Parameters["@res_agent"].Value = dr["jres_agent"];
                            bd_serveur.Cmd.Parameters["@res_caisse"].Value = dr["jres_caisse"];
                            bd_serveur.Cmd.Parameters["@res_accompte"].Value = dr["jres_accompte"];
                            bd_serveur.Cmd.Parameters["@res_date_prevue"].Value = dr["jres_date_prevue"];
                            bd_serveur.Cmd.Parameters["@res_ttc"].Value = dr["jres_ttc"];
                            bd_serveur.Cmd.Parameters["@res_clos"].Value = dr["jres_clos"];
                            bd_serveur.Cmd.Parameters["@res_remarque"].Value = dr["jres_remarque"];
                            bd_serveur.Cmd.Parameters["@res_caisse_retour"].Value = dr["jres_caisse_retour"];
                            bd_serveur.Cmd.Parameters["@res_sous_caisse_retour"].Value = dr["jres_sous_caisse_retour"];
                            bd_serveur.Cmd.Parameters["@res_acc_mode"].Value = dr["jres_acc_mode"];
                            lib_erreur = " resrvation client n° " + dr["jres_id"].ToString();
                            bd_serveur.Cmd.CommandText = repl_modif;
                            bd_serveur.Cmd.ExecuteNonQuery();
                            // As for alterations, the server lines of the reservation are deleted
                            // and then rebuilt from the current local lines.
                            bd_serveur.Cmd.CommandText = " delete from elem_reservation_client where erc_res=@res_id";
                            bd_serveur.Cmd.ExecuteNonQuery();

                            bd_local.Cmd.CommandText = " select * from elem_reservation_client where erc_res=@res_id";
                            // The local @res_id takes the reservation id so the following read
                            // returns only its lines.
                            bd_local.Cmd.Parameters["@res_id"].Value = dr["jres_id"];
                            DataTable dt_elem = new DataTable();
                            bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                            bd_local.DataAdapter.Fill(dt_elem);

                            bd_serveur.Cmd.CommandText = " insert into elem_reservation_client " +
                                " ( erc_res,erc_art,erc_ref,erc_qte,erc_prix_ttc,erc_date_recup) " +
                                " values ( @res_id,@erc_art,@erc_ref,@erc_qte,@erc_prix_ttc,@erc_date_recup) ";
                            foreach (DataRow dr_elem in dt_elem.Rows)
                            {
                                bd_serveur.Cmd.Parameters["@erc_art"].Value = dr_elem["erc_art"];
                                bd_serveur.Cmd.Parameters["@erc_ref"].Value = dr_elem["erc_ref"];
                                bd_serveur.Cmd.Parameters["@erc_qte"].Value = dr_elem["erc_qte"];
                                bd_serveur.Cmd.Parameters["@erc_prix_ttc"].Value = dr_elem["erc_prix_ttc"];
                                bd_serveur.Cmd.Parameters["@erc_date_recup"].Value = dr_elem["erc_date_recup"];
                                bd_serveur.Cmd.ExecuteNonQuery();
                            }

                        }

                        bd_serveur.Cmd.CommandText = " enable trigger trig_reservation_client_inserted on reservation_client ";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = " enable trigger trig_reservation_client_updated on reservation_client ";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    if (debug)
                    {
                        MessageBox.Show("debut reassort");
                    }
                    if (dt_j_reassort.Rows.Count > 0)
                    {
                        // Both restock triggers are switched off before the loop and back on after
                        // it.
                        bd_serveur.Cmd.CommandText = " disable trigger trig_reassort_updated on reassort ";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = " disable trigger trig_reassort_inserted on reassort";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.AjouterParam("@re_id", DBNull.Value);
                        bd_serveur.AjouterParam("@re_date", DBNull.Value);
                        bd_serveur.AjouterParam("@re_util", DBNull.Value);
                        bd_serveur.AjouterParam("@re_valid", DBNull.Value);
                        bd_serveur.AjouterParam("@ere_art", DBNull.Value);
                        bd_serveur.AjouterParam("@ere_ref", DBNull.Value);
                        bd_serveur.AjouterParam("@ere_qte", DBNull.Value);
                        bd_serveur.AjouterParam("@err_remarque", DBNull.Value);
                        bd_local.AjouterParam("@re_id", DBNull.Value);
                        foreach (DataRow dr in dt_j_reassort.Rows)
                        {
                            // Only insert (I) and update (U) journal rows are replayed.
                            if (dr["j_type"].ToString().ToUpper() == "I" || dr["j_type"].ToString().ToUpper() == "U")
                            {
                                bd_serveur.Cmd.Parameters["@re_id"].Value = dr["jre_id"];
                                bd_serveur.Cmd.Parameters["@re_date"].Value = dr["jre_date"];
                                bd_serveur.Cmd.Parameters["@re_util"].Value = dr["jre_util"];
                                // The restock header is inserted only when missing and never
                                // updated, so later changes to re_date or re_util do not reach an
                                // existing server row.
                                bd_serveur.Cmd.CommandText = " if not exists (select re_id from reassort where re_id=@re_id) " +
                                    " insert into reassort (re_id,re_date,re_util) " +
                                    " values (@re_id,@re_date,@re_util) ";
                                bd_serveur.Cmd.ExecuteNonQuery();
                                // The local @re_id added before the loop takes this restock's id
                                // for both child reads.
                                bd_local.Cmd.Parameters["@re_id"].Value = dr["jre_id"];
                                bd_local.Cmd.CommandText = "select * from elem_reassort where er_id=@re_id";
                                DataTable dt_elem = new DataTable();
                                bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                                bd_local.DataAdapter.Fill(dt_elem);
                                // Server lines and remarks for this restock are both cleared
                                // before either is rebuilt from the local tables.
                                bd_serveur.Cmd.CommandText = "delete from elem_reassort where er_id=@re_id";
                                bd_serveur.Cmd.ExecuteNonQuery();
                                bd_serveur.Cmd.CommandText = "delete from elem_reassort_remarque where err_id=@re_id";
                                bd_serveur.Cmd.ExecuteNonQuery();
                                bd_serveur.Cmd.CommandText = " insert into elem_reassort (er_id,er_art,er_ref,er_qte) " +
                                    " values (@re_id,@ere_art,@ere_ref,@ere_qte )";
                                foreach (DataRow dr_elem in dt_elem.Rows)
                                {
                                    // Label names the article and reference of the line being
                                    // inserted.
                                    lib_erreur = " elem_reassort : " + dr_elem["er_art"].ToString() + " " +
                                      dr_elem["er_ref"].ToString();
                                    bd_serveur.Cmd.Parameters["@ere_art"].Value = dr_elem["er_art"];
                                    bd_serveur.Cmd.Parameters["@ere_ref"].Value = dr_elem["er_ref"];
                                    bd_serveur.Cmd.Parameters["@ere_qte"].Value = dr_elem["er_qte"];
                                    bd_serveur.Cmd.ExecuteNonQuery();
                                }
                                // Remarks are read with the same local @re_id.
                                bd_local.Cmd.CommandText = "select * from elem_reassort_remarque where err_id=@re_id";
                                DataTable dt_remarque = new DataTable();
                                {
                                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                                    bd_local.DataAdapter.Fill(dt_remarque);
                                    // Remarks reuse @ere_art and @ere_ref, which the line loop
                                    // just used; each remark row assigns them again before
                                    // executing, together with @err_remarque.
                                    bd_serveur.Cmd.CommandText = " insert into elem_reassort_remarque (err_id,err_art,err_ref,err_remarque) " +
                                      " values (@re_id,@ere_art,@ere_ref,@err_remarque )";
                                    foreach (DataRow dr_remarque in dt_remarque.Rows)
                                    {
                                        bd_serveur.Cmd.Parameters["@ere_art"].Value = dr_remarque["err_art"];
                                        bd_serveur.Cmd.Parameters["@ere_ref"].Value = dr_remarque["err_ref"];
                                        bd_serveur.Cmd.Parameters["@err_remarque"].Value = dr_remarque["err_remarque"];
                                        bd_serveur.Cmd.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                        // Both restock triggers come back on only if every restock row succeeded.
                        bd_serveur.Cmd.CommandText = " enable trigger trig_reassort_updated on reassort ";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = " enable trigger trig_reassort_inserted on reassort";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    if (debug)
                    {
                        MessageBox.Show("debut carte station local-> serveur");
                    }

                    if (dt_j_carte_station.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@cs_code", DBNull.Value);
                        bd_serveur.AjouterParam("@cs_valeur", DBNull.Value);
                        bd_serveur.AjouterParam("@cs_personne", DBNull.Value);
                        bd_serveur.AjouterParam("@cs_caisse_sortie", DBNull.Value);
                        bd_serveur.AjouterParam("@cs_agent_sortie", DBNull.Value);
                        bd_serveur.AjouterParam("@cs_sous_caisse_sortie", DBNull.Value);
                        // Station-card upsert keyed on cs_code; on update every other column takes
                        // the shop's value.
                        bd_serveur.Cmd.CommandText = " if not exists ( select cs_code from carte_station where cs_code=@cs_code ) " +
                            " insert into carte_station (cs_code,cs_valeur,cs_personne,cs_caisse_sortie,cs_agent_sortie,cs_sous_caisse_sortie) " +
                            " values (@cs_code,@cs_valeur,@cs_personne,@cs_caisse_sortie,@cs_agent_sortie,@cs_sous_caisse_sortie) " +
                            " else update carte_station set cs_valeur=@cs_valeur,cs_personne=@cs_personne,cs_caisse_sortie=@cs_caisse_sortie,cs_agent_sortie=@cs_agent_sortie " +
                            " ,cs_sous_caisse_sortie=@cs_sous_caisse_sortie " +
                            " where cs_code=@cs_code ";



                        foreach (DataRow dr in dt_j_carte_station.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@cs_code"].Value = dr["jcs_code"];
                            bd_serveur.Cmd.Parameters["@cs_valeur"].Value = dr["jcs_valeur"];
                            bd_serveur.Cmd.Parameters["@cs_personne"].Value = dr["jcs_personne"];
                            bd_serveur.Cmd.Parameters["@cs_caisse_sortie"].Value = dr["jcs_caisse_sortie"];
                            bd_serveur.Cmd.Parameters["@cs_agent_sortie"].Value = dr["jcs_agent_sortie"];
                            bd_serveur.Cmd.Parameters["@cs_sous_caisse_sortie"].Value = dr["jcs_sous_caisse_sortie"];
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }

                    if (dt_j_commande_carte.Rows.Count > 0)
                    {
                        // Card-order upsert keyed on cc_id, replacing every other column on
                        // update. The text is set before its parameters are added, which is fine
                        // because they exist before the first execute.
                        bd_serveur.Cmd.CommandText = " if not exists (select cc_id from commande_carte where cc_id=@cc_id) " +
                            " insert into commande_carte (cc_id,cc_personne,cc_date_commande,cc_date_prevue,cc_agent_commande, cc_montant,cc_nombre,cc_reglement,cc_date_regl,cc_caisse_regl,cc_agent_regl,cc_sous_caisse_regl) " +
                            " values (@cc_id,@cc_personne,@cc_date_commande,@cc_date_prevue,@cc_agent_commande, @cc_montant,@cc_nombre,@cc_reglement,@cc_date_regl,@cc_caisse_regl,@cc_agent_regl,@cc_sous_caisse_regl) " +
                            " else update commande_carte set " +
                            " cc_personne=@cc_personne,cc_date_commande=@cc_date_commande,cc_date_prevue=@cc_date_prevue,cc_agent_commande=@cc_agent_commande, cc_montant=@cc_montant,cc_nombre=@cc_nombre,cc_reglement=@cc_reglement,cc_date_regl=@cc_date_regl,cc_caisse_regl=@cc_caisse_regl,cc_agent_regl=@cc_agent_regl " +
                            " ,cc_sous_caisse_regl=@cc_sous_caisse_regl " +
                            " where cc_id=@cc_id ";
                        // @cc_id is added again later for customer accounts; each section assigns
                        // it from its own row before executing.
                        bd_serveur.AjouterParam("@cc_id", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_personne", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_date_commande", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_date_prevue", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_agent_commande", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_montant", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_nombre", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_reglement", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_date_regl", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_caisse_regl", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_agent_regl", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_sous_caisse_regl", DBNull.Value);
                        foreach (DataRow dr in dt_j_commande_carte.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@cc_id"].Value = dr["jcc_id"];
                            bd_serveur.Cmd.Parameters["@cc_personne"].Value = dr["jcc_personne"];
                            bd_serveur.Cmd.Parameters["@cc_date_commande"].Value = dr["jcc_date_commande"];
                            bd_serveur.Cmd.Parameters["@cc_date_prevue"].Value = dr["jcc_date_prevue"];
                            bd_serveur.Cmd.Parameters["@cc_agent_commande"].Value = dr["jcc_agent_commande"];
                            bd_serveur.Cmd.Parameters["@cc_montant"].Value = dr["jcc_montant"];
                            bd_serveur.Cmd.Parameters["@cc_nombre"].Value = dr["jcc_nombre"];
                            bd_serveur.Cmd.Parameters["@cc_reglement"].Value = dr["jcc_reglement"];
                            bd_serveur.Cmd.Parameters["@cc_date_regl"].Value = dr["jcc_date_regl"];
                            bd_serveur.Cmd.Parameters["@cc_caisse_regl"].Value = dr["jcc_caisse_regl"];
                            bd_serveur.Cmd.Parameters["@cc_agent_regl"].Value = dr["jcc_agent_regl"];
                            bd_serveur.Cmd.Parameters["@cc_sous_caisse_regl"].Value = dr["jcc_sous_caisse_regl"];
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }

                    if (dt_j_reglement_carte.Rows.Count > 0)
                    {

                        // A card payment is inserted only when no server row has the same rc_date
                        // and rc_code. An existing one is never changed, so a journalled update of
                        // a payment does not reach the server.
                        bd_serveur.Cmd.CommandText = " if not exists (select rc_date from reglement_carte where rc_date=@rc_date and rc_code=@rc_code ) " +
                            " insert into reglement_carte (rc_caisse,rc_sous_caisse,rc_date,rc_code,rc_commande,rc_agent,rc_montant_vente,rc_mode_compl) " +
                            " values (@rc_caisse,@rc_sous_caisse,@rc_date,@rc_code,@rc_commande,@rc_agent,@rc_montant_vente,@rc_mode_compl) ";
                        bd_serveur.AjouterParam("@rc_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@rc_sous_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@rc_date", DBNull.Value);
                        bd_serveur.AjouterParam("@rc_code", DBNull.Value);
                        bd_serveur.AjouterParam("@rc_commande", DBNull.Value);
                        bd_serveur.AjouterParam("@rc_agent", DBNull.Value);
                        bd_serveur.AjouterParam("@rc_montant_vente", DBNull.Value);
                        bd_serveur.AjouterParam("@rc_mode_compl", DBNull.Value);
                        foreach (DataRow dr in dt_j_reglement_carte.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@rc_caisse"].Value = dr["jrc_caisse"];
                            bd_serveur.Cmd.Parameters["@rc_sous_caisse"].Value = dr["jrc_sous_caisse"];
                            bd_serveur.Cmd.Parameters["@rc_date"].Value = dr["jrc_date"];
                            bd_serveur.Cmd.Parameters["@rc_code"].Value = dr["jrc_code"];
                            bd_serveur.Cmd.Parameters["@rc_commande"].Value = dr["jrc_commande"];
                            bd_serveur.Cmd.Parameters["@rc_agent"].Value = dr["jrc_agent"];
                            bd_serveur.Cmd.Parameters["@rc_montant_vente"].Value = dr["jrc_montant_vente"];
                            bd_serveur.Cmd.Parameters["@rc_mode_compl"].Value = dr["jrc_mode_compl"];
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }

                    if (dt_j_compl_billetage.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@cb_mode", DBNull.Value);
                        bd_serveur.AjouterParam("@cb_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@cb_sous_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@cb_montant", DBNull.Value);
                        bd_serveur.AjouterParam("@cb_util", DBNull.Value);
                        // Both compl_billetage triggers are off while the loop runs.
                        bd_serveur.Cmd.CommandText = " disable trigger trig_compl_billetage_updated on compl_billetage";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = " disable trigger trig_compl_billetage_inserted on compl_billetage";
                        bd_serveur.Cmd.ExecuteNonQuery();

                        // Keyed on mode, till and sub-till. An update changes only cb_montant,
                        // while cb_util is written only when the row is inserted.
                        bd_serveur.Cmd.CommandText = "if not exists (select cb_mode from compl_billetage where  " +
                            " cb_mode=@cb_mode and cb_caisse=@cb_caisse and cb_sous_caisse=@cb_sous_caisse ) " +
                            " insert into compl_billetage (cb_mode,cb_caisse,cb_sous_caisse,cb_montant,cb_util) " +
                            " values (@cb_mode,@cb_caisse,@cb_sous_caisse,@cb_montant,@cb_util) " +
                            " else update compl_billetage set cb_montant=@cb_montant " +
                            " where  cb_mode=@cb_mode and cb_caisse=@cb_caisse and cb_sous_caisse=@cb_sous_caisse ";
                        foreach (DataRow dr in dt_j_compl_billetage.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@cb_mode"].Value = dr["jcb_mode"];
                            bd_serveur.Cmd.Parameters["@cb_caisse"].Value = dr["jcb_caisse"];
                            bd_serveur.Cmd.Parameters["@cb_sous_caisse"].Value = dr["jcb_sous_caisse"];
                            bd_serveur.Cmd.Parameters["@cb_montant"].Value = dr["jcb_montant"];
                            bd_serveur.Cmd.Parameters["@cb_util"].Value = dr["jcb_util"];
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }

                        bd_serveur.Cmd.CommandText = " enable trigger trig_compl_billetage_updated on compl_billetage";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = " enable trigger trig_compl_billetage_inserted on compl_billetage";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    if (dt_inventaire.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@inv_id", DBNull.Value);
                        bd_serveur.AjouterParam("@inv_stock", DBNull.Value);
                        bd_serveur.AjouterParam("@inv_date", DBNull.Value);
                        bd_serveur.AjouterParam("@inv_libelle", DBNull.Value);
                        bd_serveur.AjouterParam("@inv_date_traitement", DBNull.Value);
                        bd_serveur.AjouterParam("@inv_util", DBNull.Value);
                        bd_serveur.AjouterParam("@inv_manuel", DBNull.Value);
                        // Only the update trigger of inventaire is switched off here.
                        bd_serveur.Cmd.CommandText = "disable trigger trig_inventaire_updated on inventaire";
                        bd_serveur.Cmd.ExecuteNonQuery();

                        // Inventory header upsert keyed on inv_id; on update all listed columns
                        // take the shop's value.
                        bd_serveur.Cmd.CommandText = " if not exists (select inv_id from inventaire where inv_id=@inv_id ) " +
                          " insert into inventaire " +
                          " (inv_id,inv_stock,inv_date,inv_libelle,inv_util,inv_manuel) " +
                          " values (@inv_id,@inv_stock,@inv_date,@inv_libelle,@inv_util,@inv_manuel) " +
                          " else " +
                          " update inventaire set " +
                          " inv_stock=@inv_stock,inv_date=@inv_date,inv_libelle=@inv_libelle, " +
                          " inv_util=@inv_util,inv_manuel=@inv_manuel " +
                          " where inv_id=@inv_id";

                        foreach (DataRow dr in dt_inventaire.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@inv_id"].Value = dr["inv_id"];
                            bd_serveur.Cmd.Parameters["@inv_stock"].Value = dr["inv_stock"];
                            bd_serveur.Cmd.Parameters["@inv_date"].Value = dr["inv_date"];
                            bd_serveur.Cmd.Parameters["@inv_libelle"].Value = dr["inv_libelle"];
                            bd_serveur.Cmd.Parameters["@inv_util"].Value = dr["inv_util"];
                            bd_serveur.Cmd.Parameters["@inv_manuel"].Value = dr["inv_manuel"];
                            lib_erreur = "inventaire id=" + bd_serveur.Cmd.Parameters["@inv_id"].Value.ToString();
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                        bd_serveur.Cmd.CommandText = "enable trigger trig_inventaire_updated on inventaire";
                        bd_serveur.Cmd.ExecuteNonQuery();

                        // The header trigger is back on before the line rewrite below starts.
                        if (debug)
                        {
                            MessageBox.Show("inventaire ok");
                        }
                        bd_serveur.AjouterParam("@ev_id", DBNull.Value);
                        bd_serveur.AjouterParam("@ev_art", DBNull.Value);
                        bd_serveur.AjouterParam("@ev_ref", DBNull.Value);
                        bd_serveur.AjouterParam("@ev_qte_th", DBNull.Value);
                        bd_serveur.AjouterParam("@ev_qte_re", DBNull.Value);
                        bd_serveur.AjouterParam("@ev_ligne", DBNull.Value);
                        bd_serveur.AjouterParam("@ev_date", DBNull.Value);
                        bd_serveur.AjouterParam("@ev_res", DBNull.Value);

                        // Second pass over the same inventories: each one's server lines are
                        // deleted and reinserted from the current local elem_inventaire. This runs
                        // after the header loop, with the inventaire trigger enabled again.
                        foreach (DataRow dr in dt_inventaire.Rows)
                        {
                            // @inv_id is supplied on the local command through AjouterParam once
                            // per inventory.
                            bd_local.AjouterParam("@inv_id", dr["inv_id"]);
                            bd_local.Cmd.CommandText = "select * from elem_inventaire where ev_id=@inv_id";
                            DataTable dt_elem = new DataTable();
                            bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                            bd_local.DataAdapter.Fill(dt_elem);

                            // The server @inv_id takes the same id so the delete clears only this
                            // inventory's lines.
                            bd_serveur.Cmd.Parameters["@inv_id"].Value = dr["inv_id"];
                            bd_serveur.Cmd.CommandText = "delete from elem_inventaire where ev_id=@inv_id";
                            bd_serveur.Cmd.ExecuteNonQuery();


                            foreach (DataRow dr_elem in dt_elem.Rows)
                            {
                                // ev_id comes from the line itself, which the local query matched
                                // to the inventory id.
                                bd_serveur.Cmd.Parameters["@ev_id"].Value = dr_elem["ev_id"];
                                bd_serveur.Cmd.Parameters["@ev_art"].Value = dr_elem["ev_art"];
                                bd_serveur.Cmd.Parameters["@ev_ref"].Value = dr_elem["ev_ref"];
                                bd_serveur.Cmd.Parameters["@ev_qte_th"].Value = dr_elem["ev_qte_th"];
                                bd_serveur.Cmd.Parameters["@ev_qte_re"].Value = dr_elem["ev_qte_re"];
                                bd_serveur.Cmd.Parameters["@ev_ligne"].Value = dr_elem["ev_ligne"];
                                bd_serveur.Cmd.Parameters["@ev_date"].Value = dr_elem["ev_date"];
                                bd_serveur.Cmd.Parameters["@ev_res"].Value = dr_elem["ev_res"];
                                bd_serveur.Cmd.CommandText = " insert into elem_inventaire (ev_id,ev_art,ev_ref,ev_qte_th,ev_qte_re,ev_ligne,ev_date,ev_res) " +
                                  " values (@ev_id,@ev_art,@ev_ref,@ev_qte_th,@ev_qte_re,@ev_ligne,@ev_date,@ev_res) ";
                                bd_serveur.Cmd.ExecuteNonQuery();
                            }
                        }
                    }

                    // On a first transfer the full person table is sent below with these parameters.
                    if (dt_j_client.Rows.Count > 0 || premiere_transf)
                    {
                        bd_serveur.AjouterParam("@pers_id", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_nom", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_prenom", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_civ", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_tel", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_gsm", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_fax", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_email", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_adr1", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_adr2", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_cpost", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_BDIS", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_pays", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_date_naiss", DBNull.Value);
                        bd_serveur.AjouterParam("@pers_lieu_naiss", DBNull.Value);
                        // Inserts a new pers_id. Otherwise the update runs only when no server row
                        // matches on the id and all eleven compared fields; country, birth data,
                        // pers_effacer and pers_refus are not compared, so a change to only those
                        // is not sent. SQL equality is never true against NULL, so a person with
                        // any compared field NULL fails the match and is rewritten on every pass.
                        bd_serveur.Cmd.CommandText = "if not exists( select pers_id from personne where pers_id=@pers_id ) " +
                            " insert into personne " +
                            " (pers_id,pers_nom,pers_prenom,pers_civ,pers_tel,pers_gsm,pers_fax, " +
                            " pers_email,pers_adr1,pers_adr2,pers_cpost,pers_BDIS,pers_pays, " +
                            " pers_date_naiss,pers_lieu_naiss,pers_effacer,pers_refus) " +
                            " values (@pers_id,@pers_nom,@pers_prenom,@pers_civ,@pers_tel,@pers_gsm,@pers_fax, " +
                            " @pers_email,@pers_adr1,@pers_adr2,@pers_cpost,@pers_BDIS,@pers_pays, " +
                            " @pers_date_naiss,@pers_lieu_naiss,@pers_effacer,@pers_refus) " +
                            " else " +
                            " if not exists (select pers_id from " +
                            " personne " +
                            " where pers_id=@pers_id and " +
                            " pers_nom=@pers_nom and pers_prenom=@pers_prenom and pers_civ=@pers_civ and pers_tel=@pers_tel and pers_gsm=@pers_gsm and pers_fax=@pers_fax and " +
                            "  pers_email=@pers_email and pers_adr1=@pers_adr1 and pers_adr2=@pers_adr2 and pers_cpost=@pers_cpost and pers_BDIS=@pers_BDIS ) " +
                            " update personne set " +
                            " pers_nom=@pers_nom,pers_prenom=@pers_prenom,pers_civ=@pers_civ,pers_tel=@pers_tel,pers_gsm=@pers_gsm,pers_fax=@pers_fax, " +
                            " pers_email=@pers_email,pers_adr1=@pers_adr1,pers_adr2=@pers_adr2,pers_cpost=@pers_cpost,pers_BDIS=@pers_BDIS,pers_pays=@pers_pays, " +
                            " pers_date_naiss=@pers_date_naiss,pers_lieu_naiss=@pers_lieu_naiss " +
                            " ,pers_effacer=@pers_effacer,pers_refus=@pers_refus where pers_id=@pers_id ";
                        foreach (DataRow dr in dt_j_client.Rows)
                        {
                            // Each person row has its own try, so a uniqueness error can be
                            // retried for this row alone without ending the pass.
                            try
                            {
                                bd_serveur.Cmd.Parameters["@pers_id"].Value = dr["jpers_id"];
                                bd_serveur.Cmd.Parameters["@pers_nom"].Value = dr["jpers_nom"];
                                bd_serveur.Cmd.Parameters["@pers_prenom"].Value = dr["jpers_prenom"];
                                bd_serveur.Cmd.Parameters["@pers_civ"].Value = dr["jpers_civ"];
                                bd_serveur.Cmd.Parameters["@pers_tel"].Value = dr["jpers_tel"];
                                bd_serveur.Cmd.Parameters["@pers_gsm"].Value = dr["jpers_gsm"];
                                bd_serveur.Cmd.Parameters["@pers_fax"].Value = dr["jpers_fax"];
                                bd_serveur.Cmd.Parameters["@pers_email"].Value = dr["jpers_email"];
                                bd_serveur.Cmd.Parameters["@pers_adr1"].Value = dr["jpers_adr1"];
                                bd_serveur.Cmd.Parameters["@pers_adr2"].Value = dr["jpers_adr2"];
                                bd_serveur.Cmd.Parameters["@pers_cpost"].Value = dr["jpers_cpost"];
                                bd_serveur.Cmd.Parameters["@pers_BDIS"].Value = dr["jpers_BDIS"];
                                bd_serveur.Cmd.Parameters["@pers_pays"].Value = dr["jpers_pays"];
                                // A blank or null birth date is sent as DBNull.
                                if (dr["jpers_date_naiss"].ToString().Trim() == "")
                                {
                                    bd_serveur.Cmd.Parameters["@pers_date_naiss"].Value = DBNull.Value;
                                }
                                else
                                {
                                    bd_serveur.Cmd.Parameters["@pers_date_naiss"].Value = dr["jpers_date_naiss"];
                                }
                                bd_serveur.Cmd.Parameters["@pers_lieu_naiss"].Value = dr["jpers_lieu_naiss"];
                                // pers_effacer and pers_refus are supplied through AjouterParam on
                                // every row rather than declared with the others above.
                                bd_serveur.AjouterParam("@pers_effacer", dr["jpers_effacer"]);
                                bd_serveur.AjouterParam("@pers_refus", dr["jpers_refus"]);
                                lib_erreur = "persone id=" + bd_serveur.Cmd.Parameters["@pers_id"].Value.ToString();
                                bd_serveur.Cmd.ExecuteNonQuery();
                            }
                            //récupérer si violation de clé primaire
                            catch (Exception ex_j_client)
                            {
                                // Any exception text containing 'UNIQ' leads to one retry with the
                                // first name made distinct by appending the id: first name 'ABC'
                                // for id 42 becomes 'ABC 42'. If this retry fails, its exception
                                // is not caught here and goes to the outer catch blocks.
                                if (ex_j_client.ToString().ToUpper().Contains("UNIQ"))
                                {
                                    //maj valeur
                                    bd_serveur.Cmd.Parameters["@pers_prenom"].Value = (dr["jpers_prenom"].ToString() + " " + dr["jpers_id"].ToString());
                                    bd_serveur.Cmd.ExecuteNonQuery();
                                }
                                else
                                {
                                    // Any other error ends the pass here: timer1 is re-armed, the
                                    // error logged, the server transaction rolled back and the
                                    // message shown. The local transaction has not been started at
                                    // this point, so only the server side has a transaction to
                                    // roll back.
                                    if (timer1.Interval > 1)
                                    {
                                        timer1.Enabled = true;
                                    }
                                    Ecrire_journal(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " : KO" +
                                                   "\n" + lib_erreur + "\n" + ex_j_client.ToString());
                                    if (bd_serveur != null && bd_serveur.Trans != null)
                                    {
                                        bd_serveur.Trans.Rollback();
                                    }



                                    Mess_erreur(ex_j_client.ToString(), "Export");
                                    // Returning from inside the catch still runs both finally
                                    // blocks, which close the connections and re-arm timer1.
                                    return;
                                }

                            }
                        }
                    }

                    if (dt_j_client_credit.Rows.Count > 0)
                    {
                        // @cc_id was already added for card orders above; each row here assigns it
                        // before executing, so no card-order value is used for an account.
                        bd_serveur.AjouterParam("@cc_pers", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_id", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_poste", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_detail", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_douteux", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_caution", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_a_facturer", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_impaye", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_deja_facture", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_carb", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_remarque", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_nb_fac", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_verrou", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_date_verrou", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_suivi_vehic", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_type", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_actif", DBNull.Value);
                        bd_serveur.AjouterParam("@cc_afacturage", DBNull.Value);
                        // Customer-account upsert keyed on cc_id; on update every other column,
                        // including cc_pers, takes the shop's value.
                        bd_serveur.Cmd.CommandText = "if not exists (select cc_id from client_credit where cc_id=@cc_id) " +
                          " insert into client_credit " +
                          " (cc_pers,cc_id,cc_poste,cc_detail,cc_douteux,cc_caution,cc_a_facturer, " +
                          " cc_impaye,cc_deja_facture,cc_carb,cc_remarque,cc_nb_fac,cc_verrou, " +
                          " cc_date_verrou,cc_suivi_vehic,cc_type,cc_actif,cc_afacturage) " +
                          " values (@cc_pers,@cc_id,@cc_poste,@cc_detail,@cc_douteux,@cc_caution,@cc_a_facturer, " +
                          " @cc_impaye,@cc_deja_facture,@cc_carb,@cc_remarque,@cc_nb_fac,@cc_verrou, " +
                          " @cc_date_verrou,@cc_suivi_vehic,@cc_type,@cc_actif,@cc_afacturage) " +
                          " else " +
                          " update client_credit set cc_pers=@cc_pers, " +
                          " cc_poste=@cc_poste,cc_detail=@cc_detail,cc_douteux=@cc_douteux, " +
                          " cc_caution=@cc_caution,cc_a_facturer=@cc_a_facturer, " +
                          " cc_impaye=@cc_impaye,cc_deja_facture=@cc_deja_facture,cc_carb=@cc_carb, " +
                          " cc_remarque=@cc_remarque,cc_nb_fac=@cc_nb_fac,cc_verrou=@cc_verrou, " +
                          " cc_date_verrou=@cc_date_verrou,cc_suivi_vehic=@cc_suivi_vehic,cc_type=@cc_type, cc_actif=@cc_actif," +
                          " cc_afacturage=@cc_afacturage " +
                          " where cc_id=@cc_id";
                        foreach (DataRow dr in dt_j_client_credit.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@cc_pers"].Value = dr["jcc_pers"];
                            bd_serveur.Cmd.Parameters["@cc_id"].Value = dr["jcc_id"];
                            bd_serveur.Cmd.Parameters["@cc_poste"].Value = dr["jcc_poste"];
                            bd_serveur.Cmd.Parameters["@cc_detail"].Value = dr["jcc_detail"];
                            bd_serveur.Cmd.Parameters["@cc_douteux"].Value = dr["jcc_douteux"];
                            bd_serveur.Cmd.Parameters["@cc_caution"].Value = dr["jcc_caution"];
                            bd_serveur.Cmd.Parameters["@cc_a_facturer"].Value = dr["jcc_a_facturer"];
                            bd_serveur.Cmd.Parameters["@cc_impaye"].Value = dr["jcc_impaye"];
                            bd_serveur.Cmd.Parameters["@cc_deja_facture"].Value = dr["jcc_deja_facture"];
                            bd_serveur.Cmd.Parameters["@cc_carb"].Value = dr["jcc_carb"];
                            bd_serveur.Cmd.Parameters["@cc_remarque"].Value = dr["jcc_remarque"];
                            bd_serveur.Cmd.Parameters["@cc_nb_fac"].Value = dr["jcc_nb_fac"];
                            bd_serveur.Cmd.Parameters["@cc_verrou"].Value = dr["jcc_verrou"];
                            bd_serveur.Cmd.Parameters["@cc_date_verrou"].Value = dr["jcc_date_verrou"];
                            bd_serveur.Cmd.Parameters["@cc_suivi_vehic"].Value = dr["jcc_suivi_vehic"];
                            bd_serveur.Cmd.Parameters["@cc_type"].Value = dr["jcc_type"];
                            bd_serveur.Cmd.Parameters["@cc_actif"].Value = dr["jcc_actif"];
                            bd_serveur.Cmd.Parameters["@cc_afacturage"].Value = dr["jcc_afacturage"];
                            // Label names the account id being written.
                            lib_erreur = "client id=" + bd_serveur.Cmd.Parameters["@cc_id"].Value.ToString();

                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }


                    string repl_modif_cf;

                    // Loyalty upsert keyed on cf_pers, shared by the first-transfer copy and the
                    // incremental journal loop below.
                    repl_modif_cf =
                        " if not exists (select cf_pers from client_fidele where cf_pers=@cf_pers) " +
                        " insert into client_fidele" +
                        "(cf_pers,cf_cumul_points,cf_points,cf_code) " +
                        " values (@cf_pers,@cf_cumul_points,@cf_points,@cf_code)" +
                        " else update client_fidele set " +
                        " cf_cumul_points=@cf_cumul_points,cf_points=@cf_points,cf_code=@cf_code " +
                        " where cf_pers=@cf_pers ";

                    // First transfer: the whole local personne, client_fidele and personne_reseau
                    // tables are sent. Otherwise only the loyalty and network journal rows read
                    // earlier are sent.
                    if (premiere_transf)
                    {
                        if (debug)
                        {
                            MessageBox.Show("1er transfert : tous les lcients!");
                        }

                        // dt_j_client is reused: Clear drops its journal rows, already replayed
                        // above, and Fill loads personne with its own column names, which the loop
                        // below reads as pers_id rather than jpers_id.
                        bd_local.Cmd.CommandText = "select * from personne ";

                        bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                        dt_j_client.Clear();
                        bd_local.DataAdapter.Fill(dt_j_client);

                        bd_local.Cmd.CommandText = "select * from client_fidele ";

                        bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                        dt_j_client_fidele.Clear();
                        bd_local.DataAdapter.Fill(dt_j_client_fidele);

                        bd_local.Cmd.CommandText = "select * from personne_reseau ";

                        bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                        dt_j_personne_reseau.Clear();
                        bd_local.DataAdapter.Fill(dt_j_personne_reseau);

                        // Same person statement as the journal loop, set again because CommandText
                        // has changed since that loop.
                        bd_serveur.Cmd.CommandText = "if not exists( select pers_id from personne where pers_id=@pers_id ) " +
                           " insert into personne " +
                           " (pers_id,pers_nom,pers_prenom,pers_civ,pers_tel,pers_gsm,pers_fax, " +
                           " pers_email,pers_adr1,pers_adr2,pers_cpost,pers_BDIS,pers_pays, " +
                           " pers_date_naiss,pers_lieu_naiss,pers_effacer,pers_refus) " +
                           " values (@pers_id,@pers_nom,@pers_prenom,@pers_civ,@pers_tel,@pers_gsm,@pers_fax, " +
                           " @pers_email,@pers_adr1,@pers_adr2,@pers_cpost,@pers_BDIS,@pers_pays, " +
                           " @pers_date_naiss,@pers_lieu_naiss,@pers_effacer,@pers_refus) " +
                           " else " +
                           " if not exists (select pers_id from " +
                           " personne " +
                           " where pers_id=@pers_id and " +
                           " pers_nom=@pers_nom and pers_prenom=@pers_prenom and pers_civ=@pers_civ and pers_tel=@pers_tel and pers_gsm=@pers_gsm and pers_fax=@pers_fax and " +
                           "  pers_email=@pers_email and pers_adr1=@pers_adr1 and pers_adr2=@pers_adr2 and pers_cpost=@pers_cpost and pers_BDIS=@pers_BDIS ) " +
                           " update personne set " +
                           " pers_nom=@pers_nom,pers_prenom=@pers_prenom,pers_civ=@pers_civ,pers_tel=@pers_tel,pers_gsm=@pers_gsm,pers_fax=@pers_fax, " +
                           " pers_email=@pers_email,pers_adr1=@pers_adr1,pers_adr2=@pers_adr2,pers_cpost=@pers_cpost,pers_BDIS=@pers_BDIS,pers_pays=@pers_pays, " +
                           " pers_date_naiss=@pers_date_naiss,pers_lieu_naiss=@pers_lieu_naiss " +
                           " ,pers_effacer=@pers_effacer,pers_refus=@pers_refus  where pers_id=@pers_id ";

                        // This loop has no per-row try, so a uniqueness error during the full copy
                        // is not retried and ends the pass in the outer handlers.
                        foreach (DataRow dr in dt_j_client.Rows)
                        {

                            bd_serveur.Cmd.Parameters["@pers_id"].Value = dr["pers_id"];
                            bd_serveur.Cmd.Parameters["@pers_nom"].Value = dr["pers_nom"];
                            bd_serveur.Cmd.Parameters["@pers_prenom"].Value = dr["pers_prenom"];
                            bd_serveur.Cmd.Parameters["@pers_civ"].Value = dr["pers_civ"];
                            bd_serveur.Cmd.Parameters["@pers_tel"].Value = dr["pers_tel"];
                            bd_serveur.Cmd.Parameters["@pers_gsm"].Value = dr["pers_gsm"];
                            bd_serveur.Cmd.Parameters["@pers_fax"].Value = dr["pers_fax"];
                            bd_serveur.Cmd.Parameters["@pers_email"].Value = dr["pers_email"];
                            bd_serveur.Cmd.Parameters["@pers_adr1"].Value = dr["pers_adr1"];
                            bd_serveur.Cmd.Parameters["@pers_adr2"].Value = dr["pers_adr2"];
                            bd_serveur.Cmd.Parameters["@pers_cpost"].Value = dr["pers_cpost"];
                            bd_serveur.Cmd.Parameters["@pers_BDIS"].Value = dr["pers_BDIS"];
                            bd_serveur.Cmd.Parameters["@pers_pays"].Value = dr["pers_pays"];
                            if (dr["pers_date_naiss"].ToString().Trim() == "")
                            {
                                bd_serveur.Cmd.Parameters["@pers_date_naiss"].Value = DBNull.Value;
                            }
                            else
                            {
                                bd_serveur.Cmd.Parameters["@pers_date_naiss"].Value = dr["pers_date_naiss"];
                            }
                            bd_serveur.Cmd.Parameters["@pers_lieu_naiss"].Value = dr["pers_lieu_naiss"];
                            bd_serveur.AjouterParam("@pers_effacer", dr["pers_effacer"]);
                            bd_serveur.AjouterParam("@pers_refus", dr["pers_refus"]);

                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                        bd_serveur.AjouterParam("@pr_pers", DBNull.Value);
                        bd_serveur.AjouterParam("@pr_twitter", DBNull.Value);
                        bd_serveur.AjouterParam("@pr_facebook", DBNull.Value);


                        // Network rows are inserted only when missing; an existing server row is
                        // not updated.
                        bd_serveur.Cmd.CommandText = " if not exists (select pr_pers from personne_reseau where pr_pers=@pr_pers) " +
                            " insert into personne_reseau(pr_pers,pr_facebook,pr_twitter) " +
                            " values (@pr_pers,@pr_facebook,@pr_twitter) ";
                        foreach (DataRow dr in dt_j_personne_reseau.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@pr_pers"].Value = dr["pr_pers"];
                            bd_serveur.Cmd.Parameters["@pr_facebook"].Value = dr["pr_facebook"];
                            bd_serveur.Cmd.Parameters["@pr_twitter"].Value = dr["pr_twitter"];
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }

                        // The full loyalty table goes with the same upsert as its journal below.
                        bd_serveur.Cmd.CommandText = repl_modif_cf;
                        foreach (DataRow dr in dt_j_client_fidele.Rows)
                        {
                            // The first-transfer loop supplies the loyalty values through
                            // AjouterParam on each row, where the incremental loop below adds them
                            // once and then assigns Value.
                            bd_serveur.AjouterParam("@cf_pers", dr["cf_pers"]);
                            bd_serveur.AjouterParam("@cf_cumul_points", dr["cf_cumul_points"]);
                            bd_serveur.AjouterParam("@cf_points", dr["cf_points"]);
                            bd_serveur.AjouterParam("@cf_code", dr["cf_code"]);
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }
                    else
                    {
                        if (debug)
                        {
                            MessageBox.Show("clients modifiés depuis dernier transfert!");
                        }
                        if (dt_j_client_fidele.Rows.Count > 0)
                        {
                            bd_serveur.AjouterParam("@cf_pers", DBNull.Value);
                            bd_serveur.AjouterParam("@cf_cumul_points", DBNull.Value);
                            bd_serveur.AjouterParam("@cf_points", DBNull.Value);
                            bd_serveur.AjouterParam("@cf_code", DBNull.Value);
                            foreach (DataRow dr in dt_j_client_fidele.Rows)
                            {
                                try
                                {
                                    // Label is set twice per row; the second one, after the
                                    // parameters, is the one present when the statement runs.
                                    lib_erreur = "client fidele local vers serveur : cf pers=" + dr["jcf_pers"].ToString();
                                    bd_serveur.Cmd.Parameters["@cf_pers"].Value = dr["jcf_pers"];
                                    bd_serveur.Cmd.Parameters["@cf_points"].Value = dr["jcf_points"];
                                    bd_serveur.Cmd.Parameters["@cf_cumul_points"].Value = dr["jcf_cumul_points"];
                                    // A blank or null loyalty code is sent as DBNull.
                                    if (dr["jcf_code"].ToString().Trim() == "")
                                    {
                                        bd_serveur.Cmd.Parameters["@cf_code"].Value = DBNull.Value;
                                    }
                                    else
                                    {
                                        bd_serveur.Cmd.Parameters["@cf_code"].Value = dr["jcf_code"];
                                    }
                                    lib_erreur = "client fidel pers=" + bd_serveur.Cmd.Parameters["@cf_pers"].Value.ToString();

                                    // CommandText is set inside the loop because the catch below
                                    // can replace it with the person statement.
                                    bd_serveur.Cmd.CommandText = repl_modif_cf;
                                    bd_serveur.Cmd.ExecuteNonQuery();
                                }
                                catch (Exception ex)
                                {
                                    // On a foreign-key error the person row is rewritten onto
                                    // itself, and the exception is then rethrown in every case, so
                                    // the pass still ends in the outer handlers.
                                    if (ex.ToString().ToUpper().Contains("FOREIGN KEY"))
                                    {
                                        bd_serveur.Cmd.CommandText = "update personne set pers_id=pers_id where pers_id=@cf_pers";
                                        bd_serveur.Cmd.ExecuteNonQuery();
                                    }
                                    throw;
                                }
                            }
                        }

                        if (dt_j_personne_reseau.Rows.Count > 0)
                        {
                            bd_serveur.AjouterParam("@pr_pers", DBNull.Value);
                            bd_serveur.AjouterParam("@pr_twitter", DBNull.Value);
                            bd_serveur.AjouterParam("@pr_facebook", DBNull.Value);
                            // The network trigger is disabled only in this incremental case; the
                            // first-transfer copy above inserts with it active.
                            bd_serveur.Cmd.CommandText = "disable trigger trig_personne_reseau_updated on personne_reseau";
                            bd_serveur.Cmd.ExecuteNonQuery();
                            bd_serveur.Cmd.CommandText = " if not exists (select pr_pers from personne_reseau where pr_pers=@pr_pers) " +
                                " insert into personne_reseau(pr_pers,pr_facebook,pr_twitter) " +
                                " values (@pr_pers,@pr_facebook,@pr_twitter) ";
                            foreach (DataRow dr in dt_j_personne_reseau.Rows)
                            {
                                bd_serveur.Cmd.Parameters["@pr_pers"].Value = dr["jpr_pers"];
                                bd_serveur.Cmd.Parameters["@pr_facebook"].Value = dr["jpr_facebook"];
                                bd_serveur.Cmd.Parameters["@pr_twitter"].Value = dr["jpr_twitter"];
                                bd_serveur.Cmd.ExecuteNonQuery();
                            }

                            bd_serveur.Cmd.CommandText = "enable trigger trig_personne_reseau_updated on personne_reseau";
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }
                    // Server writes driven by the journals are done; the second phase works on
                    // rows flagged as not yet transferred, which needs the local connection in its
                    // own transaction.
                    lib_erreur = "connexion local";

                    // The local transaction begins only now, so every earlier local read ran
                    // outside it. The flag updates below stay uncommitted until bd_local.Trans is
                    // committed at the end.
                    bd_local.Cmd.Connection.Open();

                    // Like the server side, Trans is attached to Cmd so every following local
                    // command and Fill runs in it.
                    bd_local.Trans = bd_local.Cmd.Connection.BeginTransaction();
                    bd_local.Cmd.Transaction = bd_local.Trans;

                    // Called once the local transaction is attached, before any flag is changed.
                    ClassBD.ChargerUtilCour(bd_local, 0);

                    // Each unsent table is read and then flagged with the same WHERE clause.
                    // Sales, payments, till movements and visits go from null or 'N' to 'O';
                    // duplicates, totals, comments and tickets go from null to 1.
                    bd_local.Cmd.CommandText = "select * from vente where v_transf is null or v_transf='N' ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_vente_local = new DataTable();
                    bd_local.DataAdapter.Fill(dt_vente_local);
                    // The update repeats the select's condition, so it flags the rows just read;
                    // the sales themselves go up later by bulk copy.
                    bd_local.Cmd.CommandText = "update vente set v_transf='O'  where v_transf is null or v_transf='N' ";
                    bd_local.Cmd.ExecuteNonQuery();

                    if (debug)
                    {
                        MessageBox.Show("chargement table locale ventes local mag");
                    }
                    // Invoice duplicates pending transfer, flagged right after the read.
                    bd_local.Cmd.CommandText = "select * from duplicata_facture where df_transf is null ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_duplicata_facture = new DataTable();
                    bd_local.DataAdapter.Fill(dt_duplicata_facture);
                    bd_local.Cmd.CommandText = "update duplicata_facture set df_transf=1  where df_transf is null ";
                    bd_local.Cmd.ExecuteNonQuery();

                    bd_local.Cmd.CommandText = "select * from duplicata_bl where db_transf is null ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_duplicata_bl = new DataTable();
                    bd_local.DataAdapter.Fill(dt_duplicata_bl);
                    bd_local.Cmd.CommandText = "update duplicata_bl set db_transf=1  where db_transf is null ";
                    bd_local.Cmd.ExecuteNonQuery();

                    bd_local.Cmd.CommandText = "select * from duplicata_ticket where dt_transf is null ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_dupli_ticket = new DataTable();
                    bd_local.DataAdapter.Fill(dt_dupli_ticket);
                    bd_local.Cmd.CommandText = "update duplicata_ticket set dt_transf=1  where dt_transf is null ";
                    bd_local.Cmd.ExecuteNonQuery();


                    // Ticket total amounts pending transfer, flagged right after the read.
                    bd_local.Cmd.CommandText = "select * from montant_total_encaissement where mte_transf is null ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_mt_tot_enc = new DataTable();
                    bd_local.DataAdapter.Fill(dt_mt_tot_enc);
                    bd_local.Cmd.CommandText = "update montant_total_encaissement set mte_transf=1  where mte_transf is null ";
                    bd_local.Cmd.ExecuteNonQuery();

                    bd_local.Cmd.CommandText = "select * from total_encaissement where te_transf is null ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_tot_enc = new DataTable();
                    bd_local.DataAdapter.Fill(dt_tot_enc);
                    bd_local.Cmd.CommandText = "update total_encaissement set te_transf=1  where te_transf is null ";
                    bd_local.Cmd.ExecuteNonQuery();

                    bd_local.Cmd.CommandText = "select * from commentaire_ticket where ct_transf is null ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_com_tick = new DataTable();
                    bd_local.DataAdapter.Fill(dt_com_tick);
                    bd_local.Cmd.CommandText = "update commentaire_ticket set ct_transf=1  where ct_transf is null ";
                    bd_local.Cmd.ExecuteNonQuery();

                    // Tickets pending transfer; their numbers also give the range recorded at the
                    // end of the pass.
                    bd_local.Cmd.CommandText = "select * from ticket where t_transf is null";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_ticket = new DataTable();
                    bd_local.DataAdapter.Fill(dt_ticket);
                    bd_local.Cmd.CommandText = "update ticket set t_transf=1  where t_transf is null ";
                    bd_local.Cmd.ExecuteNonQuery();

                    // Payments pending transfer; like sales they are sent later by bulk copy.
                    bd_local.Cmd.CommandText = "select * from reglement where regl_transf is null or regl_transf='N' ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_regl_local = new DataTable();
                    bd_local.DataAdapter.Fill(dt_regl_local);
                    bd_local.Cmd.CommandText = "update reglement set regl_transf='O' where regl_transf is null  or regl_transf='N'";
                    bd_local.Cmd.ExecuteNonQuery();
                    if (debug)
                    {
                        MessageBox.Show("chargement table locale reglements local mag");
                    }


                    // Till movements pending transfer, flagged right after the read.
                    bd_local.Cmd.CommandText = "select * from mvt_caisse where mc_transf is null or mc_transf='N'";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_mvt_caisse = new DataTable();
                    bd_local.DataAdapter.Fill(dt_mvt_caisse);
                    bd_local.Cmd.CommandText = "update mvt_caisse set mc_transf='O'  where mc_transf is null or mc_transf='N'";
                    bd_local.Cmd.ExecuteNonQuery();

                    #region compteur seq seq_t
                    // seq_debut and seq_fin hold the lowest and highest ticket number sent in this
                    // pass; both stay 0 when no ticket is pending, and they are recorded in
                    // suivi_remontees_donnees.
                    Int64 seq_debut = 0;
                    Int64 seq_fin = 0;
                    if (dt_ticket.Rows.Count > 0)
                    {
                        // DataTable.Select with an aggregate in the filter: the row whose t_numero
                        // is at most the minimum is the minimum itself. Example: tickets 101, 102
                        // and 105 give seq_debut 101 and seq_fin 105.
                        seq_debut = Convert.ToInt64(dt_ticket.Select("t_numero<=min(t_numero)")[0]["t_numero"]);
                        seq_fin = Convert.ToInt64(dt_ticket.Select("t_numero>=max(t_numero)")[0]["t_numero"]);


                        bd_serveur.AjouterParam("@t_numero", DBNull.Value);
                        bd_serveur.AjouterParam("@t_nb_imp", DBNull.Value);
                        bd_serveur.AjouterParam("@t_code_vendeur", DBNull.Value);
                        bd_serveur.AjouterParam("@t_code_operateur", DBNull.Value);
                        bd_serveur.AjouterParam("@t_code_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@t_agence", DBNull.Value);
                        bd_serveur.AjouterParam("@t_nb_client", DBNull.Value);
                        bd_serveur.AjouterParam("@t_horodatage", DBNull.Value);
                        bd_serveur.AjouterParam("@t_type_operation", DBNull.Value);
                        bd_serveur.AjouterParam("@t_type_doc", DBNull.Value);
                        bd_serveur.AjouterParam("@t_nb_lignes", DBNull.Value);
                        bd_serveur.AjouterParam("@t_signature", DBNull.Value);
                        bd_serveur.AjouterParam("@t_1ere_sign", DBNull.Value);
                        bd_serveur.AjouterParam("@t_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@t_sous_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@t_transf", DBNull.Value);
                        // Plain insert with no existence test: ticket rows are selected by
                        // t_transf being null, not by date.
                        bd_serveur.Cmd.CommandText = " insert into ticket " +
                            " (t_numero,t_nb_imp,t_code_vendeur,t_code_operateur,t_code_caisse,t_agence,t_nb_client,t_horodatage,t_type_operation,t_type_doc,t_nb_lignes,t_signature,t_1ere_sign,t_caisse,t_sous_caisse,t_transf) " +
                            " values " +
                            " (@t_numero,@t_nb_imp,@t_code_vendeur,@t_code_operateur,@t_code_caisse,@t_agence,@t_nb_client,@t_horodatage,@t_type_operation,@t_type_doc,@t_nb_lignes,@t_signature,@t_1ere_sign,@t_caisse,@t_sous_caisse,@t_transf) ";

                        // @t_transf is never assigned in this loop, so every server ticket
                        // receives the DBNull it was added with.
                        foreach (DataRow dr in dt_ticket.Rows)
                        {
                            lib_erreur = "ticket : " + dr["t_numero"].ToString();
                            bd_serveur.Cmd.Parameters["@t_numero"].Value = dr["t_numero"];
                            bd_serveur.Cmd.Parameters["@t_nb_imp"].Value = dr["t_nb_imp"];
                            bd_serveur.Cmd.Parameters["@t_code_vendeur"].Value = dr["t_code_vendeur"];
                            bd_serveur.Cmd.Parameters["@t_code_operateur"].Value = dr["t_code_operateur"];
                            bd_serveur.Cmd.Parameters["@t_code_caisse"].Value = dr["t_code_caisse"];
                            bd_serveur.Cmd.Parameters["@t_agence"].Value = dr["t_agence"];
                            bd_serveur.Cmd.Parameters["@t_nb_client"].Value = dr["t_nb_client"];
                            bd_serveur.Cmd.Parameters["@t_horodatage"].Value = dr["t_horodatage"];
                            bd_serveur.Cmd.Parameters["@t_type_operation"].Value = dr["t_type_operation"];
                            bd_serveur.Cmd.Parameters["@t_type_doc"].Value = dr["t_type_doc"];
                            bd_serveur.Cmd.Parameters["@t_nb_lignes"].Value = dr["t_nb_lignes"];
                            bd_serveur.Cmd.Parameters["@t_signature"].Value = dr["t_signature"];
                            bd_serveur.Cmd.Parameters["@t_1ere_sign"].Value = dr["t_1ere_sign"];
                            bd_serveur.Cmd.Parameters["@t_caisse"].Value = dr["t_caisse"];
                            bd_serveur.Cmd.Parameters["@t_sous_caisse"].Value = dr["t_sous_caisse"];
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }

                    }
                    #endregion
                    // Ticket comments, ticket totals and total amounts are sent as plain inserts;
                    // their loops run without a count check and do nothing on an empty table.
                    bd_serveur.AjouterParam("@ct_numero", DBNull.Value);
                    bd_serveur.AjouterParam("@ct_numero_annul", DBNull.Value);
                    bd_serveur.AjouterParam("@ct_commentaire", DBNull.Value);
                    bd_serveur.Cmd.CommandText = " insert into commentaire_ticket " +
                        " (ct_numero,ct_numero_annul,ct_commentaire )" +
                        "values (@ct_numero,@ct_numero_annul,@ct_commentaire )";

                    foreach (DataRow dr in dt_com_tick.Rows)
                    {
                        bd_serveur.Cmd.Parameters["@ct_numero"].Value = dr["ct_numero"];
                        bd_serveur.Cmd.Parameters["@ct_numero_annul"].Value = dr["ct_numero_annul"];
                        bd_serveur.Cmd.Parameters["@ct_commentaire"].Value = dr["ct_commentaire"];
                        lib_erreur = "commentaire ticket num=" + bd_serveur.Cmd.Parameters["@ct_numero"].Value.ToString();
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    bd_serveur.AjouterParam("@te_numero", DBNull.Value);
                    bd_serveur.AjouterParam("@te_num_ligne", DBNull.Value);
                    bd_serveur.AjouterParam("@te_total_ht", DBNull.Value);
                    bd_serveur.AjouterParam("@te_code_tva", DBNull.Value);
                    bd_serveur.AjouterParam("@te_taux_tva", DBNull.Value);
                    bd_serveur.AjouterParam("@te_montant_tva", DBNull.Value);
                    bd_serveur.AjouterParam("@te_total_ttc", DBNull.Value);
                    // One row per ticket total line; te_numero labels a failure.
                    bd_serveur.Cmd.CommandText = " insert into total_encaissement " +
                        " (te_numero,te_num_ligne,te_total_ht,te_code_tva,te_taux_tva,te_montant_tva,te_total_ttc) " +
                        "  values (@te_numero,@te_num_ligne,@te_total_ht,@te_code_tva,@te_taux_tva,@te_montant_tva,@te_total_ttc) ";

                    foreach (DataRow dr in dt_tot_enc.Rows)
                    {
                        lib_erreur = "total_encaissement : " + dr["te_numero"].ToString();
                        bd_serveur.Cmd.Parameters["@te_numero"].Value = dr["te_numero"];
                        bd_serveur.Cmd.Parameters["@te_num_ligne"].Value = dr["te_num_ligne"];
                        bd_serveur.Cmd.Parameters["@te_total_ht"].Value = dr["te_total_ht"];
                        bd_serveur.Cmd.Parameters["@te_code_tva"].Value = dr["te_code_tva"];
                        bd_serveur.Cmd.Parameters["@te_taux_tva"].Value = dr["te_taux_tva"];
                        bd_serveur.Cmd.Parameters["@te_montant_tva"].Value = dr["te_montant_tva"];
                        bd_serveur.Cmd.Parameters["@te_total_ttc"].Value = dr["te_total_ttc"];
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    // The total amounts supply their three parameters through AjouterParam on each
                    // row instead of declaring them first.
                    bd_serveur.Cmd.CommandText = " insert into montant_total_encaissement " +
                        " (mte_numero,mte_total_ht,mte_total_ttc) " +
                        " values " +
                        " (@mte_numero,@mte_total_ht,@mte_total_ttc)";

                    foreach (DataRow dr in dt_mt_tot_enc.Rows)
                    {
                        lib_erreur = "montant total_encaissement : " + dr["mte_numero"].ToString();
                        bd_serveur.AjouterParam("@mte_numero", dr["mte_numero"]);
                        bd_serveur.AjouterParam("@mte_total_ht", dr["mte_total_ht"]);
                        bd_serveur.AjouterParam("@mte_total_ttc", dr["mte_total_ttc"]);
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }



                    // dt_transf is copied from the row as read, before the local update set it, so
                    // the value sent is null; the delivery-note and invoice duplicates below work
                    // the same way.
                    bd_serveur.Cmd.CommandText = " insert into duplicata_ticket  " +
                        " (dt_date,dt_num_impression,dt_nb_lignes,dt_no_ticket,dt_utilisateur,dt_1ere_sign, " +
                        " dt_signature,dt_num_poste,dt_num_agence,dt_transf) " +
                        " values ( " +
                        "  @dt_date,@dt_num_impression,@dt_nb_lignes,@dt_no_ticket,@dt_utilisateur,@dt_1ere_sign, " +
                        " @dt_signature,@dt_num_poste,@dt_num_agence,@dt_transf )";
                    foreach (DataRow dr in dt_dupli_ticket.Rows)
                    {
                        lib_erreur = "duplicata : " + dr["dt_no_ticket"].ToString() + " " + dr["dt_date"].ToString();
                        bd_serveur.AjouterParam("@dt_date", dr["dt_date"]);
                        bd_serveur.AjouterParam("@dt_num_impression", dr["dt_num_impression"]);
                        bd_serveur.AjouterParam("@dt_nb_lignes", dr["dt_nb_lignes"]);
                        bd_serveur.AjouterParam("@dt_no_ticket", dr["dt_no_ticket"]);
                        bd_serveur.AjouterParam("@dt_utilisateur", dr["dt_utilisateur"]);
                        bd_serveur.AjouterParam("@dt_1ere_sign", dr["dt_1ere_sign"]);
                        bd_serveur.AjouterParam("@dt_signature", dr["dt_signature"]);
                        bd_serveur.AjouterParam("@dt_num_poste", dr["dt_num_poste"]);
                        bd_serveur.AjouterParam("@dt_num_agence", dr["dt_num_agence"]);
                        bd_serveur.AjouterParam("@dt_transf", dr["dt_transf"]);
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    bd_serveur.Cmd.CommandText = " insert into duplicata_bl  " +
                        " (db_date,db_num_impression,db_nb_lignes,db_no_ticket,db_utilisateur,db_1ere_sign, " +
                        " db_signature,db_num_poste,db_num_agence,db_transf) " +
                        " values ( " +
                        "  @db_date,@db_num_impression,@db_nb_lignes,@db_no_ticket,@db_utilisateur,@db_1ere_sign, " +
                        " @db_signature,@db_num_poste,@db_num_agence,@db_transf )";
                    // Delivery-note duplicates, inserted with per-row AjouterParam like the ticket
                    // duplicates.
                    foreach (DataRow dr in dt_duplicata_bl.Rows)
                    {
                        bd_serveur.AjouterParam("@db_date", dr["db_date"]);
                        bd_serveur.AjouterParam("@db_num_impression", dr["db_num_impression"]);
                        bd_serveur.AjouterParam("@db_nb_lignes", dr["db_nb_lignes"]);
                        bd_serveur.AjouterParam("@db_no_ticket", dr["db_no_ticket"]);
                        bd_serveur.AjouterParam("@db_utilisateur", dr["db_utilisateur"]);
                        bd_serveur.AjouterParam("@db_1ere_sign", dr["db_1ere_sign"]);
                        bd_serveur.AjouterParam("@db_signature", dr["db_signature"]);
                        bd_serveur.AjouterParam("@db_num_poste", dr["db_num_poste"]);
                        bd_serveur.AjouterParam("@db_num_agence", dr["db_num_agence"]);
                        bd_serveur.AjouterParam("@db_transf", dr["db_transf"]);
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }


                    bd_serveur.Cmd.CommandText = " insert into duplicata_facture  " +
                        " (df_date,df_num_impression,df_nb_lignes,df_no_ticket,df_utilisateur,df_1ere_sign, " +
                        " df_signature,df_num_poste,df_num_agence,df_transf) " +
                        " values ( " +
                        "  @df_date,@df_num_impression,@df_nb_lignes,@df_no_ticket,@df_utilisateur,@df_1ere_sign, " +
                        " @df_signature,@df_num_poste,@df_num_agence,@df_transf )";
                    // Invoice duplicates, inserted the same way; no lib_erreur label is set for
                    // these two loops.
                    foreach (DataRow dr in dt_duplicata_facture.Rows)
                    {
                        bd_serveur.AjouterParam("@df_date", dr["df_date"]);
                        bd_serveur.AjouterParam("@df_num_impression", dr["df_num_impression"]);
                        bd_serveur.AjouterParam("@df_nb_lignes", dr["df_nb_lignes"]);
                        bd_serveur.AjouterParam("@df_no_ticket", dr["df_no_ticket"]);
                        bd_serveur.AjouterParam("@df_utilisateur", dr["df_utilisateur"]);
                        bd_serveur.AjouterParam("@df_1ere_sign", dr["df_1ere_sign"]);
                        bd_serveur.AjouterParam("@df_signature", dr["df_signature"]);
                        bd_serveur.AjouterParam("@df_num_poste", dr["df_num_poste"]);
                        bd_serveur.AjouterParam("@df_num_agence", dr["df_num_agence"]);
                        bd_serveur.AjouterParam("@df_transf", dr["df_transf"]);
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }


                    // lib_erreur is set before each bulk copy so a failure in it is logged as the
                    // sales or payment step.
                    lib_erreur = "ventes bulkcopy ";
                    // Sales go up in one bulk copy of the DataTable read above, called only when
                    // sales are pending.
                    if (dt_vente_local.Rows.Count > 0)
                    {
                        bd_serveur.BulkCopy(dt_vente_local, "vente", false);
                    }
                    if (debug)
                    {
                        MessageBox.Show("FIN VENTES");
                    }

                    lib_erreur = "reglements bulkcopy ";
                    // Payments are bulk-copied without a row-count check.
                    bd_serveur.BulkCopy(dt_regl_local, "reglement", false);
                    if (debug)
                    {
                        MessageBox.Show("fin insere reglement");
                    }

                    // Read inside the local transaction and flagged only when something is
                    // pending; the server rows get pc_transf 'O' written as a literal in the
                    // insert.
                    bd_local.Cmd.CommandText = "select * from passage_client where pc_transf is null or pc_transf='N'";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_passage_client = new DataTable();
                    bd_local.DataAdapter.Fill(dt_passage_client);
                    if (dt_passage_client.Rows.Count > 0)
                    {
                        bd_local.Cmd.CommandText = "update passage_client set pc_transf='O'  where pc_transf is null or pc_transf='N'";
                        bd_local.Cmd.ExecuteNonQuery();

                        bd_serveur.AjouterParam("@pc_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@pc_sous_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@pc_date", DBNull.Value);
                        bd_serveur.AjouterParam("@pc_clifid", DBNull.Value);
                        bd_serveur.Cmd.CommandText = " insert into passage_client (pc_caisse,pc_sous_caisse, pc_date,pc_clifid,pc_transf) values (@pc_caisse,@pc_sous_caisse, @pc_date,@pc_clifid,'O') ";
                        foreach (DataRow dr in dt_passage_client.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@pc_caisse"].Value = dr["pc_caisse"];
                            bd_serveur.Cmd.Parameters["@pc_sous_caisse"].Value = dr["pc_sous_caisse"];
                            bd_serveur.Cmd.Parameters["@pc_date"].Value = dr["pc_date"];
                            bd_serveur.Cmd.Parameters["@pc_clifid"].Value = dr["pc_clifid"];
                            lib_erreur = "passage client caisse=" +
                                bd_serveur.Cmd.Parameters["@pc_caisse"].Value.ToString() +
                                " sous caisse=" +
                                bd_serveur.Cmd.Parameters["@pc_sous_caisse"].Value.ToString() +
                                " clifid=" +
                                bd_serveur.Cmd.Parameters["@pc_clifid"].Value.ToString();
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }

                    }


                    if (dt_mvt_caisse.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@mc_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_sous_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_date_mvt", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_util", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_libelle", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_client", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_montant", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_mode_p", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_ref", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_code", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_imput_cpt", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_transf", DBNull.Value);
                        bd_serveur.AjouterParam("@mc_poste", DBNull.Value);

                        // Plain insert of each till movement; the statement is set once before the
                        // loop.
                        bd_serveur.Cmd.CommandText = " insert into mvt_caisse " +
                            " (mc_caisse,mc_sous_caisse,mc_date_mvt,mc_util,mc_libelle,mc_client, " +
                            " mc_montant,mc_mode_p,mc_ref,mc_code,mc_imput_cpt,mc_transf,mc_poste) " +
                            " values " +
                            " (@mc_caisse,@mc_sous_caisse,@mc_date_mvt,@mc_util,@mc_libelle,@mc_client, " +
                            " @mc_montant,@mc_mode_p,@mc_ref,@mc_code,@mc_imput_cpt,@mc_transf,@mc_poste) ";
                        if (debug)
                        {
                            MessageBox.Show("debut mvt caisse loc : " + dt_mvt_caisse.Rows.Count);
                        }
                        foreach (DataRow dr in dt_mvt_caisse.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@mc_caisse"].Value = dr["mc_caisse"];
                            bd_serveur.Cmd.Parameters["@mc_sous_caisse"].Value = dr["mc_sous_caisse"];
                            bd_serveur.Cmd.Parameters["@mc_date_mvt"].Value = dr["mc_date_mvt"];
                            bd_serveur.Cmd.Parameters["@mc_util"].Value = dr["mc_util"];
                            bd_serveur.Cmd.Parameters["@mc_libelle"].Value = dr["mc_libelle"];
                            bd_serveur.Cmd.Parameters["@mc_client"].Value = dr["mc_client"];
                            bd_serveur.Cmd.Parameters["@mc_montant"].Value = dr["mc_montant"];
                            bd_serveur.Cmd.Parameters["@mc_mode_p"].Value = dr["mc_mode_p"];
                            bd_serveur.Cmd.Parameters["@mc_ref"].Value = dr["mc_ref"];
                            bd_serveur.Cmd.Parameters["@mc_code"].Value = dr["mc_code"];
                            bd_serveur.Cmd.Parameters["@mc_imput_cpt"].Value = dr["mc_imput_cpt"];
                            // mc_transf is sent as DBNull whatever the local value.
                            bd_serveur.Cmd.Parameters["@mc_transf"].Value = DBNull.Value;
                            bd_serveur.Cmd.Parameters["@mc_poste"].Value = dr["mc_poste"];
                            // @mc_agence, @mc_id_seq and @mc_signature are supplied through
                            // AjouterParam on each row; @mc_id_seq also labels the step in
                            // lib_erreur.
                            bd_serveur.AjouterParam("@mc_agence", dr["mc_agence"]);
                            bd_serveur.AjouterParam("@mc_id_seq", dr["mc_id_seq"]);
                            bd_serveur.AjouterParam("@mc_signature", dr["mc_signature"]);
                            lib_erreur = "mvt caisse " + bd_serveur.Cmd.Parameters["@mc_libelle"].Value.ToString() +
                                " id seq=" + bd_serveur.Cmd.Parameters["@mc_id_seq"].Value.ToString();

                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                        if (debug)
                        {
                            MessageBox.Show("fin insere mvt caisse ");
                        }
                    }

                    // Every counter row is sent on every pass, not only changed ones; the
                    // statements below keep server counters from moving backwards.
                    bd_local.Cmd.CommandText = " select * from compteur ";
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    DataTable dt_compteur = new DataTable();
                    bd_local.DataAdapter.Fill(dt_compteur);

                    foreach (DataRow dr in dt_compteur.Rows)
                    {
                        lib_erreur = "compteur agence=" + dr["c_agence"].ToString() + " poste=" + dr["c_poste"].ToString();
                        bd_serveur.AjouterParam("@c_agence", dr["c_agence"]);
                        bd_serveur.AjouterParam("@c_poste", dr["c_poste"]);
                        bd_serveur.AjouterParam("@c_licence", dr["c_licence"]);
                        bd_serveur.AjouterParam("@c_num_ticket", dr["c_num_ticket"]);
                        bd_serveur.AjouterParam("@c_signature_ticket", dr["c_signature_ticket"]);
                        bd_serveur.AjouterParam("@c_num_vente", dr["c_num_vente"]);
                        bd_serveur.AjouterParam("@c_signature_vente", dr["c_signature_vente"]);
                        bd_serveur.AjouterParam("@c_num_reglement", dr["c_num_reglement"]);
                        bd_serveur.AjouterParam("@c_signature_reglement", dr["c_signature_reglement"]);
                        bd_serveur.AjouterParam("@c_num_encaissement", dr["c_num_encaissement"]);
                        bd_serveur.AjouterParam("@c_signature_encaissement", dr["c_signature_encaissement"]);
                        bd_serveur.AjouterParam("@c_description", dr["c_description"]);
                        // Creates the counter row for a new poste, or refreshes only licence,
                        // agency and description for an existing one; the numbered counters are
                        // left to the four conditional updates after it.
                        bd_serveur.Cmd.CommandText = " if not exists (select c_poste from compteur where c_poste=@c_poste) " +
                            " insert into compteur " +
                            " ( c_agence,c_poste,c_licence,c_num_ticket,c_signature_ticket,c_num_vente,c_signature_vente, " +
                            " c_num_reglement,c_signature_reglement,c_num_encaissement,c_signature_encaissement,c_description) " +
                            " values " +
                            " ( @c_agence,@c_poste,@c_licence,@c_num_ticket,@c_signature_ticket,@c_num_vente,@c_signature_vente, " +
                            " @c_num_reglement,@c_signature_reglement,@c_num_encaissement,@c_signature_encaissement,@c_description) " +
                            " else update compteur set c_licence=@c_licence,c_agence=@c_agence,c_description=@c_description " +
                            " where c_poste=@c_poste ";
                        bd_serveur.Cmd.ExecuteNonQuery();

                        // Each counter and its signature move together, and only forward: the
                        // WHERE clause skips the update when the server is already at or past the
                        // shop. Example: server at 500, shop at 480 leaves 500; shop at 520 sets
                        // 520 with the shop's signature. Right after an insert the values are
                        // equal and nothing changes.
                        bd_serveur.Cmd.CommandText = " if  exists (select c_poste from compteur where c_poste=@c_poste) " +
                             " update compteur set c_num_ticket=@c_num_ticket,c_signature_ticket=@c_signature_ticket " +
                             " where c_poste=@c_poste and c_num_ticket<@c_num_ticket ";
                        bd_serveur.Cmd.ExecuteNonQuery();

                        // Same forward-only rule for the sales counter and its signature.
                        bd_serveur.Cmd.CommandText = " if  exists (select c_poste from compteur where c_poste=@c_poste) " +
                            " update compteur set c_num_vente=@c_num_vente,c_signature_vente=@c_signature_vente " +
                            " where c_poste=@c_poste and c_num_vente<@c_num_vente ";
                        bd_serveur.Cmd.ExecuteNonQuery();

                        // Same forward-only rule for the payment counter and its signature.
                        bd_serveur.Cmd.CommandText = " if  exists (select c_poste from compteur where c_poste=@c_poste) " +
                            " update compteur set c_num_reglement=@c_num_reglement,c_signature_reglement=@c_signature_reglement " +
                            " where c_poste=@c_poste and c_num_reglement<@c_num_reglement ";
                        bd_serveur.Cmd.ExecuteNonQuery();

                        // Same forward-only rule for the collection counter and its signature.
                        bd_serveur.Cmd.CommandText = " if  exists (select c_poste from compteur where c_poste=@c_poste) " +
                             " update compteur set c_num_encaissement=@c_num_encaissement,c_signature_encaissement=@c_signature_encaissement " +
                             " where c_poste=@c_poste and c_num_encaissement<@c_num_encaissement ";
                        bd_serveur.Cmd.ExecuteNonQuery();


                    }

                    if (dt_cheque_encaiss.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@ch_date", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_montant", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_date_echeance", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_client", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_nom", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_banque", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_num_cheq", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_transf", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_encaiss", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_sous_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_facture", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_ordre", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_caisse_sortie", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_date_sortie", DBNull.Value);
                        bd_serveur.AjouterParam("@ch_agent_sortie", DBNull.Value);
                        // All three cheque triggers are switched off, since this loop can insert,
                        // update and delete.
                        bd_serveur.Cmd.CommandText = "disable trigger trig_cheque_encaiss_inserted on cheque_encaiss";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = "disable trigger trig_cheque_encaiss_updated on cheque_encaiss";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = "disable trigger trig_cheque_encaiss_deleted on cheque_encaiss";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        foreach (DataRow dr in dt_cheque_encaiss.Rows)
                        {
                            lib_erreur = "cheque encaiss : id " + dr["jch_id"].ToString() + " nom " +
                                dr["jch_nom"].ToString() + " dat ech " + dr["jch_date_echeance"].ToString();
                            // @ch_id is supplied through AjouterParam on each row; the other
                            // cheque parameters were added above and only have their Value
                            // assigned.
                            bd_serveur.AjouterParam("@ch_id", dr["jch_id"]);
                            bd_serveur.Cmd.Parameters["@ch_date"].Value = dr["jch_date"];
                            bd_serveur.Cmd.Parameters["@ch_montant"].Value = dr["jch_montant"];
                            bd_serveur.Cmd.Parameters["@ch_date_echeance"].Value = dr["jch_date_echeance"];
                            bd_serveur.Cmd.Parameters["@ch_client"].Value = dr["jch_client"];
                            bd_serveur.Cmd.Parameters["@ch_nom"].Value = dr["jch_nom"];
                            bd_serveur.Cmd.Parameters["@ch_banque"].Value = dr["jch_banque"];
                            bd_serveur.Cmd.Parameters["@ch_num_cheq"].Value = dr["jch_num_cheq"];
                            bd_serveur.Cmd.Parameters["@ch_transf"].Value = dr["jch_transf"];
                            bd_serveur.Cmd.Parameters["@ch_encaiss"].Value = dr["jch_encaiss"];
                            bd_serveur.Cmd.Parameters["@ch_caisse"].Value = dr["jch_caisse"];
                            bd_serveur.Cmd.Parameters["@ch_sous_caisse"].Value = dr["jch_sous_caisse"];
                            bd_serveur.Cmd.Parameters["@ch_facture"].Value = dr["jch_facture"];
                            bd_serveur.Cmd.Parameters["@ch_ordre"].Value = dr["jch_ordre"];
                            bd_serveur.Cmd.Parameters["@ch_caisse_sortie"].Value = dr["jch_caisse_sortie"];
                            bd_serveur.Cmd.Parameters["@ch_date_sortie"].Value = dr["jch_date_sortie"];
                            bd_serveur.Cmd.Parameters["@ch_agent_sortie"].Value = dr["jch_agent_sortie"];
                            // A 'D' journal row becomes a delete by ch_id; any other type runs the
                            // upsert.
                            if (dr["j_type"].ToString().ToUpper() == "D")
                            {
                                bd_serveur.Cmd.CommandText = " delete from cheque_encaiss where ch_id=@ch_id";
                            }
                            else
                            {
                                // On update only collection state, due date, till, sub-till,
                                // invoice, order and exit fields change; date, amount, client,
                                // name, bank, cheque number and ch_transf are set only when the
                                // cheque is inserted.
                                bd_serveur.Cmd.CommandText = " if not exists (select ch_date from cheque_encaiss " +
                                    " where ch_id=@ch_id) insert into cheque_encaiss " +
                                    " (ch_id,ch_date,ch_montant,ch_date_echeance,ch_client,ch_nom,ch_banque, " +
                                    " ch_num_cheq,ch_transf,ch_encaiss,ch_caisse,ch_sous_caisse,ch_facture,ch_ordre " +
                                    " ,ch_caisse_sortie,ch_date_sortie,ch_agent_sortie " +
                                    " ) " +
                                    " values (@ch_id,@ch_date,@ch_montant,@ch_date_echeance,@ch_client,@ch_nom,@ch_banque, " +
                                    " @ch_num_cheq,@ch_transf,@ch_encaiss,@ch_caisse,@ch_sous_caisse,@ch_facture,@ch_ordre " +
                                    " ,@ch_caisse_sortie,@ch_date_sortie,@ch_agent_sortie " +
                                    " ) " +
                                    " else update cheque_encaiss set " +
                                    " ch_encaiss=@ch_encaiss,ch_date_echeance=@ch_date_echeance " +
                                    " ,ch_caisse=@ch_caisse,ch_sous_caisse=@ch_sous_caisse " +
                                    " ,ch_facture=@ch_facture,ch_ordre=@ch_ordre " +
                                    " ,ch_caisse_sortie=@ch_caisse_sortie,ch_date_sortie=@ch_date_sortie,ch_agent_sortie=@ch_agent_sortie " +
                                    " where ch_id=@ch_id ";
                            }

                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                        // The three triggers come back on only after every cheque row succeeded.
                        bd_serveur.Cmd.CommandText = "enable trigger trig_cheque_encaiss_updated on cheque_encaiss";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = "enable trigger trig_cheque_encaiss_inserted on cheque_encaiss";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = "enable trigger trig_cheque_encaiss_deleted on cheque_encaiss";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    if (dt_cheque_cadeau.Rows.Count > 0)
                    {
                        bd_serveur.AjouterParam("@kdo_id", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_soc", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_util", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_personne", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_date_emission", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_caisse_emission", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_sous_caisse_emission", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_montant", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_num_libre", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_mode_reglement", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_caisse_retour", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_sous_caisse_retour", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_soc_retour", DBNull.Value);
                        bd_serveur.AjouterParam("@kdo_validite", DBNull.Value);
                        // Update applies only while the server voucher has no kdo_caisse_retour,
                        // so once the server records a return till the shop's values no longer
                        // overwrite it; for such a voucher the statement does nothing.
                        bd_serveur.Cmd.CommandText = " if not exists ( select kdo_id from cheque_cadeau where kdo_id=@kdo_id ) " +
                            " insert into cheque_cadeau " +
                            " (kdo_id,kdo_soc,kdo_util,kdo_personne,kdo_date_emission,kdo_caisse_emission, " +
                            " kdo_sous_caisse_emission,kdo_montant,kdo_num_libre,kdo_mode_reglement,kdo_caisse_retour,kdo_sous_caisse_retour,kdo_soc_retour,kdo_validite) " +
                            " values (@kdo_id,@kdo_soc,@kdo_util,@kdo_personne,@kdo_date_emission,@kdo_caisse_emission, " +
                            " @kdo_sous_caisse_emission,@kdo_montant,@kdo_num_libre,@kdo_mode_reglement,@kdo_caisse_retour,@kdo_sous_caisse_retour,@kdo_soc_retour,@kdo_validite) " +
                            " else update cheque_cadeau set " +
                            " kdo_soc=@kdo_soc,kdo_util=@kdo_util,kdo_personne=@kdo_personne,kdo_date_emission=@kdo_date_emission, " +
                            " kdo_caisse_emission=@kdo_caisse_emission, " +
                            " kdo_sous_caisse_emission=@kdo_sous_caisse_emission,kdo_montant=@kdo_montant,kdo_num_libre=@kdo_num_libre, " +
                            " kdo_mode_reglement=@kdo_mode_reglement,kdo_caisse_retour=@kdo_caisse_retour,kdo_sous_caisse_retour=@kdo_sous_caisse_retour, " +
                            " kdo_soc_retour=@kdo_soc_retour,kdo_validite=@kdo_validite " +
                            " where kdo_id=@kdo_id " +
                            " and kdo_caisse_retour is null ";
                        foreach (DataRow dr in dt_cheque_cadeau.Rows)
                        {
                            // The id comes from the journal column jkdo_id, the other fields from
                            // the joined voucher row.
                            bd_serveur.Cmd.Parameters["@kdo_id"].Value = dr["jkdo_id"];
                            bd_serveur.Cmd.Parameters["@kdo_soc"].Value = dr["kdo_soc"];
                            bd_serveur.Cmd.Parameters["@kdo_util"].Value = dr["kdo_util"];
                            bd_serveur.Cmd.Parameters["@kdo_personne"].Value = dr["kdo_personne"];
                            bd_serveur.Cmd.Parameters["@kdo_date_emission"].Value = dr["kdo_date_emission"];
                            bd_serveur.Cmd.Parameters["@kdo_caisse_emission"].Value = dr["kdo_caisse_emission"];
                            bd_serveur.Cmd.Parameters["@kdo_sous_caisse_emission"].Value = dr["kdo_sous_caisse_emission"];
                            bd_serveur.Cmd.Parameters["@kdo_montant"].Value = dr["kdo_montant"];
                            bd_serveur.Cmd.Parameters["@kdo_num_libre"].Value = dr["kdo_num_libre"];
                            bd_serveur.Cmd.Parameters["@kdo_mode_reglement"].Value = dr["kdo_mode_reglement"];
                            bd_serveur.Cmd.Parameters["@kdo_caisse_retour"].Value = dr["kdo_caisse_retour"];
                            bd_serveur.Cmd.Parameters["@kdo_sous_caisse_retour"].Value = dr["kdo_sous_caisse_retour"];
                            bd_serveur.Cmd.Parameters["@kdo_soc_retour"].Value = dr["kdo_soc_retour"];
                            bd_serveur.Cmd.Parameters["@kdo_validite"].Value = dr["kdo_validite"];
                            lib_erreur = "cheque cadeau id=" + bd_serveur.Cmd.Parameters["@kdo_id"].Value.ToString();
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }

                    // Sales-per-seller rows pending transfer, read inside the local transaction.
                    bd_local.Cmd.CommandText = "select * from vente_vendeur where vv_transf is null";
                    DataTable dt_vente_vendeur = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_vente_vendeur);
                    if (dt_vente_vendeur.Rows.Count > 0)
                    {
                        // Flagged 'O' right after the read; the DataTable still holds vv_transf as
                        // read, null, and that is the value the server insert receives.
                        bd_local.Cmd.CommandText = "update vente_vendeur set vv_transf='O' where vv_transf is null";
                        bd_local.Cmd.ExecuteNonQuery();

                        bd_serveur.Cmd.CommandText = " insert into vente_vendeur (vv_art,vv_vendeur,vv_date,vv_transf,vv_qte,vv_caisse) " +
                            " values " +
                            " (@vv_art,@vv_vendeur,@vv_date,@vv_transf,@vv_qte,@vv_caisse) ";
                        bd_serveur.AjouterParam("@vv_art", DBNull.Value);
                        bd_serveur.AjouterParam("@vv_vendeur", DBNull.Value);
                        bd_serveur.AjouterParam("@vv_date", DBNull.Value);
                        bd_serveur.AjouterParam("@vv_transf", DBNull.Value);
                        bd_serveur.AjouterParam("@vv_qte", DBNull.Value);
                        bd_serveur.AjouterParam("@vv_caisse", DBNull.Value);
                        foreach (DataRow dr in dt_vente_vendeur.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@vv_art"].Value = dr["vv_art"];
                            bd_serveur.Cmd.Parameters["@vv_vendeur"].Value = dr["vv_vendeur"];
                            bd_serveur.Cmd.Parameters["@vv_date"].Value = dr["vv_date"];
                            bd_serveur.Cmd.Parameters["@vv_transf"].Value = dr["vv_transf"];
                            bd_serveur.Cmd.Parameters["@vv_qte"].Value = dr["vv_qte"];
                            bd_serveur.Cmd.Parameters["@vv_caisse"].Value = dr["vv_caisse"];
                            lib_erreur = " vente vendeur art=" + bd_serveur.Cmd.Parameters["@vv_art"].Value.ToString() +
                                " vendeur=" + bd_serveur.Cmd.Parameters["@vv_vendeur"].Value.ToString() +
                                " date=" + bd_serveur.Cmd.Parameters["@vv_date"].Value.ToString();
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }
                    // Visitor counts come from their journal over the same @date_transf window,
                    // skipping 'D' rows; this read runs inside the local transaction because the
                    // local connection is now open.
                    bd_local.Cmd.CommandText = "select * from j_nb_visiteurs where j_date>=@date_transf  and j_type<>'D' order by j_date asc ";
                    DataTable dt_nb_visiteur = new DataTable();
                    bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                    bd_local.DataAdapter.Fill(dt_nb_visiteur);
                    if (dt_nb_visiteur.Rows.Count > 0)
                    {
                        bd_serveur.Cmd.CommandText = "disable trigger trig_nb_visiteurs_updated on nb_visiteurs";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = "disable trigger trig_nb_visiteurs_inserted on nb_visiteurs";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        // Upsert keyed on till and sub-till; an update replaces only the visitor
                        // count.
                        bd_serveur.Cmd.CommandText = " if not exists (select nv_caisse from nb_visiteurs where nv_caisse=@nv_caisse and nv_sous_caisse=@nv_sous_caisse ) " +
                                                     " insert into nb_visiteurs (nv_caisse,nv_sous_caisse,nv_nombre) " +
                                                     " values (@nv_caisse,@nv_sous_caisse,@nv_nombre) " +
                                                     " else update nb_visiteurs set " +
                                                    " nv_nombre=@nv_nombre where nv_caisse=@nv_caisse and nv_sous_caisse=@nv_sous_caisse";
                        bd_serveur.AjouterParam("@nv_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@nv_sous_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@nv_nombre", DBNull.Value);
                        foreach (DataRow dr in dt_nb_visiteur.Rows)
                        {
                            lib_erreur = " nb visiteur caisse=" + dr["jnv_caisse"].ToString();
                            bd_serveur.Cmd.Parameters["@nv_caisse"].Value = dr["jnv_caisse"];
                            bd_serveur.Cmd.Parameters["@nv_sous_caisse"].Value = dr["jnv_sous_caisse"];
                            bd_serveur.Cmd.Parameters["@nv_nombre"].Value = dr["jnv_nombre"];
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                        bd_serveur.Cmd.CommandText = "enable trigger trig_nb_visiteurs_updated on nb_visiteurs";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = "enable trigger trig_nb_visiteurs_inserted on nb_visiteurs";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }


                    if (dt_j_points_fidelite.Rows.Count > 0)
                    {
                        // A points row is inserted only when none has the same client, date and
                        // points; an entry identical in those three fields is dropped. Example:
                        // two +10 entries for client 7 stamped at the same instant leave one
                        // server row.
                        bd_serveur.Cmd.CommandText = " if not exists (select pf_client from points_fidelite where " +
                            " pf_client=@pf_client and pf_date=@pf_date and pf_points=@pf_points) " +
                            " insert into points_fidelite (pf_client,pf_date,pf_points,pf_agent,pf_caisse,pf_sous_caisse,pf_raison) " +
                                 " values (@pf_client,@pf_date,@pf_points,@pf_agent,@pf_caisse,@pf_sous_caisse,@pf_raison) ";
                        bd_serveur.AjouterParam("@pf_client", DBNull.Value);
                        bd_serveur.AjouterParam("@pf_date", DBNull.Value);
                        bd_serveur.AjouterParam("@pf_points", DBNull.Value);
                        bd_serveur.AjouterParam("@pf_agent", DBNull.Value);
                        bd_serveur.AjouterParam("@pf_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@pf_sous_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@pf_raison", DBNull.Value);
                        foreach (DataRow dr in dt_j_points_fidelite.Rows)
                        {
                            lib_erreur = " point fidelites vers serveur pers :" + dr["jpf_client"].ToString();
                            bd_serveur.Cmd.Parameters["@pf_client"].Value = dr["jpf_client"];
                            bd_serveur.Cmd.Parameters["@pf_date"].Value = dr["jpf_date"];
                            bd_serveur.Cmd.Parameters["@pf_points"].Value = dr["jpf_points"];
                            bd_serveur.Cmd.Parameters["@pf_agent"].Value = dr["jpf_agent"];
                            bd_serveur.Cmd.Parameters["@pf_caisse"].Value = dr["jpf_caisse"];
                            bd_serveur.Cmd.Parameters["@pf_sous_caisse"].Value = dr["jpf_sous_caisse"];
                            bd_serveur.Cmd.Parameters["@pf_raison"].Value = dr["jpf_raison"];
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }


                    if (debug)
                    {
                        MessageBox.Show("debut remarque vente serveur");
                    }
                    if (dt_j_remarque_vente.Rows.Count > 0)
                    {
                        // Only the insert trigger on remarque_vente is switched off; this section
                        // never updates.
                        bd_serveur.Cmd.CommandText = " disable trigger trig_remarque_vente_inserted on remarque_vente ";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        // Remarks are plain inserts with no existence test.
                        bd_serveur.Cmd.CommandText = "insert into remarque_vente (rv_date,rv_remarque,rv_caisse,rv_sous_caisse) " +
                            " values (@rv_date,@rv_remarque,@rv_caisse,@rv_sous_caisse)";
                        bd_serveur.AjouterParam("@rv_date", DBNull.Value);
                        bd_serveur.AjouterParam("@rv_remarque", DBNull.Value);
                        bd_serveur.AjouterParam("@rv_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@rv_sous_caisse", DBNull.Value);
                        foreach (DataRow dr in dt_j_remarque_vente.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@rv_date"].Value = dr["jrv_date"];
                            bd_serveur.Cmd.Parameters["@rv_remarque"].Value = dr["jrv_remarque"];
                            bd_serveur.Cmd.Parameters["@rv_caisse"].Value = dr["jrv_caisse"];
                            bd_serveur.Cmd.Parameters["@rv_sous_caisse"].Value = dr["jrv_sous_caisse"];
                            lib_erreur = "remarque vente date=" + bd_serveur.Cmd.Parameters["@rv_date"].Value.ToString();
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                        bd_serveur.Cmd.CommandText = " enable trigger trig_remarque_vente_inserted on remarque_vente ";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }
                    if (debug)
                    {
                        MessageBox.Show("debut transferts interagence");
                    }
                    if (dt_j_transfert_inter_agence.Rows.Count > 0)
                    {
                        // Both inter-agency triggers are off for the whole section, including the
                        // stock and delivery-note writes.
                        bd_serveur.Cmd.CommandText = " disable trigger trig_transfert_inter_agence_updated on transfert_inter_agence";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = " disable trigger trig_transfert_inter_agence_inserted on transfert_inter_agence";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        // Contains avoids adding @tia_id a second time on the server command.
                        if (!bd_serveur.Cmd.Parameters.Contains("@tia_id"))
                        {
                            bd_serveur.AjouterParam("@tia_id", DBNull.Value);
                        }
                        bd_serveur.AjouterParam("@tia_date", DBNull.Value);
                        bd_serveur.AjouterParam("@tia_stock_origine", DBNull.Value);
                        bd_serveur.AjouterParam("@tia_stock_dest", DBNull.Value);
                        bd_serveur.AjouterParam("@tia_agence_origine", DBNull.Value);
                        bd_serveur.AjouterParam("@tia_agence_dest", DBNull.Value);
                        bd_serveur.AjouterParam("@tia_caisse", DBNull.Value);
                        bd_serveur.AjouterParam("@etia_art", DBNull.Value);
                        bd_serveur.AjouterParam("@etia_ref", DBNull.Value);
                        bd_serveur.AjouterParam("@etia_qte", DBNull.Value);
                        bd_serveur.AjouterParam("@ta_art", DBNull.Value);
                        bd_serveur.AjouterParam("@ta_ref", DBNull.Value);
                        bd_serveur.AjouterParam("@ta_origine", DBNull.Value);
                        bd_serveur.AjouterParam("@ta_destination", DBNull.Value);
                        bd_serveur.AjouterParam("@ta_qte", DBNull.Value);
                        bd_serveur.AjouterParam("@ta_date_appli", DBNull.Value);
                        bd_serveur.AjouterParam("@ta_date_modif", DBNull.Value);
                        bd_serveur.AjouterParam("@ta_util", DBNull.Value);
                        // @ta_valid is fixed at 'O' for every transfert_article row written below.
                        bd_serveur.AjouterParam("@ta_valid", "O");

                        bd_serveur.AjouterParam("@bl_id", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_fournisseur", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_date_bon", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_date_saisie", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_total_ht", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_total_tva", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_util", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_ref_bon", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_fac", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_saisi", DBNull.Value);
                        bd_serveur.AjouterParam("@bl_stock", DBNull.Value);

                        bd_serveur.AjouterParam("@eb_qte", DBNull.Value);
                        bd_serveur.AjouterParam("@eb_ht", DBNull.Value);
                        bd_serveur.AjouterParam("@eb_tva", DBNull.Value);
                        bd_serveur.AjouterParam("@eb_art", DBNull.Value);
                        bd_serveur.AjouterParam("@eb_ref", DBNull.Value);
                        bd_serveur.AjouterParam("@eb_ligne", DBNull.Value);
                        bd_serveur.AjouterParam("@eb_ecotaxe", DBNull.Value);
                        bd_serveur.AjouterParam("@eb_colis", DBNull.Value);

                        // Same guard for @tia_id on the local command.
                        if (!bd_local.Cmd.Parameters.Contains("@tia_id"))
                        {
                            bd_local.AjouterParam("@tia_id", DBNull.Value);
                        }
                        foreach (DataRow dr in dt_j_transfert_inter_agence.Rows)
                        {
                            bd_serveur.Cmd.Parameters["@tia_id"].Value = dr["jtia_id"];
                            bd_serveur.Cmd.Parameters["@tia_date"].Value = dr["jtia_date"];
                            bd_serveur.Cmd.Parameters["@tia_stock_origine"].Value = dr["jtia_stock_origine"];
                            bd_serveur.Cmd.Parameters["@tia_stock_dest"].Value = dr["jtia_stock_dest"];
                            bd_serveur.Cmd.Parameters["@tia_agence_origine"].Value = dr["jtia_agence_origine"];
                            bd_serveur.Cmd.Parameters["@tia_agence_dest"].Value = dr["jtia_agence_dest"];
                            bd_serveur.Cmd.Parameters["@tia_caisse"].Value = dr["jtia_caisse"];
                            // A transfer already on the server is skipped entirely: no header,
                            // lines or stock movements are written again, so a journal row read
                            // twice does not move stock twice.
                            bd_serveur.Cmd.CommandText = "select count(1) from transfert_inter_agence where tia_id=@tia_id ";

                            if (Convert.ToInt32(bd_serveur.Cmd.ExecuteScalar()) == 0)
                            {
                                bd_serveur.Cmd.CommandText = " insert into transfert_inter_agence " +
                                    " (tia_id,tia_date,tia_stock_origine,tia_stock_dest,tia_agence_origine,tia_agence_dest,tia_caisse) " +
                                    " values (@tia_id,@tia_date,@tia_stock_origine,@tia_stock_dest,@tia_agence_origine,@tia_agence_dest,@tia_caisse) ";
                                bd_serveur.Cmd.ExecuteNonQuery();
                                bd_local.Cmd.Parameters["@tia_id"].Value = dr["jtia_id"];
                                // Lines of this transfer come from the current local table, read
                                // inside the local transaction.
                                bd_local.Cmd.CommandText = "select * from elem_transfert_inter_agence where etia_id=@tia_id ";
                                DataTable dt_fille_tia = new DataTable();
                                bd_local.DataAdapter.SelectCommand = bd_local.Cmd;
                                bd_local.DataAdapter.Fill(dt_fille_tia);
                                // at_cli and at_stock for both agencies come from the table read
                                // before the transaction. An agency number missing from
                                // agence_transfert leaves Select empty, and the [0] index throws,
                                // ending the pass in the general catch.
                                int agence_transf_origine = Convert.ToInt32(dt_agences_transfert.Select("at_agence=" + dr["jtia_agence_origine"].ToString())[0]["at_cli"]);
                                int agence_transf_dest = Convert.ToInt32(dt_agences_transfert.Select("at_agence=" + dr["jtia_agence_dest"].ToString())[0]["at_cli"]);
                                int agence_stock_origine = Convert.ToInt32(dt_agences_transfert.Select("at_agence=" + dr["jtia_agence_origine"].ToString())[0]["at_stock"]);
                                int agence_stock_dest = Convert.ToInt32(dt_agences_transfert.Select("at_agence=" + dr["jtia_agence_dest"].ToString())[0]["at_stock"]);

                                // Both agencies with at_cli 0, or both above 0: stock moves
                                // directly between the two at_stock stores and a transfert_article
                                // row records it. Example: 3 units of one article take the origin
                                // stock from 10 to 7 and the destination from 2 to 5.
                                if (agence_transf_origine == 0 && agence_transf_dest == 0 || agence_transf_origine > 0 && agence_transf_dest > 0)
                                {
                                    foreach (DataRow dr_fille_tia in dt_fille_tia.Rows)
                                    {
                                        bd_serveur.Cmd.Parameters["@ta_art"].Value = dr_fille_tia["etia_art"];
                                        bd_serveur.Cmd.Parameters["@ta_origine"].Value = agence_stock_origine;
                                        bd_serveur.Cmd.Parameters["@ta_destination"].Value = agence_stock_dest;
                                        bd_serveur.Cmd.Parameters["@ta_qte"].Value = dr_fille_tia["etia_qte"];
                                        bd_serveur.Cmd.Parameters["@ta_date_appli"].Value = dr["jtia_date"];
                                        bd_serveur.Cmd.Parameters["@ta_date_modif"].Value = dr["jtia_date"];
                                        bd_serveur.Cmd.Parameters["@ta_util"].Value = dr["j_util"];
                                        // @ta_valeur is supplied as 0 on every line.
                                        bd_serveur.AjouterParam("@ta_valeur", 0);
                                        // etia_ref 0 means no reference: the stock rows matched
                                        // are those with a null sa_ref, and ta_ref is stored as
                                        // null.
                                        if (Convert.ToInt32(dr_fille_tia["etia_ref"]) == 0)
                                        {
                                            bd_serveur.Cmd.Parameters["@ta_ref"].Value = DBNull.Value;
                                            bd_serveur.Cmd.CommandText = "update stock_article set sa_qte=sa_qte-@ta_qte,sa_dernier_mvt=getdate() where sa_art=@ta_art and sa_ref is null and sa_stock=@ta_origine ";
                                            bd_serveur.Cmd.ExecuteNonQuery();
                                            bd_serveur.Cmd.CommandText = "update stock_article set sa_qte=sa_qte+@ta_qte,sa_dernier_mvt=getdate() where sa_art=@ta_art and sa_ref is null and sa_stock=@ta_destination ";
                                            bd_serveur.Cmd.ExecuteNonQuery();
                                        }
                                        else
                                        {
                                            bd_serveur.Cmd.Parameters["@ta_ref"].Value = dr_fille_tia["etia_ref"];
                                            bd_serveur.Cmd.CommandText = "update stock_article set sa_qte=sa_qte-@ta_qte,sa_dernier_mvt=getdate() where sa_art=@ta_art and sa_ref=@ta_ref and sa_stock=@ta_origine ";
                                            bd_serveur.Cmd.ExecuteNonQuery();
                                            bd_serveur.Cmd.CommandText = "update stock_article set sa_qte=sa_qte+@ta_qte,sa_dernier_mvt=getdate() where sa_art=@ta_art and sa_ref=@ta_ref and sa_stock=@ta_destination ";
                                            bd_serveur.Cmd.ExecuteNonQuery();
                                        }
                                        bd_serveur.Cmd.CommandText = " insert into transfert_article " +
                                            " (ta_art,ta_ref,ta_origine,ta_destination,ta_qte,ta_date_appli,ta_date_modif,ta_util,ta_valid,ta_valeur) " +
                                            " values (@ta_art,@ta_ref,@ta_origine,@ta_destination,@ta_qte,@ta_date_appli,@ta_date_modif,@ta_util,@ta_valid,@ta_valeur) ";
                                        bd_serveur.Cmd.ExecuteNonQuery();
                                    }
                                }
                                else if (agence_transf_origine > 0 && agence_transf_dest == 0)
                                {
                                    // Origin above 0 and destination 0: the move is recorded as a
                                    // negative delivery note from the supplier held in
                                    // param_fourn_reassort of the server's latest parametrage row,
                                    // instead of as a transfert_article row.
                                    bd_serveur.Cmd.CommandText = "select param_fourn_reassort from parametrage where param_id in (select max(param_id) from parametrage) ";
                                    int fournisseur_reassort = (int)bd_serveur.Cmd.ExecuteScalar();
                                    decimal montant_ht = 0;
                                    decimal montant_tva = 0;
                                    // First pass over the lines only totals the note: each line's
                                    // HT is quantity times art_pruht rounded to cents, and its VAT
                                    // is that HT times tva_taux over 100, rounded again, halves
                                    // away from zero. Example: 3 times 12.345 is 37.035, giving
                                    // 37.04 HT; at a rate of 20, 7.408 gives 7.41 VAT.
                                    foreach (DataRow dr_fille_tia in dt_fille_tia.Rows)
                                    {
                                        // @art_id is supplied through AjouterParam for each line;
                                        // the lookup runs on the server command, and so inside its
                                        // transaction.
                                        bd_serveur.AjouterParam("@art_id", dr_fille_tia["etia_art"]);
                                        bd_serveur.Cmd.CommandText = " select art_pruht,art_tva,tva_taux from article join tva on tva_id=art_tva " +
                                            " where art_id=@art_id";
                                        DataTable dt_tva_article = new DataTable();
                                        bd_serveur.DataAdapter.SelectCommand = bd_serveur.Cmd;
                                        bd_serveur.DataAdapter.Fill(dt_tva_article);
                                        foreach (DataRow dr_tva in dt_tva_article.Rows)
                                        {
                                            decimal montant_ht_arti = Math.Round(Convert.ToDecimal(dr_fille_tia["etia_qte"]) * Convert.ToDecimal(dr_tva["art_pruht"]), 2, MidpointRounding.AwayFromZero);
                                            decimal montant_tva_arti = Math.Round((montant_ht_arti * Convert.ToDecimal(dr_tva["tva_taux"]) / 100), 2, MidpointRounding.AwayFromZero);
                                            montant_ht += montant_ht_arti;
                                            montant_tva += montant_tva_arti;
                                        }
                                    }
                                    // The next note number is the server's highest bl_id plus one,
                                    // or 1 on an empty table; it is read inside the transaction
                                    // just before the insert.
                                    bd_serveur.Cmd.CommandText = "select case when max(bl_id) is null then 0 else max(bl_id) end from bon_livraison ";

                                    int no_bl = (int)bd_serveur.Cmd.ExecuteScalar();
                                    no_bl++;
                                    bd_serveur.Cmd.CommandText = " insert into bon_livraison " +
                                                            " (bl_id,bl_fournisseur,bl_date_bon,bl_date_saisie,bl_total_ht,bl_total_tva,bl_util, " +
                                                            " bl_ref_bon,bl_fac,bl_saisi,bl_stock) " +
                                                            " values (@bl_id,@bl_fournisseur,@bl_date_bon,@bl_date_saisie,@bl_total_ht,@bl_total_tva,@bl_util, " +
                                                            " @bl_ref_bon,@bl_fac,@bl_saisi,@bl_stock) ";

                                    bd_serveur.Cmd.Parameters["@bl_id"].Value = no_bl;
                                    bd_serveur.Cmd.Parameters["@bl_fournisseur"].Value = fournisseur_reassort;
                                    bd_serveur.Cmd.Parameters["@bl_date_bon"].Value = dr["jtia_date"];
                                    bd_serveur.Cmd.Parameters["@bl_date_saisie"].Value = dr["jtia_date"];
                                    // Header totals are negated, so 37.04 HT becomes -37.04 and
                                    // the note records goods leaving the origin stock.
                                    bd_serveur.Cmd.Parameters["@bl_total_ht"].Value = -montant_ht;
                                    bd_serveur.Cmd.Parameters["@bl_total_tva"].Value = -montant_tva;
                                    bd_serveur.Cmd.Parameters["@bl_util"].Value = dr["j_util"];
                                    // bl_ref_bon holds the transfer id as text, linking the note
                                    // back to the transfer.
                                    bd_serveur.Cmd.Parameters["@bl_ref_bon"].Value = dr["jtia_id"].ToString();
                                    bd_serveur.Cmd.Parameters["@bl_fac"].Value = DBNull.Value;
                                    bd_serveur.Cmd.Parameters["@bl_saisi"].Value = "O";
                                    bd_serveur.Cmd.Parameters["@bl_stock"].Value = agence_stock_origine;
                                    bd_serveur.Cmd.ExecuteNonQuery();
                                    // Second pass writes the note lines, numbered from 1, redoing
                                    // the same price lookup to get each line's negated HT and VAT.
                                    int ligne = 0;
                                    foreach (DataRow dr_fille_tia in dt_fille_tia.Rows)
                                    {
                                        ligne++;
                                        bd_serveur.AjouterParam("@art_id", dr_fille_tia["etia_art"]);
                                        bd_serveur.Cmd.CommandText = " select art_pruht,art_tva,tva_taux from article join tva on tva_id=art_tva " +
                                            " where art_id=@art_id";
                                        DataTable dt_tva_article = new DataTable();
                                        bd_serveur.DataAdapter.SelectCommand = bd_serveur.Cmd;
                                        bd_serveur.DataAdapter.Fill(dt_tva_article);
                                        // If the article lookup returns no row, @eb_ht and @eb_tva
                                        // are not assigned for this line and keep whatever value
                                        // they last held.
                                        foreach (DataRow dr_arti in dt_tva_article.Rows)
                                        {
                                            decimal montant_ht_arti = Math.Round(Convert.ToDecimal(dr_fille_tia["etia_qte"]) * Convert.ToDecimal(dr_arti["art_pruht"]), 2, MidpointRounding.AwayFromZero);
                                            decimal montant_tva_arti = Math.Round((montant_ht_arti * Convert.ToDecimal(dr_arti["tva_taux"]) / 100), 2, MidpointRounding.AwayFromZero);
                                            bd_serveur.Cmd.Parameters["@eb_ht"].Value = -montant_ht_arti;
                                            bd_serveur.Cmd.Parameters["@eb_tva"].Value = -montant_tva_arti;
                                        }

                                        // eb_qte is the negated quantity: 3 units give -3.
                                        bd_serveur.Cmd.Parameters["@eb_qte"].Value = -Convert.ToDecimal(dr_fille_tia["etia_qte"]);
                                        bd_serveur.Cmd.Parameters["@eb_art"].Value = dr_fille_tia["etia_art"];
                                        bd_serveur.Cmd.Parameters["@eb_ligne"].Value = ligne;
                                        if (Convert.ToInt32(dr_fille_tia["etia_ref"]) == 0)
                                        {
                                            bd_serveur.Cmd.Parameters["@eb_ref"].Value = DBNull.Value;
                                            // These stock updates use the transfer's own stock
                                            // columns, @tia_stock_origine and @tia_stock_dest, not
                                            // at_stock. Adding the negative eb_qte lowers the
                                            // origin and subtracting it raises the destination:
                                            // with -3, origin 10 becomes 7 and destination 2
                                            // becomes 5.
                                            bd_serveur.Cmd.CommandText = "update stock_article set sa_qte=sa_qte+@eb_qte,sa_dernier_mvt=getdate() where sa_art=@eb_art and sa_ref is null and sa_stock=@tia_stock_origine ";
                                            bd_serveur.Cmd.ExecuteNonQuery();
                                            bd_serveur.Cmd.CommandText = "update stock_article set sa_qte=sa_qte-@eb_qte,sa_dernier_mvt=getdate() where sa_art=@eb_art and sa_ref is null and sa_stock=@tia_stock_dest ";
                                            bd_serveur.Cmd.ExecuteNonQuery();
                                        }
                                        else
                                        {
                                            bd_serveur.Cmd.Parameters["@eb_ref"].Value = dr_fille_tia["etia_ref"];
                                            bd_serveur.Cmd.CommandText = "update stock_article set sa_qte=sa_qte+@eb_qte,sa_dernier_mvt=getdate() where sa_art=@eb_art and sa_ref=@eb_ref and sa_stock=@tia_stock_origine ";
                                            bd_serveur.Cmd.ExecuteNonQuery();
                                            bd_serveur.Cmd.CommandText = "update stock_article set sa_qte=sa_qte-@eb_qte,sa_dernier_mvt=getdate() where sa_art=@eb_art and sa_ref=@eb_ref and sa_stock=@tia_stock_dest ";
                                            bd_serveur.Cmd.ExecuteNonQuery();
                                        }
                                        bd_serveur.Cmd.CommandText = " insert into elem_bon (eb_bon,eb_qte,eb_ht,eb_tva,eb_art,eb_ref,eb_ligne,eb_ecotaxe,eb_colis) " +
                                            " values (@bl_id,@eb_qte,@eb_ht,@eb_tva,@eb_art,@eb_ref,@eb_ligne,@eb_ecotaxe,@eb_colis) ";
                                        bd_serveur.Cmd.ExecuteNonQuery();

                                    }
                                }
                                else if (agence_transf_origine != 0 || agence_transf_dest <= 0)
                                {
                                    System.Windows.Forms.MessageBox.Show("Cas non prévu pour les transferts cli ori et cli des ???");
                                }
                                // Whichever branch ran, the transfer's lines are copied to
                                // elem_transfert_inter_agence under the same @tia_id.
                                bd_serveur.Cmd.CommandText = " insert into elem_transfert_inter_agence  " +
                                    " (etia_id,etia_art,etia_ref,etia_qte) " +
                                    " values (@tia_id,@etia_art,@etia_ref,@etia_qte) ";
                                foreach (DataRow dr_fille_tia in dt_fille_tia.Rows)
                                {

                                    bd_serveur.Cmd.Parameters["@etia_art"].Value = dr_fille_tia["etia_art"];
                                    bd_serveur.Cmd.Parameters["@etia_ref"].Value = dr_fille_tia["etia_ref"];
                                    bd_serveur.Cmd.Parameters["@etia_qte"].Value = dr_fille_tia["etia_qte"];
                                    bd_serveur.Cmd.ExecuteNonQuery();
                                }
                            }
                        }
                        bd_serveur.Cmd.CommandText = " enable trigger trig_transfert_inter_agence_updated on transfert_inter_agence";
                        bd_serveur.Cmd.ExecuteNonQuery();
                        bd_serveur.Cmd.CommandText = " enable trigger trig_transfert_inter_agence_inserted on transfert_inter_agence";
                        bd_serveur.Cmd.ExecuteNonQuery();
                    }

                    if (dt_caisse_stat_vente_ardp.Rows.Count > 0)
                    {
                        // A sales-statistics row is inserted only when no row matches on all six
                        // columns, so rows read again through the overlap window are not
                        // duplicated.
                        bd_serveur.Cmd.CommandText = " if not exists (select va_art from vente_ardp where " +
                            " va_art=@va_art and va_date=@va_date and va_caisse=@va_caisse and va_poste=@va_poste and va_num=@va_num and va_qte=@va_qte) " +
                            " insert into vente_ardp " +
                            " (va_art,va_date,va_caisse,va_poste,va_num,va_qte) values (@va_art,@va_date,@va_caisse,@va_poste,@va_num,@va_qte)";
                        foreach (DataRow dr in dt_caisse_stat_vente_ardp.Rows)
                        {
                            // All six values are supplied through AjouterParam on each row.
                            bd_serveur.AjouterParam("@va_caisse", dr["va_caisse"]);
                            bd_serveur.AjouterParam("@va_date", dr["va_date"]);
                            bd_serveur.AjouterParam("@va_poste", dr["va_poste"]);
                            bd_serveur.AjouterParam("@va_num", dr["va_num"]);
                            bd_serveur.AjouterParam("@va_qte", dr["va_qte"]);
                            bd_serveur.AjouterParam("@va_art", dr["va_art"]);
                            bd_serveur.Cmd.ExecuteNonQuery();
                        }
                    }
                    if (debug)
                    {
                        MessageBox.Show("debut maj transfert local");
                    }
                    // The new journal id is the highest local jtd_id plus one, or 1 on an empty
                    // table, read inside the local transaction.
                    bd_local.Cmd.CommandText = "select case when max(jtd_id) is null then 0 else max(jtd_id) end from JOURNAL_TRANSFERT_DONNEES";
                    int num_trans = Convert.ToInt32(bd_local.Cmd.ExecuteScalar()) + 1;
                    bd_local.AjouterParam("@jtd_id", num_trans);
                    bd_local.AjouterParam("@jtd_soc", num_serveur);
                    bd_local.AjouterParam("@jtd_agence_origine", Form_param_transf.num_agence);
                    bd_local.AjouterParam("@jtd_agence_dest", 0);
                    bd_local.AjouterParam("@date_now", date_now);
                    // Success row stamped with the local database time taken at the start of the
                    // pass, with destination 0; it is the row the next pass finds at the top of
                    // the method. jtd_util is 0 and jtd_tentative 1.
                    bd_local.Cmd.CommandText = "insert into JOURNAL_TRANSFERT_DONNEES " +
                                               " (jtd_id,jtd_date,jtd_soc,jtd_agence_origine,jtd_agence_dest, " +
                                               " jtd_util,jtd_succes,jtd_tentative) " +
                                               " values (@jtd_id,@date_now,@jtd_soc,@jtd_agence_origine,@jtd_agence_dest, " +
                                               " 0,'O',1) ";
                    bd_local.Cmd.ExecuteNonQuery();

                    // Keeps only ids within ten of the new one for this origin and destination 0:
                    // a new id of 58 deletes ids below 48, leaving 48 to 58.
                    bd_local.Cmd.CommandText = "delete from JOURNAL_TRANSFERT_DONNEES " +
                        " where jtd_id<@jtd_id-10 and jtd_agence_origine= @jtd_agence_origine and jtd_agence_dest=@jtd_agence_dest ";
                    bd_local.Cmd.ExecuteNonQuery();
                    // On Sundays older server journals are purged through Suppression_journaux,
                    // with a cutoff 60 days before the server success date read at the start of
                    // the pass.
                    if (DateTime.Today.DayOfWeek == DayOfWeek.Sunday)
                    {
                        bd_serveur.AjouterParam("@date_now", _date_transf_ser);
                        // The date goes through the server command's @date_now parameter and is
                        // read back for the call; bd_serveur is passed by ref, inside the open
                        // server transaction.
                        Suppression_journaux(ref bd_serveur, Convert.ToDateTime(bd_serveur.Cmd.Parameters["@date_now"].Value).AddDays(-60));
                    }

                    // Records this pass on the server: this PC's current time, the agency number
                    // as srd_poste and the ticket range, 0 and 0 when no ticket was sent.
                    bd_serveur.Cmd.CommandText = "insert into suivi_remontees_donnees " +
                       " ( srd_date,srd_poste,srd_seq_t_debut,srd_seq_t_fin ) " +
                       " values " +
                       " ( @srd_date,@srd_poste,@srd_seq_t_debut,@srd_seq_t_fin ) ";
                    bd_serveur.AjouterParam("@srd_date", DateTime.Now);
                    bd_serveur.AjouterParam("@srd_poste", Form_param_transf.num_agence);
                    bd_serveur.AjouterParam("@srd_seq_t_debut", seq_debut);
                    bd_serveur.AjouterParam("@srd_seq_t_fin", seq_fin);
                    bd_serveur.Cmd.ExecuteNonQuery();



                    // Server data is committed first, then local flags. Both commits are the last
                    // steps, so any earlier error, the server commit's included, rolls both back.
                    bd_serveur.Trans.Commit();
                    bd_local.Trans.Commit();
                    // The grid line and the OK journal entry are written only after both commits
                    // have succeeded.
                    dataGridView1.Rows.Add();
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[Column_date.Index].Value = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[Etat.Index].Value = "EXPORT OK";
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].DefaultCellStyle.BackColor = System.Drawing.Color.LightGreen;
                    Ecrire_journal("Export : " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " : OK+\n");


                }
                catch (System.Data.Common.DbException ex_sql)
                {
                    // Database errors: with debug on, the details are shown once before and once
                    // after the rollbacks.
                    if (debug)
                    {
                        ClassErreur.Erreur(lib_erreur + "\n" + ex_sql.ToString(), "transfert vetement v." + 305);
                    }
                    // timer1 is re-armed here as well as in the outer finally.
                    if (timer1.Interval > 1)
                    {
                        timer1.Enabled = true;
                    }
                    Ecrire_journal(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " : KO" +
                        "\n" + lib_erreur + "\n" + ex_sql.ToString());
                    // The local side is rolled back before the server side; each null check skips
                    // a side whose Trans is null.
                    if (bd_local != null && bd_local.Trans != null)
                    {
                        bd_local.Trans.Rollback();
                    }
                    if (bd_serveur != null && bd_serveur.Trans != null)
                    {
                        bd_serveur.Trans.Rollback();
                    }
                    if (debug)
                    {
                        ClassErreur.Erreur(lib_erreur + "\n" + ex_sql.ToString(), "transfert vetement v." + 305);
                    }
                    Mess_erreur(lib_erreur + "\n" + ex_sql.ToString(), "Export");
                }
                catch (Exception ex_divers)
                {
                    // Errors other than database ones, including the Select index lookups and
                    // Convert failures above: they are logged and shown, with no Rollback call
                    // here; the open transactions are left to the connection Close in the finally
                    // below.
                    if (debug)
                    {
                        ClassErreur.Erreur(lib_erreur + "\n" + ex_divers.ToString(), "transfert vetement v." + 305);
                    }
                    if (timer1.Interval > 1)
                    {
                        timer1.Enabled = true;
                    }
                    Ecrire_journal(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " : KO" +
                        "\n" + lib_erreur + "\n" + ex_divers.ToString());
                    Mess_erreur(lib_erreur + "\n" + ex_divers.ToString(), "Export");
                }
                finally
                {
                    // Both connections are closed whatever happened, including the early Import
                    // returns.
                    if (bd_local != null)
                    {
                        bd_local.Cmd.Connection.Close();
                    }
                    if (bd_serveur != null)
                    {
                        bd_serveur.Cmd.Connection.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner try, such as those raised while loading the
                // configuration or building the two database objects.
                ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305);
            }
            finally
            {
                // Re-arms timer1 on every path out of the method, provided its Interval is above
                // 1.
                if (timer1.Interval > 1)
                {
                    timer1.Enabled = true;
                }
            }
        }
        #endregion
    }

}
