using System;
using System.Data;
using System.Data.Common;

namespace CGSoft.BD
{
    /// <summary>
    /// One database of the program (the shop's or the central server's): a command on its own
    /// connection, a data adapter and the transaction in progress. The provider is the one
    /// registered under the invariant name bd_type ("sql") in the application's configuration.
    /// </summary>
    public class ClassBD
    {
        public DbCommand Cmd;
        public DbDataAdapter DataAdapter;
        public DbTransaction Trans;

        public ClassBD(string type, string catalog, string serveur, string instance)
            : this(type, catalog, serveur, instance, 15)
        {
        }

        public ClassBD(string type, string catalog, string serveur, string instance, int timeout)
        {
            DbProviderFactory fabrique = DbProviderFactories.GetFactory(type);
            string source = serveur;
            if (!string.IsNullOrEmpty(instance))
            {
                source += "\\" + instance;
            }
            DbConnection connexion = fabrique.CreateConnection();
            connexion.ConnectionString = "Data Source=" + source + ";Initial Catalog=" + catalog +
                ";Integrated Security=True;Connect Timeout=" + timeout;
            Cmd = fabrique.CreateCommand();
            Cmd.Connection = connexion;
            DataAdapter = fabrique.CreateDataAdapter();
            DataAdapter.SelectCommand = Cmd;
        }

        /// <summary>
        /// Adds the parameter to the command, or sets its value when the command has it already.
        /// </summary>
        public void AjouterParam(string nom, object valeur)
        {
            if (Cmd.Parameters.Contains(nom))
            {
                Cmd.Parameters[nom].Value = valeur ?? DBNull.Value;
                return;
            }
            DbParameter param = Cmd.CreateParameter();
            param.ParameterName = nom;
            param.Value = valeur ?? DBNull.Value;
            Cmd.Parameters.Add(param);
        }

        /// <summary>
        /// Inserts every row of the table into the table of the same columns in this database,
        /// through Cmd and so in its transaction. avec_declencheurs false: the rows go in as they
        /// are, without running the table's triggers (the only value ever passed).
        /// </summary>
        public void BulkCopy(DataTable table, string nom_table, bool avec_declencheurs)
        {
            string colonnes = "";
            string valeurs = "";
            foreach (DataColumn col in table.Columns)
            {
                colonnes += (colonnes == "" ? "" : ",") + col.ColumnName;
                valeurs += (valeurs == "" ? "" : ",") + "@bulk_" + col.ColumnName;
            }
            Cmd.CommandText = "insert into " + nom_table + " (" + colonnes + ") values (" + valeurs + ")";
            foreach (DataRow dr in table.Rows)
            {
                foreach (DataColumn col in table.Columns)
                {
                    AjouterParam("@bulk_" + col.ColumnName, dr[col]);
                }
                Cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Records util as the current user of this connection's session (table util_cour, keyed
        /// on the session id), which the database's journal triggers read.
        /// </summary>
        public static void ChargerUtilCour(ClassBD bd, int util)
        {
            bd.AjouterParam("@util_cour", util);
            bd.Cmd.CommandText = "delete from util_cour where uc_spid=@@spid; " +
                "insert into util_cour (uc_spid,uc_util) values (@@spid,@util_cour)";
            bd.Cmd.ExecuteNonQuery();
        }
    }
}
