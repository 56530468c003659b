// Stand-in for System.Data.SqlClient.SqlParameter and SqlParameterCollection (SQL Server's client) over MariaDB:
// only the members the module calls. MySqlConnector takes @name parameters as they are, typed by their values.
using System.Collections.Generic;
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlParameter
    {
        private readonly string _name;
        private readonly int _size;

        internal SqlParameter(string name, int size) { _name = name; _size = size; }

        public object Value { get; set; }

        /// <summary>
        /// As SqlClient does, a text value longer than a positive size is cut to that many characters.
        /// </summary>
        internal MySqlParameter ToMySql()
        {
            string text = Value as string;
            return new MySqlParameter(_name, _size > 0 && text != null && text.Length > _size ? text.Substring(0, _size) : Value);
        }
    }

    public sealed class SqlParameterCollection
    {
        internal readonly List<SqlParameter> Items = new List<SqlParameter>();

        public SqlParameter Add(string parameterName, SqlDbType sqlDbType) { return Add(parameterName, sqlDbType, 0); }

        /// <summary>
        /// The SqlDbType is not needed: MariaDB gets each value as its .NET type says.
        /// </summary>
        public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size)
        {
            SqlParameter parameter = new SqlParameter(parameterName, size);
            Items.Add(parameter);
            return parameter;
        }
    }
}
