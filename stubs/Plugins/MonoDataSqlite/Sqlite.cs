// Replacement of Mono.Data.Sqlite: a thin layer over the Microsoft.Data.Sqlite package, with the members the code calls.
using System;

namespace Mono.Data.Sqlite
{
    /// <summary>
    /// These wrappers implement only IDisposable, unlike Mono.Data.Sqlite's classes, which derive
    /// from ADO.NET's DbConnection, DbCommand and DbDataReader.
    /// </summary>
    public class SqliteConnection : IDisposable
    {
        internal readonly Microsoft.Data.Sqlite.SqliteConnection inner;
        public SqliteConnection(string connectionString) { inner = new Microsoft.Data.Sqlite.SqliteConnection(connectionString); }
        public void Open() { inner.Open(); }
        public void Close() { inner.Close(); }
        public SqliteCommand CreateCommand() { return new SqliteCommand(inner.CreateCommand()); }
        public void Dispose() { inner.Dispose(); }
    }

    public class SqliteCommand : IDisposable
    {
        readonly Microsoft.Data.Sqlite.SqliteCommand inner;
        internal SqliteCommand(Microsoft.Data.Sqlite.SqliteCommand inner) { this.inner = inner; }
        public string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }
        public SqliteDataReader ExecuteReader() { return new SqliteDataReader(inner.ExecuteReader()); }
        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }
        public void Dispose() { inner.Dispose(); }
    }

    public class SqliteDataReader : IDisposable
    {
        readonly Microsoft.Data.Sqlite.SqliteDataReader inner;
        internal SqliteDataReader(Microsoft.Data.Sqlite.SqliteDataReader inner) { this.inner = inner; }
        public bool Read() { return inner.Read(); }
        public int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public string GetString(int i) { return inner.GetString(i); }
        public int GetInt32(int i) { return inner.GetInt32(i); }
        public double GetDouble(int i) { return inner.GetDouble(i); }
        public object GetValue(int i) { return inner.GetValue(i); }
        public bool IsDBNull(int i) { return inner.IsDBNull(i); }
        public int FieldCount { get { return inner.FieldCount; } }
        public int RecordsAffected { get { return inner.RecordsAffected; } }
        public void Close() { inner.Close(); }
        public void Dispose() { inner.Dispose(); }
    }
}
