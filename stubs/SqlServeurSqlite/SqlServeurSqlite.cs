// STAND-IN FOR SQL SERVER (stubs/): SQL Server cannot run here, so this ADO.NET provider plays the
// shop's and the central server's databases over SQLite (Mono.Data.Sqlite). "Initial Catalog=X"
// is the file X.db in the current directory; a missing file fails to open and a server that is
// not this machine fails to connect, as on SQL Server. It runs the program's T-SQL:
// "if [not] exists (select ...) stmt [else stmt]" (nested else-if), "enable|disable trigger ...
// on ..." (there are no triggers here), getdate(), @@spid, "backup database ... to disk=@f"
// (SQLite's VACUUM INTO); everything else goes to SQLite as it is.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.Data.Sqlite;

namespace SqlServeurSqlite
{
    public sealed class FabriqueSqlServeurSqlite : DbProviderFactory
    {
        public static readonly FabriqueSqlServeurSqlite Instance = new FabriqueSqlServeurSqlite();

        public override DbConnection CreateConnection() { return new ConnexionSqlServeur(); }
        public override DbCommand CreateCommand() { return new CommandeSqlServeur(); }
        public override DbDataAdapter CreateDataAdapter() { return new AdaptateurSqlServeur(); }
        public override DbParameter CreateParameter() { return new SqliteParameter(); }
    }

    public sealed class ExceptionSqlServeur : DbException
    {
        public ExceptionSqlServeur(string message) : base(message) { }
    }

    public sealed class AdaptateurSqlServeur : DbDataAdapter
    {
    }

    public sealed class ConnexionSqlServeur : DbConnection
    {
        static int sessions;
        internal readonly SqliteConnection Interne = new SqliteConnection();
        internal readonly int Session = Interlocked.Increment(ref sessions);
        string chaine = "", source = "", catalog = "";

        public override string ConnectionString
        {
            get { return chaine; }
            set
            {
                chaine = value ?? "";
                DbConnectionStringBuilder b = new DbConnectionStringBuilder { ConnectionString = chaine };
                source = b.ContainsKey("Data Source") ? b["Data Source"].ToString() : "";
                catalog = b.ContainsKey("Initial Catalog") ? b["Initial Catalog"].ToString() : "";
            }
        }

        public override string Database { get { return catalog; } }
        public override string DataSource { get { return source; } }
        public override string ServerVersion { get { return "SQLite " + Interne.ServerVersion; } }
        public override ConnectionState State { get { return Interne.State; } }

