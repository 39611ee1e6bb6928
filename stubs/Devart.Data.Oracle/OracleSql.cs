// Replacement of the Oracle client (Devart.Data.Oracle), written for this project: rewrites the Oracle forms that
// the library's statements use and PostgreSQL 15 does not take; everything else goes on as it was written.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Devart.Data.Oracle
{
	internal static class OracleSql
	{
		private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;

		/// <summary>
		/// Each statement is reworded before it goes to PostgreSQL: ALTER USER u IDENTIFIED BY "p"
		/// becomes ALTER USER u PASSWORD 'p', seq.NEXTVAL becomes nextval('seq'), DELETE t becomes
		/// DELETE FROM t, and a FROM list with (+) conditions becomes LEFT JOINs.
		/// </summary>
		public static string Rewrite(string sql)
		{
			// ALTER USER u IDENTIFIED BY "p"
			Match alter = Regex.Match(sql, "^\\s*ALTER\\s+USER\\s+(\\w+)\\s+IDENTIFIED\\s+BY\\s+\"(.*)\"\\s*$", Options);
			if (alter.Success)
				return "ALTER USER " + alter.Groups[1].Value + " PASSWORD '" + alter.Groups[2].Value.Replace("'", "''") + "'";

			sql = Regex.Replace(sql, @"\b(\d+)(AND|OR)\b", "$1 $2", Options);                    // 5AND -> 5 AND
			sql = Regex.Replace(sql, @"\bnvl\(", "coalesce(", Options);
			sql = Regex.Replace(sql, @"\bSYSDATE\b", "LOCALTIMESTAMP", Options);
			sql = Regex.Replace(sql, @"\b(\w+)\.NEXTVAL\b", "nextval('$1')", Options);
			sql = Regex.Replace(sql, @"^(\s*DELETE)\s+(?!FROM\b)", "$1 FROM ", Options);
			sql = Regex.Replace(sql, @"\brownum\b", "row_number() over ()", Options);
			sql = NestedAggregates(sql);
			sql = OuterJoins(sql);
			return SubqueryAliases(sql);
		}

		// SELECT min(count(*)) ... FROM t GROUP BY g: the aggregate of the groups' counts.
		private static string NestedAggregates(string sql)
		{
			Match m = Regex.Match(sql, @"^\s*SELECT\s+(?<f>.*?\b(min|max)\(\s*count\(\*\)\s*\).*?)\s+FROM\s+(?<t>.*?)\s+GROUP\s+BY\s+(?<g>.*?)\s*$", Options);
			if (!m.Success)
				return sql;
			string fields = Regex.Replace(m.Groups["f"].Value, @"\b(min|max)\(\s*count\(\*\)\s*\)", "$1(n)", Options);
			return "SELECT " + fields + " FROM (SELECT count(*) AS n FROM " + m.Groups["t"].Value + " GROUP BY " + m.Groups["g"].Value + ") AS counts";
		}

		// FROM a x, b y WHERE ... AND x.id = y.id(+): b becomes LEFT JOIN b y ON x.id = y.id.
		private static string OuterJoins(string sql)
		{
			if (!sql.Contains("(+)"))
				return sql;
			List<Match> from = TopLevel(sql, @"\bFROM\b");
			List<Match> where = TopLevel(sql, @"\bWHERE\b");
			List<Match> tail = TopLevel(sql, @"\b(GROUP|ORDER)\s+BY\b");
			int fromEnd = from[0].Index + from[0].Length;
			int whereEnd = where[0].Index + where[0].Length;
			int end = tail.Count > 0 ? tail[0].Index : sql.Length;

			List<string> tables = Split(sql.Substring(fromEnd, where[0].Index - fromEnd), @",");
			List<string> conditions = Split(sql.Substring(whereEnd, end - whereEnd), @"\bAND\b");
			Dictionary<string, List<string>> joins = new Dictionary<string, List<string>>(System.StringComparer.OrdinalIgnoreCase);
			List<string> rest = new List<string>();
			foreach (string condition in conditions)
			{
				Match outer = Regex.Match(condition, @"(\w+)\.\w+\s*\(\+\)");
				if (!outer.Success)
				{
					rest.Add(condition);
					continue;
				}
				if (!joins.ContainsKey(outer.Groups[1].Value))
					joins[outer.Groups[1].Value] = new List<string>();
				joins[outer.Groups[1].Value].Add(condition.Replace("(+)", string.Empty));
			}

			string Alias(string table) => Regex.Match(table, @"(\w+)\s*$").Groups[1].Value;
			string fromClause = string.Join(" CROSS JOIN ", tables.Where(t => !joins.ContainsKey(Alias(t))));
			foreach (string table in tables.Where(t => joins.ContainsKey(Alias(t))))
				fromClause += " LEFT JOIN " + table + " ON " + string.Join(" AND ", joins[Alias(table)]);
			return sql.Substring(0, fromEnd) + " " + fromClause + (rest.Count > 0 ? " WHERE " + string.Join(" AND ", rest) : string.Empty) + " " + sql.Substring(end);
		}

		// A subquery in FROM without an alias gets one (PostgreSQL 15 wants it).
		private static string SubqueryAliases(string sql)
		{
			int n = 0;
			Regex subquery = new Regex(@"\bFROM\s*\(", Options);
			for (Match m = subquery.Match(sql); m.Success; m = subquery.Match(sql, m.Index + m.Length))
			{
				int close = m.Index + m.Length, depth = 1;
				for (; close < sql.Length && depth > 0; ++close)
					depth += sql[close] == '(' ? 1 : sql[close] == ')' ? -1 : 0;
				Match next = Regex.Match(sql.Substring(close), @"^\s*(\w*)");
				if (Regex.IsMatch(next.Groups[1].Value, @"^(|WHERE|GROUP|ORDER|HAVING|UNION|LIMIT|JOIN|LEFT|CROSS)$", RegexOptions.IgnoreCase))
					sql = sql.Insert(close, " sub" + ++n);
			}
			return sql;
		}

		private static int[] Depths(string sql)
		{
			int[] depths = new int[sql.Length + 1];
			int depth = 0;
			bool quoted = false;
			for (int i = 0; i < sql.Length; ++i)
			{
				if (sql[i] == '\'')
					quoted = !quoted;
				else if (!quoted && sql[i] == '(')
					++depth;
				else if (!quoted && sql[i] == ')')
					--depth;
				depths[i + 1] = quoted ? -1 : depth;
			}
			return depths;
		}

		private static List<Match> TopLevel(string sql, string pattern)
		{
			int[] depths = Depths(sql);
			return Regex.Matches(sql, pattern, Options).Cast<Match>().Where(m => depths[m.Index] == 0).ToList();
		}

		private static List<string> Split(string text, string separator)
		{
			List<string> parts = new List<string>();
			int start = 0;
			foreach (Match m in TopLevel(text, separator))
			{
				parts.Add(text.Substring(start, m.Index - start).Trim());
				start = m.Index + m.Length;
			}
			parts.Add(text.Substring(start).Trim());
			return parts;
		}
	}
}
