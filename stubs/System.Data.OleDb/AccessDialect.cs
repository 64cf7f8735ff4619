// Stand-in part: turns the Access (Jet) SQL the desktop tools send into SQLite SQL, and maps
// the declared column types of the app database to the CLR types the tools cast to.
// BCL only (C# 7.3), so the net48 AppBuilder can link this same file over its own SQLite provider.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public static class AccessDialect
    {
        static readonly Regex TokenPattern = new Regex(
            @"\G(?:(?<s>'(?:[^']|'')*'|""(?:[^""]|"""")*"")|(?<b>\[[^\]]*\])|(?<g>\{(?:guid\s*)?'?[0-9A-Fa-f]{8}(?:-[0-9A-Fa-f]{4}){3}-[0-9A-Fa-f]{12}'?\})" +
            @"|(?<d>#[^#'\r\n]{4,30}#)|(?<w>[A-Za-z_][A-Za-z0-9_]*)|(?<n>\d+(?:\.\d*)?(?:[eE][-+]?\d+)?)|(?<ws>\s+)|(?<op><>|<=|>=|.))",
            RegexOptions.Singleline | RegexOptions.IgnoreCase);

        static readonly string[] AccessDateFormats =
        {
            "MM-dd-yyyy HH:mm:ss", "M/d/yyyy H:mm:ss", "M/d/yyyy h:mm:ss tt", "M/d/yyyy", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd"
        };

        const string IsoDate = "yyyy-MM-dd HH:mm:ss";

        class Token
        {
            public string Kind;
            public string Text;
        }

        /// <summary>
        /// Rewrites one Access statement for SQLite. columnTypes maps column names (any case) to
        /// their declared types; it tells which '+' joins text and which '= -1' means true.
        /// </summary>
        public static string Translate(string sql, IDictionary<string, string> columnTypes)
        {
            List<Token> tokens = Tokenize(sql);
            List<Token> words = tokens.FindAll(t => t.Kind != "ws");
            if (words.Count > 0 && IsWord(words[0], "USE"))
            {
                return "SELECT 0 WHERE 0";
            }

            bool inSet = false;
            // one entry per open parenthesis: the TOP count to close there, or null
            Stack<string> scopes = new Stack<string>();
            string outerLimit = null;
            StringBuilder output = new StringBuilder();

            for (int i = 0; i < tokens.Count; i++)
            {
                Token token = tokens[i];
                int prev = Neighbour(tokens, i, -1);
                int next = Neighbour(tokens, i, 1);

                if (token.Kind == "g")
                {
                    // Jet reads a {guid {...}} literal as a GUID value, but this stub writes the
                    // GUID's digits as lowercase quoted text.
                    output.Append("'" + Regex.Match(token.Text, "[0-9A-Fa-f]{8}-[-0-9A-Fa-f]{27}").Value.ToLowerInvariant() + "'");
                }
                else if (token.Kind == "d")
                {
                    // Jet reads #...# as a date value, but this stub writes quoted ISO text and
                    // always includes the time. For example, #1/2/2020# matches "M/d/yyyy" and
                    // becomes '2020-01-02 00:00:00'.
                    output.Append("'" + ParseDate(token.Text.Trim('#')).ToString(IsoDate, CultureInfo.InvariantCulture) + "'");
                }
                else if (token.Kind == "s" && token.Text[0] == '\'')
                {
                    string inner = token.Text.Substring(1, token.Text.Length - 2);
                    DateTime date;
                    if (Regex.IsMatch(inner, @"^\d{1,2}[-/]\d{1,2}[-/]\d{4} \d{1,2}:\d{2}(:\d{2})?( [AP]M)?$") && TryParseDate(inner, out date))
                    {
                        output.Append("'" + date.ToString(IsoDate, CultureInfo.InvariantCulture) + "'");
                    }
                    else
                    {
                        output.Append(token.Text);
                    }
                }
                else if (token.Kind == "w" && IsWord(token, "TOP") && prev >= 0 && (IsWord(tokens[prev], "SELECT") || IsWord(tokens[prev], "DISTINCT")) && next >= 0 && tokens[next].Kind == "n")
                {
                    // Jet's TOP n also returns any rows that tie with the last one on the ORDER BY
                    // values, but the LIMIT this stub writes for it stops at exactly n rows.
                    if (scopes.Count == 0)
                    {
                        outerLimit = tokens[next].Text;
                    }
                    else
                    {
                        scopes.Pop();
                        scopes.Push(tokens[next].Text);
                    }
                    i = next;
                }
                else if (token.Kind == "w" && IsWord(token, "DISTINCTROW"))
                {
                    // Jet's DISTINCTROW drops rows that repeat across all fields of the source
                    // tables, while DISTINCT drops repeated output rows, so the results differ
                    // when a query selects only some fields.
                    output.Append("DISTINCT");
                }
                else if (token.Text == "(")
                {
                    scopes.Push(null);
                    output.Append(token.Text);
                }
                else if (token.Text == ")")
                {
                    string limit = scopes.Count > 0 ? scopes.Pop() : null;
                    if (limit != null)
                    {
                        output.Append(" LIMIT " + limit);
                    }
                    output.Append(token.Text);
                }
                else if (token.Text == "+" && (IsText(tokens, prev, columnTypes) || IsText(tokens, next, columnTypes)))
                {
                    output.Append("||");
                }
                else if ((token.Text == "=" || token.Text == "<>") && prev >= 0 && IsBoolColumn(tokens[prev], columnTypes)
                    && next >= 0 && tokens[next].Text == "-" && Neighbour(tokens, next, 1) >= 0 && tokens[Neighbour(tokens, next, 1)].Text == "1")
                {
                    // Access stores true as -1; here true is stored as 1, and any non-zero counts as true.
                    if (inSet && scopes.Count == 0)
                    {
                        output.Append("= 1");
                    }
                    else
                    {
                        output.Append(token.Text == "=" ? "<> 0" : "= 0");
                    }
                    i = Neighbour(tokens, next, 1);
                }
                else
                {
                    if (token.Kind == "w" && scopes.Count == 0)
                    {
                        if (IsWord(token, "SET"))
                        {
                            inSet = true;
                        }
                        else if (IsWord(token, "WHERE"))
                        {
                            inSet = false;
                        }
                    }
                    output.Append(token.Text);
                }
            }

            if (outerLimit != null)
            {
                string text = output.ToString().TrimEnd();
                bool semicolon = text.EndsWith(";");
                return text.TrimEnd(';') + " LIMIT " + outerLimit + (semicolon ? ";" : "");
            }
            return output.ToString();
        }

        /// <summary>
        /// The CLR type a declared column type is returned as; null when the type is not known
        /// (an expression), in which case values pass through as SQLite gives them.
        /// </summary>
        public static Type ClrType(string declaredType)
        {
            string type = (declaredType ?? "").Trim().ToUpperInvariant();
            int paren = type.IndexOf('(');
            if (paren >= 0)
            {
                type = type.Substring(0, paren).Trim();
            }
            switch (type)
            {
                case "GUID": case "UNIQUEIDENTIFIER":
                    return typeof(Guid);
                case "BIT": case "YESNO": case "BOOLEAN": case "LOGICAL":
                    return typeof(bool);
                case "SINGLE": case "FLOAT4": case "REAL4":
                    return typeof(float);
                // OleDb returns Jet CURRENCY, DECIMAL and NUMERIC columns as decimal, but this
                // stub returns them as double.
                case "DOUBLE": case "FLOAT": case "REAL": case "NUMERIC": case "DECIMAL": case "CURRENCY":
                    return typeof(double);
                case "DATETIME": case "DATE": case "TIME":
                    return typeof(DateTime);
                // Jet's SHORT and SMALLINT are 16-bit and OleDb returns them as Int16, but this
                // stub returns them as int, like LONG.
                case "INTEGER": case "INT": case "LONG": case "SMALLINT": case "SHORT": case "COUNTER": case "AUTOINCREMENT":
                    return typeof(int);
                case "BYTE": case "TINYINT":
                    return typeof(byte);
                case "TEXT": case "MEMO": case "VARCHAR": case "CHAR": case "LONGTEXT": case "NVARCHAR": case "STRING":
                    return typeof(string);
                case "BLOB": case "BINARY": case "VARBINARY": case "LONGBINARY": case "OLEOBJECT":
                    return typeof(byte[]);
            }
            return null;
        }

        /// <summary>
        /// Converts a value as SQLite stores it into the CLR type of the declared column type.
        /// </summary>
        public static object ToClr(object value, string declaredType)
        {
            Type type = ClrType(declaredType);
            if (value == null || value is DBNull || type == null || type.IsInstanceOfType(value))
            {
                return value ?? DBNull.Value;
            }
            if (type == typeof(Guid))
            {
                byte[] bytes = value as byte[];
                return bytes != null && bytes.Length == 16 ? new Guid(bytes) : new Guid(Convert.ToString(value, CultureInfo.InvariantCulture).Trim('{', '}'));
            }
            if (type == typeof(bool))
            {
                string text = value as string;
                return text != null ? (text.Equals("true", StringComparison.OrdinalIgnoreCase) || (text != "0" && text != "" && !text.Equals("false", StringComparison.OrdinalIgnoreCase))) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            }
            if (type == typeof(DateTime))
            {
                return value is string ? ParseDate((string)value) : new DateTime(1899, 12, 30).AddDays(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            if (type == typeof(string))
            {
                return value is double ? ((double)value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            if (type == typeof(byte[]))
            {
                return Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads every table's column names and declared types from an open SQLite connection.
        /// </summary>
        public static Dictionary<string, string> ReadColumnTypes(IDbConnection connection)
        {
            Dictionary<string, string> types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string> tables = new List<string>();
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT name FROM sqlite_master WHERE type = 'table'";
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        tables.Add(reader.GetString(0));
                    }
                }
            }
            foreach (string table in tables)
            {
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = "PRAGMA table_info([" + table + "])";
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            types[reader.GetString(1)] = reader.IsDBNull(2) ? "" : reader.GetString(2);
                        }
                    }
                }
            }
            return types;
        }

        /// <summary>
        /// The file a Jet connection string names in Data Source.
        /// </summary>
        public static string DataSource(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0 && part.Substring(0, equals).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    return part.Substring(equals + 1).Trim().Trim('"');
                }
            }
            return null;
        }

        static DateTime ParseDate(string text)
        {
            DateTime date;
            if (!TryParseDate(text, out date))
            {
                throw new FormatException("Not a date: " + text);
            }
            return date;
        }

        static bool TryParseDate(string text, out DateTime date)
        {
            // Month first, as Jet reads dates (Locale Identifier 1033); a day over 12 in front is taken day first.
            return DateTime.TryParseExact(text.Trim(), AccessDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date)
                || DateTime.TryParseExact(text.Trim(), new[] { "dd-MM-yyyy HH:mm:ss", "d/M/yyyy H:mm:ss", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        static List<Token> Tokenize(string sql)
        {
            List<Token> tokens = new List<Token>();
            int position = 0;
            while (position < sql.Length)
            {
                Match match = TokenPattern.Match(sql, position);
                string kind = "op";
                foreach (string name in new[] { "s", "b", "g", "d", "w", "n", "ws" })
                {
                    if (match.Groups[name].Success)
                    {
                        kind = name;
                        break;
                    }
                }
                tokens.Add(new Token { Kind = kind, Text = match.Value });
                position += match.Length;
            }
            return tokens;
        }

        static int Neighbour(List<Token> tokens, int index, int step)
        {
            for (int i = index + step; i >= 0 && i < tokens.Count; i += step)
            {
                if (tokens[i].Kind != "ws")
                {
                    return i;
                }
            }
            return -1;
        }

        static bool IsWord(Token token, string word)
        {
            return token.Kind == "w" && token.Text.Equals(word, StringComparison.OrdinalIgnoreCase);
        }

        static string ColumnType(Token token, IDictionary<string, string> columnTypes)
        {
            string type;
            string name = token.Kind == "b" ? token.Text.Trim('[', ']') : token.Text;
            return (token.Kind == "w" || token.Kind == "b") && columnTypes != null && columnTypes.TryGetValue(name, out type) ? type : null;
        }

        static bool IsText(List<Token> tokens, int index, IDictionary<string, string> columnTypes)
        {
            return index >= 0 && (tokens[index].Kind == "s" || ClrType(ColumnType(tokens[index], columnTypes)) == typeof(string));
        }

        static bool IsBoolColumn(Token token, IDictionary<string, string> columnTypes)
        {
            return ClrType(ColumnType(token, columnTypes)) == typeof(bool);
        }
    }
}
