// Stand-in for System.Data.SqlClient.SqlConnection and SqlTransaction (SQL Server's client) over MariaDB, through
// MySqlConnector: only the members the module calls.
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlConnection : IDisposable
    {
        internal readonly MySqlConnection Inner;

        public SqlConnection(string connectionString)
        {
            // Rows matched rather than rows changed, as SQL Server counts them (@@ROWCOUNT, ExecuteNonQuery).
            Inner = new MySqlConnection(new MySqlConnectionStringBuilder(connectionString) { UseAffectedRows = false }.ConnectionString);
        }

        /// <summary>
        /// Inside a System.Transactions scope the connection enlists in it, as SqlClient's does.
        /// </summary>
        public void Open() { Inner.Open(); }

        /// <summary>
        /// Read committed, SQL Server's default; every command on the connection must then name the transaction.
        /// </summary>
        public SqlTransaction BeginTransaction() { return new SqlTransaction(Inner.BeginTransaction(IsolationLevel.ReadCommitted)); }

        public void Dispose() { Inner.Dispose(); }
    }

    public sealed class SqlTransaction : IDisposable
    {
        internal readonly MySqlTransaction Inner;

        internal SqlTransaction(MySqlTransaction inner) { Inner = inner; }

        public void Commit() { Inner.Commit(); }

        /// <summary>
        /// Rolls back when not committed.
        /// </summary>
        public void Dispose() { Inner.Dispose(); }
    }
}
