// Stand-in for SQL Server: a data access on MariaDB that translates the T-SQL the mappers send.
using System;
using System.Data;
using System.Text.RegularExpressions;
using ElvoNex.Datenzugriff;
using MySqlConnector;

namespace SqlServerErsatz
{
    /// <summary>
    /// IDbZugriff on MariaDB: one connection, opened at the first command and kept open, so that
    /// temporary tables live as long as this object.
    /// </summary>
    public class MariaDbZugriff : IDbZugriff
    {
        private readonly MySqlConnection _Verbindung;

        public MariaDbZugriff(string verbindung)
        {
            _Verbindung = new MySqlConnection(verbindung);
        }

        public IDbCommand ErzeugeBefehl(string sqlStatement)
        {
            if (_Verbindung.State != ConnectionState.Open) { _Verbindung.Open(); }
            return new MySqlCommand(Uebersetze(sqlStatement), _Verbindung);
        }

        public IDataParameter ErzeugeParameter(string name, object wert)
        {
            return new MySqlParameter(name, wert ?? DBNull.Value);
        }

        /// <summary>
        /// Rewrites the T-SQL constructs the mappers use into MariaDB's dialect.
        /// </summary>
        public static string Uebersetze(string sql)
        {
            const RegexOptions Optionen = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            // CREATE TABLE ##t (...) followed by a statement on the next line
            sql = Regex.Replace(sql, @"CREATE\s+TABLE\s+##(\w+)\s*(\(.*?\))[ \t]*\r?\n", "CREATE TEMPORARY TABLE $1 $2;\n", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"##(\w+)", "$1");
            // IF NOT EXISTS(q) INSERT ...
            sql = Regex.Replace(sql, @"^\s*IF\s+NOT\s+EXISTS\s*\(([^()]*)\)\s*(INSERT\b.*?)\s*$",
                                "BEGIN NOT ATOMIC IF NOT EXISTS($1) THEN $2; END IF; END", Optionen);
            // UPDATE t SET s FROM t JOIN x ON c WHERE w
            sql = Regex.Replace(sql, @"^\s*UPDATE\s+\S+\s+SET\s+(.*?)\s+FROM\s+(\S+\s+JOIN\s+.*?)\s+WHERE\s+(.*)$",
                                "UPDATE $2 SET $1 WHERE $3", Optionen);
            sql = Regex.Replace(sql, @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bGETDATE\s*\(\s*\)", "NOW()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*SMALLINT\s*,\s*([^()]*?)\s*\)", "CAST($1 AS SIGNED)", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*TINYINT\s*,\s*([^()]*?)\s*\)", "CAST($1 AS UNSIGNED)", RegexOptions.IgnoreCase);
            return _UebersetzeTop(sql);
        }

        /// <summary>
        /// SELECT TOP n ... becomes SELECT ... LIMIT n, at the end of the statement or before the
        /// parenthesis that closes its subquery.
        /// </summary>
        private static string _UebersetzeTop(string sql)
        {
            Match treffer;
            while ((treffer = Regex.Match(sql, @"\bSELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase)).Success)
            {
                int anfang = treffer.Index + treffer.Length, ende = anfang, tiefe = 0;
                for (; ende < sql.Length; ende++)
                {
                    if (sql[ende] == '(') { tiefe++; }
                    else if (sql[ende] == ')' && tiefe-- == 0) { break; }
                }
                sql = sql.Substring(0, treffer.Index) + "SELECT " + sql.Substring(anfang, ende - anfang).TrimEnd()
                    + " LIMIT " + treffer.Groups[1].Value + " " + sql.Substring(ende);
            }
            return sql;
        }
    }
}
