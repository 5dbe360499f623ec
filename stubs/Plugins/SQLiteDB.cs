// Stands in for SQLiteDB, the database handle of the Unity SQLite plug-in: one connection to a
// database file through Mono.Data.Sqlite.
using Mono.Data.Sqlite;

public class SQLiteDB
{
    internal SqliteConnection connection;

    public void Open(string path)
    {
        connection = new SqliteConnection("Data Source=" + path);
        connection.Open();
    }

    public void Close()
    {
        connection.Close();
    }
}
