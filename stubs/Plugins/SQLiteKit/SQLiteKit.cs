// Stand-in for SQLiteKit (SQLiteDB, SQLiteQuery), handed on to Microsoft.Data.Sqlite over a real
// database file. The native library is SQLite3 Multiple Ciphers (SQLite3MC.PCLRaw.bundle), so Key
// and Rekey encrypt for real (PRAGMA key / PRAGMA rekey). Parameters bind by position ('?') in
// the order of the Bind calls; Step runs the statement on its first call and moves to the next row.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Data.Sqlite;

public partial class SQLiteDB
{
    internal SqliteConnection connection;

    public void Open(string path)
    {
        Close();
        var builder = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false };
        connection = new SqliteConnection(builder.ToString());
        connection.Open();
    }

    public void Close()
    {
        if (connection == null) return;
        connection.Dispose();
        connection = null;
    }

    public void Key(string key) { Pragma("key", key); }

    public void Rekey(string key) { Pragma("rekey", key); }

    void Pragma(string name, string key)
    {
        if (connection == null) throw new InvalidOperationException("SQLiteDB is not open");
        using (SqliteCommand cmd = connection.CreateCommand())
        {
            cmd.CommandText = "PRAGMA " + name + " = '" + key.Replace("'", "''") + "';";
            cmd.ExecuteNonQuery();
        }
    }
}

public partial class SQLiteQuery
{
    readonly SqliteCommand command;
    SqliteDataReader reader;
    int bound;

    public SQLiteQuery(SQLiteDB db, string sql)
    {
        if (db == null || db.connection == null) throw new InvalidOperationException("SQLiteDB is not open");
        command = db.connection.CreateCommand();
        command.CommandText = NumberParameters(sql);
    }

    // '?' outside quotes becomes '?1', '?2', ... so that each Bind fills the next one.
    static string NumberParameters(string sql)
    {
        var sb = new StringBuilder(sql.Length + 8);
        char quote = '\0';
        int n = 0;
        foreach (char c in sql)
        {
            if (quote != '\0') { if (c == quote) quote = '\0'; sb.Append(c); continue; }
            if (c == '\'' || c == '"' || c == '`') quote = c;
            if (c == '?') { sb.Append('?').Append(++n); continue; }
            sb.Append(c);
        }
        return sb.ToString();
    }

    public void Bind(string value)
    {
        command.Parameters.AddWithValue("?" + (++bound), (object)value ?? DBNull.Value);
    }

    public bool Step()
    {
        if (reader == null) reader = command.ExecuteReader();
        return reader.Read();
    }

    public string[] Names
    {
        get
        {
            if (reader == null) return new string[0];
            var names = new string[reader.FieldCount];
            for (int i = 0; i < names.Length; i++) names[i] = reader.GetName(i);
            return names;
        }
    }

    public string GetString(string column)
    {
        int i = reader.GetOrdinal(column);
        return reader.IsDBNull(i) ? null : reader.GetString(i);
    }

    public int GetInteger(string column)
    {
        int i = reader.GetOrdinal(column);
        return reader.IsDBNull(i) ? 0 : Convert.ToInt32(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture);
    }

    public void Release()
    {
        if (reader != null) { reader.Dispose(); reader = null; }
        command.Dispose();
    }
}
