// Stand-in for the database of the SQL Server that 036 uses (Server.cs speaks to the client): its tables, kept in memory
// while the server runs, and only the statements 036 and the client's column list send: CREATE TABLE (uniqueidentifier,
// bit, int, bigint, numeric, varchar; not null, primary key, default), DROP TABLE, INSERT ... VALUES (@parameters),
// SELECT * FROM T [WHERE column='text' or @parameter], DELETE FROM T WHERE column=@parameter and sys.sp_columns_managed (its TABLE_NAME and COLUMN_NAME), with SQL Server's
// error numbers where it refuses them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// Database matches each statement against regular expressions and runs it on in-memory tables,
    /// reporting refusals with SqlError. Unlike SqlClient's SqlError, which is not an exception and
    /// arrives in a SqlException's Errors collection, this SqlError is thrown directly.
    /// </summary>
    public class SqlError : Exception
    {
        public readonly int Number;
        public readonly byte Class;

        public SqlError(int pNumber, byte pClass, string pMessage) : base(pMessage)
        {
            Number = pNumber;
            Class = pClass;
        }
    }

    public class Database
    {
        public class Column
        {
            public string Name, Type;
            /// <summary>Characters of a VARCHAR (-1: MAX); digits and decimals of a NUMERIC.</summary>
            public int Length, Precision, Scale;
            public bool NotNull, Key;
            public object Default;
        }

        class Table
        {
            public string Name;
            public List<Column> Columns = new List<Column>();
            public List<object[]> Rows = new List<object[]>();

            public int IndexOf(string pName)
            {
                int lIndex = Columns.FindIndex(c => c.Name.Equals(pName, StringComparison.OrdinalIgnoreCase));
                if (lIndex < 0) throw new SqlError(207, 16, "Invalid column name '" + pName + "'.");
                return lIndex;
            }
        }

        /// <summary>Rows of a query (Columns set), else the count of rows a statement changed (-1: none counted).</summary>
        public class Result
        {
            public List<Column> Columns;
            public List<object[]> Rows;
            public int Count = -1;
        }

        readonly Dictionary<string, Table> cTables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);

        public Result Run(string pSql, Dictionary<string, object> pParameters)
        {
            lock (cTables)
            {
                Match lMatch;
                if ((lMatch = Statement(pSql, @"CREATE\s+TABLE\s+(\w+)\s*\((.*)\)")).Success) return Create(lMatch.Groups[1].Value, lMatch.Groups[2].Value);
                if ((lMatch = Statement(pSql, @"DROP\s+TABLE\s+(\w+)")).Success)
                {
                    if (!cTables.Remove(lMatch.Groups[1].Value))
                        throw new SqlError(3701, 11, "Cannot drop the table '" + lMatch.Groups[1].Value + "', because it does not exist or you do not have permission.");
                    return new Result();
                }
                if ((lMatch = Statement(pSql, @"INSERT\s+INTO\s+(\w+)\s*\(([^)]*)\)\s*VALUES\s*\(([^)]*)\)")).Success)
                    return Insert(Find(lMatch.Groups[1].Value), lMatch.Groups[2].Value.Split(','), lMatch.Groups[3].Value.Split(','), pParameters);
                if ((lMatch = Statement(pSql, @"SELECT\s+\*\s+FROM\s+(\w+)(?:\s+WHERE\s+(\w+)\s*=\s*(?:'([^']*)'|(@\w+)))?")).Success)
                {
                    Table lTable = Find(lMatch.Groups[1].Value);
                    List<object[]> lRows = lTable.Rows;
                    if (lMatch.Groups[2].Success)
                    {
                        int lIndex = lTable.IndexOf(lMatch.Groups[2].Value);
                        object lValue = To(lTable.Columns[lIndex], lMatch.Groups[3].Success ? lMatch.Groups[3].Value : Parameter(pParameters, lMatch.Groups[4].Value));
                        lRows = lRows.Where(r => Same(r[lIndex], lValue)).ToList();
                    }
                    return new Result { Columns = lTable.Columns, Rows = new List<object[]>(lRows) };
                }
                if ((lMatch = Statement(pSql, @"DELETE\s+FROM\s+(\w+)\s+WHERE\s+(\w+)\s*=\s*(@\w+)")).Success)
                {
                    Table lTable = Find(lMatch.Groups[1].Value);
                    int lIndex = lTable.IndexOf(lMatch.Groups[2].Value);
                    object lValue = To(lTable.Columns[lIndex], Parameter(pParameters, lMatch.Groups[3].Value));
                    return new Result { Count = lTable.Rows.RemoveAll(r => Same(r[lIndex], lValue)) };
                }
                // All arguments are ignored, and every column of every table comes back. SQL
                // Server's procedure filters by its table and column parameters and also returns
                // catalog, schema, position and type columns.
                if ((lMatch = Statement(pSql, @"EXEC\s+sys\.sp_columns_managed\b.*")).Success)
                {
                    Result lColumns = new Result { Columns = new List<Column> { new Column { Name = "TABLE_NAME", Type = "VARCHAR" }, new Column { Name = "COLUMN_NAME", Type = "VARCHAR" } } };
                    lColumns.Rows = cTables.SelectMany(t => t.Value.Columns.Select(c => new object[] { t.Key, c.Name })).ToList();
                    return lColumns;
                }
                throw new SqlError(50000, 16, "The SQL Server stand-in does not run this statement: " + pSql);
            }
        }

        static Match Statement(string pSql, string pPattern)
        {
            return Regex.Match(pSql, @"^\s*" + pPattern + @"\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        Table Find(string pName)
        {
            Table lTable;
            if (!cTables.TryGetValue(pName, out lTable)) throw new SqlError(208, 16, "Invalid object name '" + pName + "'.");
            return lTable;
        }

        Result Create(string pName, string pColumns)
        {
            if (cTables.ContainsKey(pName)) throw new SqlError(2714, 16, "There is already an object named '" + pName + "' in the database.");
            Table lTable = new Table { Name = pName };
            // Commas inside a type's parentheses do not part columns; an empty part before ")" is passed over, as SQL Server does.
            foreach (string lPart in Regex.Split(pColumns, @",(?![^(]*\))"))
            {
                if (lPart.Trim() == "") continue;
                Match lMatch = Regex.Match(lPart.Trim(), @"^(\w+)\s+(\w+)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?(.*)$", RegexOptions.Singleline);
                if (!lMatch.Success) throw new SqlError(102, 15, "Incorrect syntax near '" + lPart.Trim() + "'.");
                Column lColumn = new Column { Name = lMatch.Groups[1].Value, Type = lMatch.Groups[2].Value.ToUpperInvariant() };
                string lSize = lMatch.Groups[3].Value, lRest = lMatch.Groups[5].Value;
                if (lTable.Columns.Exists(c => c.Name.Equals(lColumn.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new SqlError(2705, 16, "Column names in each table must be unique. Column name '" + lColumn.Name + "' in table '" + pName + "' is specified more than once.");
                if (lColumn.Type == "DECIMAL") lColumn.Type = "NUMERIC";
                // NVARCHAR is kept as VARCHAR here, so its column reports VARCHAR, while SQL
                // Server keeps the column as nvarchar.
                if (lColumn.Type == "NVARCHAR") lColumn.Type = "VARCHAR";
                if (lColumn.Type == "NUMERIC")
                {
                    lColumn.Precision = lSize == "" ? 18 : int.Parse(lSize);
                    lColumn.Scale = lMatch.Groups[4].Value == "" ? 0 : int.Parse(lMatch.Groups[4].Value);
                }
                else if (lColumn.Type == "VARCHAR") lColumn.Length = lSize == "" ? 1 : lSize.ToUpperInvariant() == "MAX" ? -1 : int.Parse(lSize);
                else if (lColumn.Type != "UNIQUEIDENTIFIER" && lColumn.Type != "BIT" && lColumn.Type != "INT" && lColumn.Type != "BIGINT")
                    throw new SqlError(50000, 16, "The SQL Server stand-in holds no column of type " + lMatch.Groups[2].Value + ".");
                lColumn.Key = Regex.IsMatch(lRest, @"\bprimary\s+key\b", RegexOptions.IgnoreCase);
                lColumn.NotNull = lColumn.Key || Regex.IsMatch(lRest, @"\bnot\s+null\b", RegexOptions.IgnoreCase);
                // A default is read only up to its first quote, space or closing parenthesis, so
                // DEFAULT ('a b') stores "a", and a function such as NEWID() is converted as text
                // instead of being evaluated for each row as SQL Server does.
                Match lDefault = Regex.Match(lRest, @"\bdefault\s+\(*'?([^'\s)]*)", RegexOptions.IgnoreCase);
                if (lDefault.Success) lColumn.Default = To(lColumn, lDefault.Groups[1].Value);
                lTable.Columns.Add(lColumn);
            }
            cTables[pName] = lTable;
            return new Result();
        }

        static object Parameter(Dictionary<string, object> pParameters, string pName)
        {
            object lValue;
            if (!pParameters.TryGetValue(pName, out lValue)) throw new SqlError(137, 15, "Must declare the scalar variable \"" + pName + "\".");
            return lValue;
        }

        static Result Insert(Table pTable, string[] pNames, string[] pValues, Dictionary<string, object> pParameters)
        {
            if (pNames.Length != pValues.Length)
                throw new SqlError(pNames.Length > pValues.Length ? 109 : 110, 15, "There are " + (pNames.Length > pValues.Length ? "more" : "fewer")
                    + " columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
            object[] lRow = pTable.Columns.Select(c => c.Default).ToArray();
            HashSet<int> lGiven = new HashSet<int>();
            for (int i = 0; i < pNames.Length; i++)
            {
                int lIndex = pTable.IndexOf(pNames[i].Trim());
                if (!lGiven.Add(lIndex))
                    throw new SqlError(264, 16, "The column name '" + pNames[i].Trim() + "' is specified more than once in the SET clause or column list of an INSERT. A column cannot be assigned more than one value in the same clause.");
                lRow[lIndex] = To(pTable.Columns[lIndex], Parameter(pParameters, pValues[i].Trim()));
            }
            for (int i = 0; i < lRow.Length; i++)
            {
                Column lColumn = pTable.Columns[i];
                if (lRow[i] == null && lColumn.NotNull)
                    throw new SqlError(515, 16, "Cannot insert the value NULL into column '" + lColumn.Name + "', table '" + pTable.Name + "'; column does not allow nulls. INSERT fails.");
                // Each key column is checked on its own, so with two key columns, a row that
                // repeats only one of them is refused here, whereas SQL Server refuses only when
                // the whole key is repeated. SQL Server also gives its constraint a generated
                // name, not "PK_" plus the table name.
                if (lColumn.Key && pTable.Rows.Exists(r => Same(r[i], lRow[i])))
                    throw new SqlError(2627, 14, "Violation of PRIMARY KEY constraint 'PK_" + pTable.Name + "'. Cannot insert duplicate key in object 'dbo." + pTable.Name
                        + "'. The duplicate key value is (" + lRow[i] + ").");
            }
            pTable.Rows.Add(lRow);
            return new Result { Count = 1 };
        }

        static bool Same(object pValue1, object pValue2)
        {
            // Text compares without case, as SQL Server's default collation does, but trailing
            // spaces count here, while SQL Server ignores them in '=' ('ab' equals 'ab ').
            return pValue1 is string ? string.Equals((string)pValue1, pValue2 as string, StringComparison.OrdinalIgnoreCase) : Equals(pValue1, pValue2);
        }

        public static decimal Power(int pExponent)
        {
            decimal lPower = 1;
            for (int i = 0; i < pExponent; i++) lPower *= 10;
            return lPower;
        }

        /// <summary>The value converted to the column's type, as SQL Server converts it on INSERT and in a comparison.</summary>
        static object To(Column pColumn, object pValue)
        {
            if (pValue == null || pValue is DBNull) return null;
            try
            {
                switch (pColumn.Type)
                {
                    case "UNIQUEIDENTIFIER":
                        return pValue is Guid ? pValue : new Guid((string)pValue);
                    case "BIT":
                        if (!(pValue is string)) return Convert.ToDecimal(pValue, CultureInfo.InvariantCulture) != 0;
                        string lText = ((string)pValue).Trim();
                        return lText == "1" || lText.Equals("true", StringComparison.OrdinalIgnoreCase) ? true
                            : lText == "0" || lText.Equals("false", StringComparison.OrdinalIgnoreCase) ? false : throw new FormatException();
                    case "INT":
                        return (int)decimal.Truncate(Convert.ToDecimal(pValue, CultureInfo.InvariantCulture));
                    case "BIGINT":
                        return (long)decimal.Truncate(Convert.ToDecimal(pValue, CultureInfo.InvariantCulture));
                    case "NUMERIC":
                        decimal lNumber = Math.Round(Convert.ToDecimal(pValue, CultureInfo.InvariantCulture), pColumn.Scale, MidpointRounding.AwayFromZero);
                        if (Math.Abs(lNumber) >= Power(pColumn.Precision - pColumn.Scale))
                            throw new SqlError(8115, 16, "Arithmetic overflow error converting " + TypeName(pValue) + " to data type numeric.");
                        return lNumber;
                    default:
                        string lString = pValue is bool ? ((bool)pValue ? "1" : "0") : Convert.ToString(pValue, CultureInfo.InvariantCulture);
                        if (pColumn.Length >= 0 && lString.Length > pColumn.Length) throw new SqlError(8152, 16, "String or binary data would be truncated.");
                        return lString;
                }
            }
            catch (SqlError) { throw; }
            catch (Exception) { throw new SqlError(8114, 16, "Error converting data type " + TypeName(pValue) + " to " + pColumn.Type.ToLowerInvariant() + "."); }
        }

        static string TypeName(object pValue)
        {
            return pValue is Guid ? "uniqueidentifier" : pValue is double || pValue is float ? "float" : pValue is long ? "bigint" : pValue is int ? "int"
                : pValue is bool ? "bit" : pValue is decimal ? "numeric" : "nvarchar";
        }
    }
}
