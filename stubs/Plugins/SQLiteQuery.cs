// Stands in for SQLiteQuery of the Unity SQLite plug-in: a query on an SQLiteDB. Bind fills the
// `?`s in order, the first Step runs the SQL (every statement of it) and each Step moves to the
// next row; values are read by column name.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

public class SQLiteQuery
{
    private readonly SqliteCommand command;
    private SqliteDataReader reader;

    public SQLiteQuery(SQLiteDB db, string query)
    {
        command = db.connection.CreateCommand();
        command.CommandText = query;
    }

    public void Bind(string value)
    {
        command.Parameters.Add(new SqliteParameter { Value = (object)value ?? DBNull.Value });
    }

    public bool Step()
    {
        if (reader == null)
        {
            reader = command.ExecuteReader();
        }
        return reader.Read();
    }

    /// <summary>NULL reads as 0.</summary>
    public int GetInteger(string field)
    {
        object value = reader[field];
        return value is DBNull ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    /// <summary>Any value as text; NULL reads as the empty string.</summary>
    public string GetUniversal(string field)
    {
        object value = reader[field];
        return value is DBNull ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public string[] GetFieldsName()
    {
        string[] names = new string[reader.FieldCount];
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = reader.GetName(i);
        }
        return names;
    }

    public void Release()
    {
        if (reader != null)
        {
            reader.Close();
        }
        command.Dispose();
    }
}
