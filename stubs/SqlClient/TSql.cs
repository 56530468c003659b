// Stand-in for SQL Server's dialect, part of the System.Data.SqlClient stand-in over MariaDB: rewrites the T-SQL that
// the module holds into MariaDB SQL at execution time, one statement at a time.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    internal static class TSql
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;
        private const string Parens = @"\((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!))\)";
        // One operand of a + chain: a string literal (kept aside as \u0001n\u0002), a parameter, a name or a call.
        private const string Term = @"(?:\u0001\d+\u0002|@\w+|`\w+`|\w+(?:\.\w+)*(?:\s*" + Parens + ")?)";
        private static readonly Regex Literal = new Regex(@"N?'((?:[^']|'')*)'", Options);
        private static readonly Regex Chain = new Regex("(?<t>" + Term + @")(?:\s*\+\s*(?<t>" + Term + "))+", Options);
        private static readonly Regex StringTerm = new Regex(@"^(?:\u0001|CHAR\(|CONCAT\(|CAST\(.*\bAS CHAR\)$)", Options);
        private static readonly Regex If = new Regex(@"^IF\s+(?<c>(?:[^()]|" + Parens + @")+?)\s+(?<s>(?:INSERT|UPDATE|DELETE|SELECT)\b.*)$", Options);
        private static readonly Regex Top = new Regex(@"^SELECT\s+TOP\s*\(?\s*(\d+)\s*\)?\s+(.*)$", Options);
        private static readonly (Regex, string)[] Rules =
        {
            (new Regex(@"\[(\w+)\]", Options), "`$1`"),
            (new Regex(@"\bISNULL\s*\(", Options), "IFNULL("),
            (new Regex(@"\bGETDATE\s*\(\s*\)", Options), "NOW(3)"),
            (new Regex(@"\bSCOPE_IDENTITY\s*\(\s*\)", Options), "LAST_INSERT_ID()"),
            (new Regex(@"\bAS\s+nvarchar\s*\(\s*max\s*\)", Options), "AS CHAR"),
            (new Regex(@"\bAS\s+int\b", Options), "AS SIGNED"),
            // MariaDB's CHAR(n) gives bytes unless told a character set.
            (new Regex(@"\bCHAR\s*\(\s*(\d+)\s*\)", Options), "CHAR($1 USING utf8mb4)"),
        };

        /// <summary>
        /// The command's statements (split at ';') in MariaDB SQL. A T-SQL "IF cond statement" comes back as its
        /// condition and its statement; the caller evaluates the condition, with @@ROWCOUNT still to fill in.
        /// </summary>
        internal static List<(string If, string Sql)> Statements(string sql)
        {
            List<string> literals = new List<string>();
            string text = Literal.Replace(sql, m =>
            {
                literals.Add("'" + m.Groups[1].Value.Replace(@"\", @"\\") + "'");
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });
            List<(string, string)> statements = new List<(string, string)>();
            foreach (string part in text.Split(';').Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                Match m = If.Match(part);
                string condition = m.Success ? Restore(Rewrite(m.Groups["c"].Value), literals) : null;
                statements.Add((condition, Restore(Rewrite(m.Success ? m.Groups["s"].Value : part), literals)));
            }
            return statements;
        }

        private static string Rewrite(string s)
        {
            foreach ((Regex pattern, string replacement) in Rules) s = pattern.Replace(s, replacement);
            // "+" between strings is CONCAT in MariaDB; a chain counts as strings when one operand is plainly text.
            s = Chain.Replace(s, m =>
            {
                List<string> terms = m.Groups["t"].Captures.Cast<Capture>().Select(c => c.Value).ToList();
                return terms.Any(StringTerm.IsMatch) ? "CONCAT(" + string.Join(", ", terms) + ")" : m.Value;
            });
            return Top.Replace(s, "SELECT $2 LIMIT $1");
        }

        private static string Restore(string s, List<string> literals)
        {
            return Regex.Replace(s, @"\u0001(\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>
        /// MariaDB types integer expressions (LAST_INSERT_ID(), CAST AS SIGNED, literals) as BIGINT where SQL Server
        /// gives int; the schema has no bigint column, so 64-bit integers come back as Int32 (overflow throws).
        /// </summary>
        internal static object Value(object value)
        {
            return value is long || value is ulong ? Convert.ToInt32(value) : value;
        }
    }
}
