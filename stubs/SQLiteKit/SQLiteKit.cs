// Stands in for SQLiteKit (SQLiteDB, SQLiteQuery; global namespace): a replacement handing to
// Microsoft.Data.Sqlite. Values read as SQLite's own column functions read them: NULL gives 0 / 0.0 / null.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

public class SQLiteDB
{
    internal SqliteConnection mConnection;
    string mTempFile;

    public void Open(string path)
    {
        Close();
        var builder = new SqliteConnectionStringBuilder { DataSource = path, Pooling = false };
        mConnection = new SqliteConnection(builder.ToString());
        mConnection.Open();
    }

    // Opens a database handed over as a stream: its bytes go to a temporary file, removed by Close.
    public void OpenStream(string name, Stream stream)
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-" + Path.GetFileName(name));
        if (stream.CanSeek)
        {
            stream.Position = 0;
        }
        using (var fs = File.Create(file))
        {
            stream.CopyTo(fs);
        }
        Open(file);
        mTempFile = file;
    }

    public void Close()
    {
        if (mConnection != null)
        {
            mConnection.Dispose();
            mConnection = null;
        }
        if (mTempFile != null)
        {
            File.Delete(mTempFile);
            mTempFile = null;
        }
    }
}

public class SQLiteQuery
{
    SqliteCommand mCommand;
    SqliteDataReader mReader;

    public SQLiteQuery(SQLiteDB db, string query)
    {
        mCommand = db.mConnection.CreateCommand();
        mCommand.CommandText = query;
    }

    // The first call runs the statement; each call moves to the next row, false when none is left.
    public bool Step()
    {
        if (mReader == null)
        {
            mReader = mCommand.ExecuteReader();
        }
        return mReader.Read();
    }

    public void Release()
    {
        if (mReader != null)
        {
            mReader.Dispose();
            mReader = null;
        }
        if (mCommand != null)
        {
            mCommand.Dispose();
            mCommand = null;
        }
    }

    public int GetInteger(string field)
    {
        int i = mReader.GetOrdinal(field);
        return mReader.IsDBNull(i) ? 0 : unchecked((int)mReader.GetInt64(i));
    }

    public double GetDouble(string field)
    {
        int i = mReader.GetOrdinal(field);
        return mReader.IsDBNull(i) ? 0.0 : mReader.GetDouble(i);
    }

    public string GetString(string field)
    {
        int i = mReader.GetOrdinal(field);
        return mReader.IsDBNull(i) ? null : mReader.GetString(i);
    }
}
