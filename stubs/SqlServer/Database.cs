// Stand-in for SQL Server: the SQLite side. Builds the database from the T-SQL schema script,
// rewrites the few T-SQL forms the site uses, runs statements and stored procedures, and works out
// the SQL Server type of every result column.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

// The SQL Server type of a result column. Kind: i int, l bigint, b bit, d decimal, f float,
// t datetime, s nvarchar, x varbinary. Len is in characters or bytes, -1 for (max).
class ColType
{
    /// <summary>
    /// Stored procedures are kept as text in a __procedures table, and their bodies run through the
    /// same Rewrite and Statement path as ad hoc batches. One lock makes every Database call run
    /// one at a time. LoadCatalog has to run again after tables are created, so that the declared
    /// types and the identity insert lists cover them.
    /// </summary>
    public char Kind;
    public int Len = -1;
    public byte Precision = 18, Scale;
}

class ResultSet
{
    public string[] Names;          // null when the statement returned no columns
    public ColType[] Types;
    public List<object[]> Rows = new List<object[]>();
    public long Count = -1;         // rows read or affected; -1 when there is no count to report
}

class SqlError : Exception
{
    public int Number;
    public SqlError(int number, string message) : base(message) { Number = number; }
}

class Database
{
    public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    readonly string path;
    readonly object gate = new object();
    Dictionary<string, string> declTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    Dictionary<string, string> insertColumns = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    public Database(string path, string schemaPath)
    {
        this.path = path;
        if (!File.Exists(path))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            try { CreateFromSchema(File.ReadAllText(schemaPath)); }
            catch { SqliteConnection.ClearAllPools(); File.Delete(path); throw; }
        }
        using (var c = Open()) LoadCatalog(c);
    }

    public SqliteConnection Open()
    {
        var c = new SqliteConnection("Data Source=" + path);
        c.Open();
        // GETDATE gives text in DateFormat and local time, not a datetime value, so a result
        // column holding only GETDATE() is typed nvarchar by FromValues, where SQL Server reports
        // datetime.
        c.CreateFunction("GETDATE", () => DateTime.Now.ToString(DateFormat, Inv), false);
        return c;
    }

    // Runs the schema script batch by batch (GO lines separate batches).
    void CreateFromSchema(string script)
    {
        using var c = Open();
        using var tx = c.BeginTransaction();
        // Procedure bodies are stored unchecked, so a syntax error in one shows only when the
        // procedure is called.
        Run(c, "CREATE TABLE __procedures (name TEXT PRIMARY KEY COLLATE NOCASE, params TEXT, body TEXT)");
        foreach (var raw in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            var batch = Regex.Replace(raw, @"^\s*--.*$", "", RegexOptions.Multiline).Trim();
            if (batch.Length == 0) continue;
            Match m;
            if ((m = Regex.Match(batch, @"^CREATE\s+TABLE\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?\s*\((.*)\)\s*;?$", RegexOptions.Singleline | RegexOptions.IgnoreCase)).Success)
                Run(c, TranslateTable(m.Groups[1].Value, m.Groups[2].Value));
            else if ((m = Regex.Match(batch, @"^CREATE\s+PROC(?:EDURE)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?(.*?)\bAS\b(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase)).Success)
            {
                var body = m.Groups[3].Value.Trim();
                var be = Regex.Match(body, @"^BEGIN\b(.*)\bEND\s*;?$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                if (be.Success) body = be.Groups[1].Value.Trim();
                var names = Regex.Matches(m.Groups[2].Value, @"@\w+").Select(x => x.Value.ToLowerInvariant());
                Run(c, "INSERT INTO __procedures VALUES ($n, $p, $b)", ("$n", m.Groups[1].Value), ("$p", string.Join(",", names)), ("$b", body));
            }
            else
            {
                LoadCatalog(c);
                Execute(c, batch, new Dictionary<string, object>(), new List<ResultSet>());
            }
        }
        tx.Commit();
    }

    static void Run(SqliteConnection c, string sql, params (string, object)[] args)
    {
        using var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
        cmd.ExecuteNonQuery();
    }

    // CREATE TABLE body in T-SQL -> SQLite. Declared type names are kept ((MAX) becomes (-1)) so the
    // result columns can be typed from them; IDENTITY becomes INTEGER PRIMARY KEY AUTOINCREMENT; CHECKs
    // stand for SQL Server's conversion and length errors.
    static string TranslateTable(string table, string body)
    {
        var parts = new List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i <= body.Length; i++)
        {
            if (i == body.Length || (body[i] == ',' && depth == 0)) { parts.Add(body.Substring(start, i - start).Trim()); start = i + 1; }
            else if (body[i] == '(') depth++;
            else if (body[i] == ')') depth--;
        }
        var cols = new List<string>();
        foreach (var part in parts)
        {
            var m = Regex.Match(part, @"^\[?(\w+)\]?\s+\[?(\w+)\]?\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?(.*)$", RegexOptions.Singleline);
            if (!m.Success || Regex.IsMatch(part, @"^(CONSTRAINT|PRIMARY|UNIQUE|FOREIGN|CHECK)\b", RegexOptions.IgnoreCase)) { cols.Add(part); continue; }
            string name = m.Groups[1].Value, type = m.Groups[2].Value.ToUpperInvariant(), rest = m.Groups[5].Value;
            // Seed and increment are dropped, so IDENTITY(100,5) still numbers rows from 1 in
            // steps of 1.
            if (Regex.IsMatch(rest, @"\bIDENTITY\b", RegexOptions.IgnoreCase)) { cols.Add(name + " INTEGER PRIMARY KEY AUTOINCREMENT"); continue; }
            string a1 = m.Groups[3].Value, a2 = m.Groups[4].Value;
            if (a1.Equals("MAX", StringComparison.OrdinalIgnoreCase)) a1 = "-1";
            var decl = type + (a1 == "" ? "" : "(" + a1 + (a2 == "" ? "" : "," + a2) + ")");
            rest = Regex.Replace(rest, @"(?<!NOT\s+)\bNULL\b", "", RegexOptions.IgnoreCase).Trim();
            var kind = KindOf(decl);
            string check = kind.Kind switch
            {
                'i' or 'l' => $"CONSTRAINT conv_int_{name} CHECK (typeof({name}) IN ('integer','real','null'))",
                'b' => $"CONSTRAINT conv_bit_{name} CHECK (typeof({name}) IN ('integer','real','null'))",
                'd' or 'f' => $"CONSTRAINT conv_numeric_{name} CHECK (typeof({name}) IN ('integer','real','null'))",
                't' => $"CONSTRAINT conv_datetime_{name} CHECK ({name} IS NULL OR datetime({name}) IS NOT NULL)",
                's' => "COLLATE NOCASE" + (kind.Len > 0 ? $" CONSTRAINT trunc_{name} CHECK (length({name}) <= {kind.Len})" : ""),
                'x' => kind.Len > 0 ? $"CONSTRAINT trunc_{name} CHECK (length({name}) <= {kind.Len})" : "",
                _ => ""
            };
            cols.Add($"{name} {decl} {rest} {check}".Trim());
        }
        return $"CREATE TABLE {table} (\n  {string.Join(",\n  ", cols)}\n)";
    }

    // Declared column types (table.column -> type) and, per table, the columns an INSERT without a
    // column list fills (all but the identity column).
    void LoadCatalog(SqliteConnection c)
    {
        var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var inserts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        var tables = new List<string>();
        using (var cmd = c.CreateCommand())
        {
            cmd.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' AND name <> '__procedures'";
            using var r = cmd.ExecuteReader();
            while (r.Read()) tables.Add(r.GetString(0));
        }
        foreach (var t in tables)
        {
            using var cmd = c.CreateCommand();
            cmd.CommandText = $"PRAGMA table_info([{t}])";
            using var r = cmd.ExecuteReader();
            var cols = new List<string>();
            bool identity = false;
            while (r.Read())
            {
                string col = r.GetString(1), type = r.GetString(2);
                types[t + "." + col] = type;
                if (r.GetInt64(5) == 1 && type == "INTEGER") identity = true; else cols.Add(col);
            }
            if (identity) inserts[t] = string.Join(", ", cols);
        }
        declTypes = types;
        insertColumns = inserts;
    }

    // The SQL Server type for a declared type name such as DECIMAL(18,2) or NVARCHAR(-1).
    public static ColType KindOf(string decl)
    {
        var m = Regex.Match(decl ?? "", @"^\s*(\w+)\s*(?:\(\s*(-?\d+)\s*(?:,\s*(\d+)\s*)?\))?");
        string name = m.Groups[1].Value.ToUpperInvariant();
        int a1 = m.Groups[2].Success ? int.Parse(m.Groups[2].Value, Inv) : -1;
        int a2 = m.Groups[3].Success ? int.Parse(m.Groups[3].Value, Inv) : 0;
        switch (name)
        {
            case "INT": case "INTEGER": case "SMALLINT": case "TINYINT": return new ColType { Kind = 'i' };
            case "BIGINT": return new ColType { Kind = 'l' };
            case "BIT": return new ColType { Kind = 'b' };
            case "DECIMAL": case "NUMERIC": return new ColType { Kind = 'd', Precision = (byte)(a1 > 0 ? a1 : 18), Scale = (byte)a2 };
            case "MONEY": return new ColType { Kind = 'd', Precision = 19, Scale = 4 };
            case "FLOAT": case "REAL": return new ColType { Kind = 'f' };
            case "DATETIME": case "SMALLDATETIME": case "DATE": case "DATETIME2": return new ColType { Kind = 't' };
            case "VARBINARY": case "BINARY": case "IMAGE": case "BLOB": return new ColType { Kind = 'x', Len = a1 > 0 && a1 <= 8000 ? a1 : -1 };
            default: return new ColType { Kind = 's', Len = a1 > 0 && a1 <= 4000 ? a1 : -1 };
        }
    }

    // Runs a T-SQL batch; each statement's result goes into results. Throws SqlError on failure
    // (results of statements before it stay in the list).
    public void Execute(SqliteConnection c, string sql, Dictionary<string, object> args, List<ResultSet> results)
    {
        // Statements from all connections run one at a time under this lock, unlike SQL Server,
        // which runs sessions concurrently.
        lock (gate)
        {
            foreach (var stmt in Rewrite(sql)) Statement(c, stmt, args, results);
        }
    }

    public void Procedure(SqliteConnection c, string name, Dictionary<string, object> args, List<ResultSet> results)
    {
        name = Regex.Replace(name, @"^.*\.|[\[\]]", "");
        string paramList, body;
        lock (gate)
        {
            using var cmd = c.CreateCommand();
            cmd.CommandText = "SELECT params, body FROM __procedures WHERE name = $n";
            cmd.Parameters.AddWithValue("$n", name);
            using var r = cmd.ExecuteReader();
            if (!r.Read()) throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
            paramList = r.GetString(0);
            body = r.GetString(1);
        }
        var bound = new Dictionary<string, object>(args);
        foreach (var p in paramList.Split(',', StringSplitOptions.RemoveEmptyEntries))
            if (!bound.ContainsKey(p)) bound[p] = DBNull.Value;
        Execute(c, body, bound, results);
    }

    // Splits a batch into statements and rewrites T-SQL forms SQLite lacks: parameter names folded to
    // lower case, + next to a string literal becomes ||, SET statements dropped, and an INSERT without
    // a column list into a table with an identity column gets the other columns named.
    List<string> Rewrite(string sql)
    {
        var stmts = new List<string>();
        var sb = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char ch = sql[i];
            if (ch == '\'' || ch == '"' || ch == '[')
            {
                char end = ch == '[' ? ']' : ch;
                int j = sql.IndexOf(end, i + 1);
                if (j < 0) j = sql.Length - 1;
                sb.Append(sql, i, j - i + 1);
                i = j;
            }
            else if (ch == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                int j = sql.IndexOf('\n', i);
                i = j < 0 ? sql.Length : j - 1;
            }
            else if (ch == '@' && i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_'))
            {
                int j = i + 1;
                while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_')) j++;
                sb.Append(sql.Substring(i, j - i).ToLowerInvariant());
                i = j - 1;
            }
            else if (ch == '+')
            {
                int k = sb.Length - 1;
                while (k >= 0 && char.IsWhiteSpace(sb[k])) k--;
                int j = i + 1;
                while (j < sql.Length && char.IsWhiteSpace(sql[j])) j++;
                bool literal = (k >= 0 && sb[k] == '\'') || (j < sql.Length && sql[j] == '\'');
                sb.Append(literal ? "||" : "+");
            }
            else if (ch == ';') { stmts.Add(sb.ToString()); sb.Clear(); }
            else sb.Append(ch);
        }
        stmts.Add(sb.ToString());
        var list = new List<string>();
        foreach (var s in stmts.Select(x => x.Trim()))
        {
            if (s.Length == 0) continue;
            // USE is dropped as well as SET, so the database never changes. A null stays in the
            // list so that each dropped statement still yields an empty result with no count.
            if (Regex.IsMatch(s, @"^(SET|USE)\s", RegexOptions.IgnoreCase)) { list.Add(null); continue; }
            var m = Regex.Match(s, @"^INSERT\s+(?:INTO\s+)?\[?(\w+)\]?\s+VALUES\b", RegexOptions.IgnoreCase);
            list.Add(m.Success && insertColumns.TryGetValue(m.Groups[1].Value, out var cols)
                ? $"INSERT INTO {m.Groups[1].Value} ({cols}) {s.Substring(m.Length - 6)}" : s);
        }
        return list;
    }

    void Statement(SqliteConnection c, string sql, Dictionary<string, object> args, List<ResultSet> results)
    {
        var rs = new ResultSet();
        results.Add(rs);
        if (sql == null) return;     // an ignored SET statement
        using var cmd = c.CreateCommand();
        cmd.CommandText = sql;
        foreach (Match m in Regex.Matches(Regex.Replace(sql, @"'[^']*'", ""), @"@\w+"))
        {
            if (cmd.Parameters.Contains(m.Value)) continue;
            if (!args.TryGetValue(m.Value, out var v)) throw new SqlError(137, $"Must declare the scalar variable \"{m.Value}\".");
            cmd.Parameters.AddWithValue(m.Value, ToSqlite(v));
        }
        try
        {
            using var r = cmd.ExecuteReader();
            if (r.FieldCount == 0) { rs.Count = r.RecordsAffected; return; }
            int n = r.FieldCount;
            rs.Names = new string[n];
            rs.Types = new ColType[n];
            var schema = r.GetSchemaTable();
            for (int i = 0; i < n; i++)
            {
                rs.Names[i] = r.GetName(i);
                var table = schema.Rows[i]["BaseTableName"] as string;
                var column = schema.Rows[i]["BaseColumnName"] as string;
                if (!string.IsNullOrEmpty(table) && declTypes.TryGetValue(table + "." + column, out var decl)) rs.Types[i] = KindOf(decl);
            }
            while (r.Read())
            {
                var row = new object[n];
                r.GetValues(row);
                rs.Rows.Add(row);
            }
            rs.Count = rs.Rows.Count;
            for (int i = 0; i < n; i++) rs.Types[i] ??= FromValues(rs.Rows, i);
        }
        catch (SqliteException e) { throw Translate(e); }
    }

    // Type of an expression column, from the values it holds.
    static ColType FromValues(List<object[]> rows, int i)
    {
        var values = rows.Select(r => r[i]).Where(v => v != null && v != DBNull.Value).ToList();
        // An expression column whose values are all NULL, or one from a result with no rows, is
        // reported as int, whatever type SQL Server would give it.
        if (values.Count == 0) return new ColType { Kind = 'i' };
        if (values.Any(v => v is string)) return new ColType { Kind = 's' };
        if (values.Any(v => v is byte[])) return new ColType { Kind = 'x' };
        if (values.Any(v => v is double)) return new ColType { Kind = 'f' };
        return new ColType { Kind = values.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? 'i' : 'l' };
    }

    /// <summary>
    /// Decimals are stored as double, so digits beyond double precision are rounded away, which SQL
    /// Server's decimal would keep.
    /// </summary>
    static object ToSqlite(object v) => v switch
    {
        null => DBNull.Value,
        DateTime d => d.ToString(DateFormat, Inv),
        bool b => b ? 1L : 0L,
        decimal d => (double)d,
        Guid g => g.ToString(),
        _ => v
    };

    // SQLite errors worded the way SQL Server words them.
    static SqlError Translate(SqliteException e)
    {
        var msg = e.Message.Replace("SQLite Error " + e.SqliteErrorCode + ": ", "").Trim('\'', ' ', '.');
        Match m;
        if (msg.Contains("CHECK constraint failed: trunc_")) return new SqlError(8152, "String or binary data would be truncated.");
        if ((m = Regex.Match(msg, @"CHECK constraint failed: conv_([a-z]+)_")).Success)
            return m.Groups[1].Value switch
            {
                "numeric" => new SqlError(8114, "Error converting data type nvarchar to numeric."),
                "datetime" => new SqlError(241, "Conversion failed when converting date and/or time from character string."),
                var t => new SqlError(245, $"Conversion failed when converting the nvarchar value to data type {t}.")
            };
        if ((m = Regex.Match(msg, @"no such table: (?:\w+\.)?(\S+)")).Success) return new SqlError(208, $"Invalid object name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(msg, @"no such column: (\S+)")).Success) return new SqlError(207, $"Invalid column name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(msg, "near \"(.*)\": syntax error")).Success) return new SqlError(102, $"Incorrect syntax near '{m.Groups[1].Value}'.");
        if (msg.Contains("syntax error") || msg.Contains("incomplete input")) return new SqlError(102, "Incorrect syntax near the end of the statement.");
        // Every UNIQUE failure, from a primary key or a unique constraint alike, gets number 2627
        // and a message naming a PRIMARY KEY.
        if (msg.StartsWith("UNIQUE constraint failed")) return new SqlError(2627, "Violation of PRIMARY KEY constraint. Cannot insert duplicate key. (" + msg + ")");
        if ((m = Regex.Match(msg, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
            return new SqlError(515, $"Cannot insert the value NULL into column '{m.Groups[2].Value}', table '{m.Groups[1].Value}'; column does not allow nulls.");
        return new SqlError(50000, msg);
    }
}
