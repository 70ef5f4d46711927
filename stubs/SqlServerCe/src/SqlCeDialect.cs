// Stand-in for SQL Server Compact over SQLite: rewrites the few SQL Server Compact forms SQLite does not accept.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeDialect
    {
        internal const string GuidCollation = "SQLCEGUID";

        private static readonly Regex deleteWithoutFrom_ = new Regex(@"\bDELETE(\s+)(?!FROM\b)(?=[\[\w""])", RegexOptions.IgnoreCase);
        private static readonly Regex top_ = new Regex(@"^(\s*SELECT\s+(?:DISTINCT\s+)?)TOP\s*(?:\(\s*(\d+)\s*\)|(\d+))\s+", RegexOptions.IgnoreCase);
        private static readonly Regex tableDefinition_ = new Regex(@"^\s*(CREATE\s+TABLE|ALTER\s+TABLE)\b", RegexOptions.IgnoreCase);
        private static readonly Regex guidType_ = new Regex(@"\bUNIQUEIDENTIFIER\b", RegexOptions.IgnoreCase);
        private static readonly Regex textType_ = new Regex(@"\b(N?VARCHAR|N?CHAR)(\s*\(\s*\d+\s*\))?|\bNTEXT\b", RegexOptions.IgnoreCase);
        private static readonly Regex trailingSemicolon_ = new Regex(@";\s*$");

        /// <summary>
        /// Returns the SQLite form of one SQL Server Compact statement. Quoted literals and
        /// quoted names are kept as written, comments are dropped; outside them:
        /// DELETE t WHERE ... becomes DELETE FROM t WHERE ...; N'text' becomes 'text';
        /// SELECT [DISTINCT] TOP n ... becomes SELECT ... LIMIT n; in CREATE/ALTER TABLE,
        /// uniqueidentifier columns get the Guid collation and character columns compare
        /// without regard to case (the SQL Server Compact default).
        /// </summary>
        internal static string Rewrite(string sql)
        {
            List<string> literals = new List<string>();
            string code = HideLiterals(sql, literals);

            code = deleteWithoutFrom_.Replace(code, "DELETE FROM ");
            Match top = top_.Match(code);
            if (top.Success)
            {
                string count = top.Groups[2].Success ? top.Groups[2].Value : top.Groups[3].Value;
                code = code.Substring(0, top.Groups[1].Length) + code.Substring(top.Length);
                code = trailingSemicolon_.Replace(code, String.Empty) + " LIMIT " + count;
            }
            if (tableDefinition_.IsMatch(code))
            {
                code = guidType_.Replace(code, "$0 COLLATE " + GuidCollation);
                code = textType_.Replace(code, "$0 COLLATE NOCASE");
            }
            return ShowLiterals(code, literals);
        }

        /// <summary>
        /// Replaces each '...' literal and "..." name with a numbered marker so the rewrites
        /// above never touch them, and each comment with a blank; an N before a literal is
        /// dropped.
        /// </summary>
        private static string HideLiterals(string sql, List<string> literals)
        {
            StringBuilder code = new StringBuilder(sql.Length);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int end = -1;
                if (c == '\'' || c == '"')
                {
                    end = i + 1;
                    while (end < sql.Length)
                    {
                        if (sql[end] == c)
                        {
                            if (end + 1 < sql.Length && sql[end + 1] == c)
                            {
                                end += 2;
                                continue;
                            }
                            break;
                        }
                        end++;
                    }
                    end = Math.Min(end + 1, sql.Length);
                    if (c == '\'' && code.Length > 0 && (code[code.Length - 1] == 'N' || code[code.Length - 1] == 'n')
                        && (code.Length == 1 || !IsNameChar(code[code.Length - 2])))
                    {
                        code.Length--;
                    }
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    end = sql.IndexOf('\n', i);
                    end = end < 0 ? sql.Length : end;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? sql.Length : end + 2;
                }
                if (end < 0)
                {
                    code.Append(c);
                    i++;
                    continue;
                }
                if (c == '-' || c == '/')
                {
                    // Comments mean nothing to SQLite's run of the statement; they are dropped.
                    code.Append(' ');
                    i = end;
                    continue;
                }
                code.Append('\u0001').Append(literals.Count).Append('\u0002');
                literals.Add(sql.Substring(i, end - i));
                i = end;
            }
            return code.ToString();
        }

        private static string ShowLiterals(string code, List<string> literals)
        {
            if (literals.Count == 0)
            {
                return code;
            }
            return Regex.Replace(code, "\u0001(\\d+)\u0002", delegate(Match m) { return literals[Int32.Parse(m.Groups[1].Value)]; });
        }

        private static bool IsNameChar(char c)
        {
            return Char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$' || c == ']';
        }
    }
}
