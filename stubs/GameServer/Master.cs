// Stand-in for the game server's master data: the same SQL text the client ships
// (Generated/Table/SqliteQuery/CreateTable/*.txt, then Insert/*.txt) run into an in-memory SQLite database.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace EveryPang.GameServer
{
    /// <summary>One row of a master table, read by column name.</summary>
    public class Row
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string column]
        {
            get { object v; return _values.TryGetValue(column, out v) ? v : null; }
            set { _values[column] = value; }
        }

        public int I(string column)
        {
            object v = this[column];
            if (v == null || v is DBNull)
                return 0;
            if (v is string s)
            {
                double d;
                return double.TryParse(s, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out d) ? (int)d : 0;
            }
            return Convert.ToInt32(v, System.Globalization.CultureInfo.InvariantCulture);
        }

        public string S(string column)
        {
            object v = this[column];
            return v == null || v is DBNull ? string.Empty : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class Master : IDisposable
    {
        readonly SqliteConnection _db;
        readonly Dictionary<string, List<Row>> _cache = new Dictionary<string, List<Row>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Files that did not run, with the reason (shown in the server log).</summary>
        public readonly List<string> Problems = new List<string>();

        /// <summary>MST_CONFIG row 1 (the one the client reads), or an empty row; found once, after loading.</summary>
        public readonly Row Config;

        public Master(string dataRoot)
        {
            _db = new SqliteConnection("Data Source=:memory:");
            _db.Open();
            string root = Path.Combine(dataRoot ?? ".", "2_Etc", "MyData", "MyResources", "Generated", "Table", "SqliteQuery");
            RunFolder(Path.Combine(root, "CreateTable"));
            RunFolder(Path.Combine(root, "Insert"));
            Config = Find("MST_CONFIG", "id", 1) ?? Table("MST_CONFIG").FirstOrDefault() ?? new Row();
        }

        void RunFolder(string folder)
        {
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.txt").OrderBy(f => f, StringComparer.Ordinal))
            {
                try
                {
                    using (var cmd = _db.CreateCommand())
                    {
                        cmd.CommandText = File.ReadAllText(file);
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    Problems.Add(Path.GetFileName(file) + ": " + e.Message);
                }
            }
        }

        /// <summary>All rows of a table (empty when the table is not shipped).</summary>
        public IReadOnlyList<Row> Table(string name)
        {
            List<Row> rows;
            if (_cache.TryGetValue(name, out rows))
                return rows;
            rows = new List<Row>();
            try
            {
                using (var cmd = _db.CreateCommand())
                {
                    cmd.CommandText = "SELECT * FROM \"" + name.Replace("\"", "") + "\"";
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new Row();
                            for (int i = 0; i < reader.FieldCount; i++)
                                row[reader.GetName(i)] = reader.GetValue(i);
                            rows.Add(row);
                        }
                    }
                }
            }
            catch (SqliteException)
            {
                // table not shipped: no rows
            }
            _cache[name] = rows;
            return rows;
        }

        public IEnumerable<Row> Where(string table, string column, int value)
        {
            return Table(table).Where(r => r.I(column) == value);
        }

        public Row Find(string table, string column, int value)
        {
            return Where(table, column, value).FirstOrDefault();
        }

        public void Dispose()
        {
            _db.Dispose();
        }
    }
}
