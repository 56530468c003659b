// Stand-in for System.Data.SqlClient.SqlCommand (SQL Server's client) over MariaDB, through MySqlConnector: runs the
// T-SQL it is given, rewritten statement by statement (TSql), with only the members the module calls.
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlCommand : IDisposable
    {
        private readonly string _sql;
        private readonly SqlConnection _connection;
        private readonly SqlTransaction _transaction;
        private object _scalar;
        private bool _scalarRead;
        private int _rows;

        public SqlCommand(string cmdText, SqlConnection connection) : this(cmdText, connection, null) { }

        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction)
        {
            _sql = cmdText;
            _connection = connection;
            _transaction = transaction;
        }

        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        /// <summary>
        /// The rows that the INSERT, UPDATE and DELETE statements matched, added up; -1 when there were none.
        /// </summary>
        public int ExecuteNonQuery()
        {
            Run(false);
            return _rows;
        }

        /// <summary>
        /// The first column of the first row of the first result set; null when that set is empty.
        /// </summary>
        public object ExecuteScalar()
        {
            Run(false);
            return _scalar;
        }

        /// <summary>
        /// Runs any statements before the last and reads the last one.
        /// </summary>
        public SqlDataReader ExecuteReader() { return new SqlDataReader(Run(true)); }

        public void Dispose() { }

        // Statements run in order on the command's connection and transaction. "IF cond statement" runs the statement
        // only when MariaDB finds cond true, with @@ROWCOUNT = the rows the statement before matched or returned.
        private MySqlDataReader Run(bool readLast)
        {
            var statements = TSql.Statements(_sql);
            int rowCount = 0;
            _scalar = null;
            _scalarRead = false;
            _rows = -1;
            for (int i = 0; i < statements.Count; i++)
            {
                if (statements[i].If != null)
                {
                    string test = "SELECT CASE WHEN " + statements[i].If.Replace("@@ROWCOUNT", rowCount.ToString()) + " THEN 1 ELSE 0 END";
                    using (MySqlCommand check = Command(test))
                        if (Convert.ToInt32(check.ExecuteScalar()) == 0)
                        {
                            rowCount = 0;
                            continue;
                        }
                }
                MySqlDataReader reader = Command(statements[i].Sql).ExecuteReader();
                if (readLast && i == statements.Count - 1) return reader;
                using (reader)
                {
                    if (reader.FieldCount == 0)
                    {
                        rowCount = reader.RecordsAffected;
                        _rows = Math.Max(_rows, 0) + rowCount;
                        continue;
                    }
                    for (rowCount = 0; reader.Read(); rowCount++)
                        if (rowCount == 0 && !_scalarRead) _scalar = TSql.Value(reader.GetValue(0));
                    _scalarRead = true;
                }
            }
            return null;
        }

        private MySqlCommand Command(string sql)
        {
            MySqlCommand command = new MySqlCommand(sql, _connection.Inner, _transaction?.Inner);
            foreach (SqlParameter parameter in Parameters.Items) command.Parameters.Add(parameter.ToMySql());
            return command;
        }
    }
}
