using CGSoft.BD;
using CGSoft.RecupErreur;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace transferts_vetements
{
    public partial class FormTransfert : Form
    {
        #region import
        /// <summary>
        /// Brings the central server's changes to the shop: the server's journal rows (j_ tables) of
        /// the tables it keeps for every shop, since the last successful import of this agency, are
        /// applied to the local tables in one local transaction. The import is then recorded in the
        /// server's JOURNAL_TRANSFERT_DONNEES for this agency, the row Export looks for. An error
        /// rolls both sides back, so the same rows are applied again on the next run.
        /// </summary>
        private void Import()
        {
            timer1.Enabled = false;
            string lib_erreur = "";
            try
            {
                if (debug_checkBox1.Checked)
                {
                    debug = true;
                }

                dat_dep = DateTime.Now;
                Form_param_transf.charger_infos_config(false);
                timer1.Interval = Form_param_transf.intervalle * 1000;
                int timeout = Form_param_transf.timeout;

                ClassBD bd_serveur = new ClassBD(bd_type, Form_param_transf.catalog_serveur, Form_param_transf.serveur_serveur, Form_param_transf.instance_serveur, timeout);
                ClassBD bd_local = new ClassBD(bd_type, Form_param_transf.catalog_local, Form_param_transf.serveur_local, Form_param_transf.instance_local, timeout);

                try
                {
                    // The window starts two minutes before the last successful import of this
                    // agency, as Export does for its own window; with none, the whole journal.
                    bd_serveur.AjouterParam("@ag", Form_param_transf.num_agence);
                    bd_serveur.Cmd.CommandText = "select jtd_date from JOURNAL_TRANSFERT_DONNEES where jtd_agence_dest=@ag and jtd_succes='O' order by jtd_date desc";
                    bd_serveur.DataAdapter.SelectCommand = bd_serveur.Cmd;
                    DataTable dt_akn_serveur = new DataTable();
                    bd_serveur.DataAdapter.Fill(dt_akn_serveur);
                    DateTime date_transf_serveur = Convert.ToDateTime("01/12/2000");
                    if (dt_akn_serveur.Rows.Count > 0)
                    {
                        date_transf_serveur = Convert.ToDateTime(dt_akn_serveur.Rows[0]["jtd_date"]);
                    }
                    bd_serveur.AjouterParam("@date_transf", date_transf_serveur.AddMinutes(-2));

                    // The server's clock dates the journal row below and Export's Sunday purge.
                    bd_serveur.Cmd.CommandText = "select getdate() as date";
                    DataTable dt_now = new DataTable();
                    bd_serveur.DataAdapter.Fill(dt_now);
                    _date_transf_ser = Convert.ToDateTime(dt_now.Rows[0]["date"]);

                    // Each table the server keeps for the shops, with the columns of its key.
                    List<string[]> tables = new List<string[]> {
                        new[] { "personne", "pers_id" },
                        new[] { "client_fidele", "cf_pers" },
                        new[] { "article", "art_id" },
                        new[] { "stock_article", "sa_art", "sa_ref", "sa_stock" },
                        new[] { "cheque_cadeau", "kdo_id" } };
                    if (maj_caisse_depuis_serveur)
                    {
                        tables.Add(new[] { "caisse", "cais_id" });
                    }
                    List<DataTable> journaux = new List<DataTable>();
                    foreach (string[] table in tables)
                    {
                        lib_erreur = "lecture serveur j_" + table[0];
                        bd_serveur.Cmd.CommandText = "select * from j_" + table[0] + " where j_date>=@date_transf order by j_date asc,j_type asc";
                        DataTable dt_journal = new DataTable();
                        bd_serveur.DataAdapter.Fill(dt_journal);
                        journaux.Add(dt_journal);
                        if (debug)
                        {
                            MessageBox.Show("chargement j_" + table[0] + " serveur : " + dt_journal.Rows.Count);
                        }
                    }

                    lib_erreur = "connexion serveur";
                    bd_serveur.Cmd.Connection.Open();
                    bd_serveur.Trans = bd_serveur.Cmd.Connection.BeginTransaction();
                    bd_serveur.Cmd.Transaction = bd_serveur.Trans;
                    lib_erreur = "connexion local";
                    bd_local.Cmd.Connection.Open();
                    bd_local.Trans = bd_local.Cmd.Connection.BeginTransaction();
                    bd_local.Cmd.Transaction = bd_local.Trans;

                    for (int t = 0; t < tables.Count; t++)
                    {
                        // The local triggers are off while the server's rows are written, so they
                        // are not journaled to be sent back to the server.
                        bd_local.Cmd.CommandText = "disable trigger all on " + tables[t][0];
                        bd_local.Cmd.ExecuteNonQuery();
                        foreach (DataRow dr in journaux[t].Rows)
                        {
                            lib_erreur = "import " + tables[t][0] + " : " + dr[0].ToString();
                            Appliquer_journal(bd_local, tables[t], dr);
                        }
                        bd_local.Cmd.CommandText = "enable trigger all on " + tables[t][0];
                        bd_local.Cmd.ExecuteNonQuery();
                    }

                    lib_erreur = "maj journal transfert serveur";
                    bd_serveur.Cmd.CommandText = "select case when max(jtd_id) is null then 0 else max(jtd_id) end from JOURNAL_TRANSFERT_DONNEES";
                    bd_serveur.AjouterParam("@jtd_id", Convert.ToInt32(bd_serveur.Cmd.ExecuteScalar()) + 1);
                    bd_serveur.AjouterParam("@date_now", _date_transf_ser);
                    bd_serveur.AjouterParam("@jtd_soc", 1);
                    bd_serveur.AjouterParam("@jtd_agence_origine", 0);
                    bd_serveur.Cmd.CommandText = "insert into JOURNAL_TRANSFERT_DONNEES " +
                                                 " (jtd_id,jtd_date,jtd_soc,jtd_agence_origine,jtd_agence_dest, " +
                                                 " jtd_util,jtd_succes,jtd_tentative) " +
                                                 " values (@jtd_id,@date_now,@jtd_soc,@jtd_agence_origine,@ag, " +
                                                 " 0,'O',1) ";
                    bd_serveur.Cmd.ExecuteNonQuery();

                    bd_local.Trans.Commit();
                    bd_serveur.Trans.Commit();
                    date_import = DateTime.Now;
                    dataGridView1.Rows.Add();
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[Column_date.Index].Value = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].Cells[Etat.Index].Value = "IMPORT OK";
                    dataGridView1.Rows[dataGridView1.Rows.Count - 1].DefaultCellStyle.BackColor = System.Drawing.Color.LightGreen;
                    Ecrire_journal("Import : " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + " : OK+\n");
                }
                catch (Exception ex_divers)
                {
                    // A database error (DbException) and any other one end the same way.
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
                    if (bd_local.Trans != null)
                    {
                        bd_local.Trans.Rollback();
                    }
                    if (bd_serveur.Trans != null)
                    {
                        bd_serveur.Trans.Rollback();
                    }
                    Mess_erreur(lib_erreur + "\n" + ex_divers.ToString(), "Import");
                }
                finally
                {
                    bd_local.Cmd.Connection.Close();
                    bd_serveur.Cmd.Connection.Close();
                }
            }
            catch (Exception ex)
            {
                ClassErreur.Erreur(ex.ToString(), "transfert vetement v." + 305);
            }
            finally
            {
                if (timer1.Interval > 1)
                {
                    timer1.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Applies one journal row to the local table table[0], whose key is table[1..]: 'D' deletes
        /// the row, any other type inserts it when its key is absent and updates it otherwise. A
        /// journal column is 'j' + the table's column; j_date and j_type are the journal's own. A
        /// null key part matches a null column.
        /// </summary>
        private void Appliquer_journal(ClassBD bd, string[] table, DataRow dr)
        {
            string condition = "";
            for (int k = 1; k < table.Length; k++)
            {
                condition += (k > 1 ? " and " : "") + "(" + table[k] + "=@" + table[k] + " or (" + table[k] + " is null and @" + table[k] + " is null))";
            }
            string colonnes = "";
            string valeurs = "";
            string maj = "";
            foreach (DataColumn col in dr.Table.Columns)
            {
                if (col.ColumnName.StartsWith("j_"))
                {
                    continue;
                }
                string nom = col.ColumnName.Substring(1);
                bd.AjouterParam("@" + nom, dr[col]);
                colonnes += (colonnes == "" ? "" : ",") + nom;
                valeurs += (valeurs == "" ? "" : ",") + "@" + nom;
                if (Array.IndexOf(table, nom, 1) < 0)
                {
                    maj += (maj == "" ? "" : ",") + nom + "=@" + nom;
                }
            }
            if (dr["j_type"].ToString().Trim().ToUpper() == "D")
            {
                bd.Cmd.CommandText = "delete from " + table[0] + " where " + condition;
            }
            else
            {
                bd.Cmd.CommandText = "if not exists (select 1 from " + table[0] + " where " + condition + ") " +
                    " insert into " + table[0] + " (" + colonnes + ") values (" + valeurs + ") " +
                    " else update " + table[0] + " set " + maj + " where " + condition;
            }
            bd.Cmd.ExecuteNonQuery();
        }
        #endregion

        /// <summary>The whole transfer, Import then Export, as the Transfert button runs it.</summary>
        internal void Transfert()
        {
            // Import runs first, so that the export follows the freshest data from the server.
            Import();
            Export();
        }
    }
}