        public override void Open()
        {
            string serveur = source.Split('\\')[0].Trim();
            if (!Array.Exists(new[] { ".", "(local)", "localhost", "127.0.0.1", Environment.MachineName },
                    nom => string.Equals(nom, serveur, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ExceptionSqlServeur("Serveur introuvable ou inaccessible : " + source);
            }
            string fichier = Path.GetFullPath(catalog + ".db");
            if (catalog == "" || !File.Exists(fichier))
            {
                throw new ExceptionSqlServeur("Impossible d'ouvrir la base de données \"" + catalog + "\" : " + fichier);
            }
            Interne.ConnectionString = "Data Source=" + fichier;
            Interne.Open();
        }

        public override void Close() { Interne.Close(); }
        /// <summary>
        /// Only the name changes here, and the connection stays on its file. SqlConnection instead
        /// switches the database of the open connection and throws when it is closed.
        /// </summary>
        public override void ChangeDatabase(string databaseName) { catalog = databaseName; }
        /// <summary>
        /// The isolation level is ignored here, unlike SqlConnection, which starts the transaction
        /// at the level asked for.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Interne.BeginTransaction(); }
        protected override DbCommand CreateDbCommand() { return new CommandeSqlServeur { Connection = this }; }
    }

    public sealed class CommandeSqlServeur : DbCommand
    {
        static readonly Regex Si = new Regex(@"^\s*if\s+(not\s+)?exists\s*\(", RegexOptions.IgnoreCase);
        static readonly Regex Declencheur = new Regex(@"^\s*(enable|disable)\s+trigger\s+.+\s+on\s+\S+\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex Sauvegarde = new Regex(@"^\s*backup\s+database\s+\S+\s+to\s+disk\s*=\s*(@\w+).*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex Getdate = new Regex(@"getdate\s*\(\s*\)", RegexOptions.IgnoreCase);
        static readonly Regex Else = new Regex(@"\belse\b", RegexOptions.IgnoreCase);

        readonly SqliteCommand interne = new SqliteCommand();
        ConnexionSqlServeur connexion;
        DbTransaction transaction;

        public override string CommandText { get; set; }
        /// <summary>
        /// The timeout is stored but never passed on, and it starts at 0. A SqlCommand starts at 30
        /// seconds and applies its timeout.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return connexion; }
            set { connexion = (ConnexionSqlServeur)value; interne.Connection = connexion == null ? null : connexion.Interne; }
        }

        protected override DbParameterCollection DbParameterCollection { get { return interne.Parameters; } }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = value; interne.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel() { interne.Cancel(); }
        /// <summary>
        /// This does nothing here, while SqlCommand.Prepare prepares the statement on the server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return interne.CreateParameter(); }

        public override int ExecuteNonQuery() { return Executer(CommandText); }

        public override object ExecuteScalar() { return Scalaire(Traduire(CommandText)); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            interne.CommandText = Traduire(CommandText);
            return interne.ExecuteReader(behavior);
        }

        /// <summary>Runs one statement, choosing the branch of a T-SQL "if [not] exists" first.</summary>
        int Executer(string sql)
        {
            Match si = Si.Match(sql);
            if (si.Success)
            {
                int debut = si.Index + si.Length;
                int fin = Fermante(sql, debut);
                string reste = sql.Substring(fin + 1);
                int sinon = SinonNiveau0(reste);
                bool existe = Convert.ToInt64(Scalaire("select exists (" + Traduire(sql.Substring(debut, fin - debut)) + ")")) != 0;
                if (existe != si.Groups[1].Success)
                {
                    return Executer(sinon < 0 ? reste : reste.Substring(0, sinon));
                }
                return sinon < 0 ? 0 : Executer(reste.Substring(sinon + 4));
            }
            if (Declencheur.IsMatch(sql))
            {
                return -1;
            }
            interne.CommandText = Traduire(sql);
            return interne.ExecuteNonQuery();
        }

        object Scalaire(string sql)
        {
            interne.CommandText = sql;
            object resultat = interne.ExecuteScalar();
            // SQL Server gives int for int expressions, SQLite gives a 64-bit integer.
            if (resultat is long && (long)resultat >= int.MinValue && (long)resultat <= int.MaxValue)
            {
                return (int)(long)resultat;
            }
            return resultat;
        }

        string Traduire(string sql)
        {
            Match sauvegarde = Sauvegarde.Match(sql);
            if (sauvegarde.Success)
            {
                // SQLite's VACUUM INTO fails when the file exists already and is not empty. SQL
                // Server's backup appends to an existing file by default.
                return "vacuum into " + sauvegarde.Groups[1].Value;
            }
            // @@spid becomes this connection object's number, counted from 1 in this process and
            // never reused. SQL Server gives the server's session id, which it reuses. getdate()
            // becomes local time as text to the second, without milliseconds.
            return Getdate.Replace(sql, "datetime('now','localtime')").Replace("@@spid", connexion.Session.ToString());
        }

        /// <summary>Index of the parenthesis that closes the one opened just before debut.</summary>
        static int Fermante(string sql, int debut)
        {
            int niveau = 1;
            bool chaine = false;
            for (int i = debut; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') chaine = !chaine;
                else if (!chaine && c == '(') niveau++;
                else if (!chaine && c == ')' && --niveau == 0) return i;
            }
            throw new ExceptionSqlServeur("Syntaxe incorrecte : parenthèse non fermée dans " + sql);
        }

        /// <summary>Index of the first "else" outside parentheses and strings, or -1.</summary>
        static int SinonNiveau0(string sql)
        {
            foreach (Match m in Else.Matches(sql))
            {
                int niveau = 0;
                bool chaine = false;
                for (int i = 0; i < m.Index; i++)
                {
                    char c = sql[i];
                    if (c == '\'') chaine = !chaine;
                    else if (!chaine && c == '(') niveau++;
                    else if (!chaine && c == ')') niveau--;
                }
                if (niveau == 0 && !chaine) return m.Index;
            }
            return -1;
        }
    }
}
