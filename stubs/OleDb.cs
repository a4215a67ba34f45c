// Stand-in for the Jet OLE DB provider (System.Data.OleDb with Microsoft.Jet.OLEDB.4.0): Jet runs only on
// Windows and Mono does not implement OleDb. Only the members that the program calls are here; they hand
// the work to SQLite through Mono.Data.Sqlite, so the Data Source file is an SQLite database.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Columns = new Guid("c8b52214-5cf3-11ce-ade5-00aa0044773d");
    }

    public class OleDbConnection
    {
        internal SqliteConnection conn;

        public OleDbConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                string[] kv = part.Split(new char[] { '=' }, 2);
                // Jet takes Windows paths; the native SQLite library does not go through MONO_IOMAP.
                if (kv[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                    conn = new SqliteConnection("Data Source=" + kv[1].Trim().Replace('\\', '/'));
            }
        }

        public void Open() { conn.Open(); }

        public void Close() { conn.Close(); }

        // Only the Columns rowset is asked for: COLUMN_NAME is ItemArray[3], and the restrictions name the table.
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            return conn.GetSchema("Columns", Array.ConvertAll(restrictions, r => (string)r));
        }
    }

    public class OleDbCommand
    {
        SqliteCommand cmd;

        public OleDbCommand(string sql, OleDbConnection connection)
        {
            cmd = new SqliteCommand(sql, connection.conn);
            Parameters = new OleDbParameterCollection { cmd = cmd };
        }

        public OleDbParameterCollection Parameters { get; private set; }

        public OleDbDataReader ExecuteReader() { return new OleDbDataReader { rd = cmd.ExecuteReader() }; }

        public int ExecuteNonQuery()
        {
            // Jet must widen a text column with ALTER COLUMN; SQLite keeps text of any length and has no
            // ALTER COLUMN, so there is nothing to do.
            if (Regex.IsMatch(cmd.CommandText, @"^\s*alter\s+table\s+\S+\s+alter\s+column\s", RegexOptions.IgnoreCase)) return 0;
            return cmd.ExecuteNonQuery();
        }
    }

    public class OleDbParameterCollection
    {
        internal SqliteCommand cmd;

        // OLE DB binds the ? marks by position and ignores the names; an unnamed SqliteParameter does the same.
        public void AddWithValue(string name, object value)
        {
            cmd.Parameters.Add(new SqliteParameter { Value = value });
        }
    }

    public class OleDbDataReader
    {
        internal SqliteDataReader rd;

        public bool Read() { return rd.Read(); }

        public int GetInt32(int i) { return rd.GetInt32(i); }

        public object this[int i] { get { return rd[i]; } }

        public void Close() { rd.Close(); }
    }
}
