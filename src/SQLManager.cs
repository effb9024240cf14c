/*
 * Saves the bag and the slot-puzzle layouts in an SQLite file, game.db, under
 * Application.persistentDataPath. Every public call opens a new connection through Open, which
 * creates the folder and both tables if they are missing. The call then runs its commands with
 * values bound as $0, $1 and so on, and disposes the connection. A layout is keyed by (opIndex,
 * level, scene). The items table holds one row for each copy, with that copy's remaining uses.
 */
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

/// <summary>
/// Saved game data in an SQLite file under Application.persistentDataPath: the bag and the layouts of
/// the slot puzzles.
/// </summary>
public class SQLManager
{
    static SQLManager instance;

    public static SQLManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SQLManager();
        }
        return instance;
    }

    SqliteConnection Open()
    {
        // Creating the folder does nothing when it already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        SqliteConnectionStringBuilder file = new SqliteConnectionStringBuilder();
        file.DataSource = Path.Combine(Application.persistentDataPath, "game.db");
        SqliteConnection connection = new SqliteConnection(file.ToString());
        connection.Open();
        // One command runs both CREATE statements, so every connection finds both tables in place.
        Command(connection, "CREATE TABLE IF NOT EXISTS putItemState (opIndex TEXT, level INTEGER, scene TEXT, state TEXT, PRIMARY KEY (opIndex, level, scene));"
            + "CREATE TABLE IF NOT EXISTS items (id INTEGER PRIMARY KEY AUTOINCREMENT, name TEXT, useTimes INTEGER)").ExecuteNonQuery();
        return connection;
    }

    static SqliteCommand Command(SqliteConnection connection, string sql, params object[] values)
    {
        SqliteCommand command = connection.CreateCommand();
        command.CommandText = sql;
        for (int i = 0; i < values.Length; i++)
        {
            // Each value is bound as "$" plus its position, matching the $0..$n placeholders in
            // the SQL.
            command.Parameters.AddWithValue("$" + i, values[i]);
        }
        return command;
    }

    public string GetPutItemState_canGet(string index, int level, string scene, string defValue)
    {
        using (SqliteConnection connection = Open())
        {
            object state = Command(connection, "SELECT state FROM putItemState WHERE opIndex = $0 AND level = $1 AND scene = $2", index, level, scene).ExecuteScalar();
            // With no saved row for that key, the caller's default layout is returned.
            return state == null ? defValue : (string)state;
        }
    }

    public void ChangePutItemState_canGet(string index, int level, string scene, string value)
    {
        using (SqliteConnection connection = Open())
        {
            // A row with the same (opIndex, level, scene) key is replaced, so each puzzle keeps
            // only its latest layout.
            Command(connection, "INSERT OR REPLACE INTO putItemState VALUES ($0, $1, $2, $3)", index, level, scene, value).ExecuteNonQuery();
        }
    }

    public void AddItem(string name, int count, int useTimes)
    {
        using (SqliteConnection connection = Open())
        {
            // Each copy is its own row; a count of 0 or below adds nothing.
            for (int i = 0; i < count; i++)
            {
                Command(connection, "INSERT INTO items (name, useTimes) VALUES ($0, $1)", name, useTimes).ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// Uses one copy of the item once; true when that copy is used up and gone.
    /// </summary>
    public bool UseItem(string name)
    {
        using (SqliteConnection connection = Open())
        {
            // The copy with the lowest id, the oldest one added, is used first.
            object id = Command(connection, "SELECT id FROM items WHERE name = $0 ORDER BY id LIMIT 1", name).ExecuteScalar();
            if (id == null)
            {
                return false;
            }
            Command(connection, "UPDATE items SET useTimes = useTimes - 1 WHERE id = $0", id).ExecuteNonQuery();
            // For example, a copy with useTimes 2 drops to 1 and nothing is deleted, so the call
            // returns false; the next call drops it to 0, deletes the row and returns true.
            return Command(connection, "DELETE FROM items WHERE id = $0 AND useTimes <= 0", id).ExecuteNonQuery() == 1;
        }
    }
}
