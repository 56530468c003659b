// Stand-in for System.Data.SqlClient.SqlDataReader (SQL Server's client) over MariaDB, through MySqlConnector:
// Read and Dispose, and IDataRecord for the module's FromReader methods.
using MySqlConnector;

namespace System.Data.SqlClient
{
    public sealed class SqlDataReader : IDataRecord, IDisposable
    {
        private readonly MySqlDataReader _r;

        internal SqlDataReader(MySqlDataReader reader) { _r = reader; }

        public bool Read() { return _r.Read(); }
        public void Dispose() { _r.Dispose(); }

        public int FieldCount => _r.FieldCount;
        public object this[int i] => GetValue(i);
        public object this[string name] => GetValue(GetOrdinal(name));
        public string GetName(int i) => _r.GetName(i);
        public int GetOrdinal(string name) => _r.GetOrdinal(name);
        public bool IsDBNull(int i) => _r.IsDBNull(i);
        /// <summary>
        /// In this stub, GetValue turns 64-bit integer values into Int32 and throws when they don't
        /// fit, unlike SqlClient, which returns the column's own type. The indexers and GetValues
        /// go through this method too.
        /// </summary>
        public object GetValue(int i) => TSql.Value(_r.GetValue(i));
        public int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }
        public string GetDataTypeName(int i) => _r.GetDataTypeName(i);
        public Type GetFieldType(int i) => _r.GetFieldType(i);
        public bool GetBoolean(int i) => _r.GetBoolean(i);
        public byte GetByte(int i) => _r.GetByte(i);
        public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length) => _r.GetBytes(i, fieldOffset, buffer, bufferOffset, length);
        public char GetChar(int i) => _r.GetChar(i);
        public long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length) => _r.GetChars(i, fieldOffset, buffer, bufferOffset, length);
        public IDataReader GetData(int i) => _r.GetData(i);
        public DateTime GetDateTime(int i) => _r.GetDateTime(i);
        public decimal GetDecimal(int i) => _r.GetDecimal(i);
        public double GetDouble(int i) => _r.GetDouble(i);
        public float GetFloat(int i) => _r.GetFloat(i);
        public Guid GetGuid(int i) => _r.GetGuid(i);
        public short GetInt16(int i) => _r.GetInt16(i);
        public int GetInt32(int i) => _r.GetInt32(i);
        public long GetInt64(int i) => _r.GetInt64(i);
        public string GetString(int i) => _r.GetString(i);
    }
}
