// Stand-in for SQL Server's client (System.Data.SqlClient) on SQLite: T-SQL text to SQLite text.
// The statement's own source is kept; only the fragments SQLite reads otherwise are replaced (innermost first, by the
// offsets ScriptDom gives): functions become tsql('name', ...) calls (TSqlFunction), '+' is decided at run time,
// comparisons SQLite would make by type class go through tsql('cmp'), TOP n becomes LIMIT n, N'..' a plain literal,
// db..table and dbo.table the table, table hints go, and variables become bound parameters.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace System.Data.SqlClient
{
	/// <summary>
	/// Rewrites one parsed statement by walking the ScriptDom tree once in the constructor,
	/// recording every fragment with its visit position and collecting the names of all named
	/// tables. Text asks Special for a replacement; when there is none, Inner copies the source and
	/// splices in the replaced descendants that are not nested in other replaced ones, found by
	/// their offsets. Special and Inner call each other, so nested fragments are rewritten from the
	/// inside out. Each variable reached is added to Bound under an @-prefixed name, so Bound is
	/// only complete once Text has run. Column types come from the engine by bare column name, with
	/// the first collected table that has the column winning; they decide exact division, datetime
	/// comparisons and the scale passed to convert.
	/// </summary>
	internal sealed class TSqlText
	{
		sealed class Collector : TSqlFragmentVisitor
		{
			public List<TSqlFragment> Nodes = new List<TSqlFragment>();
			public override void Visit(TSqlFragment node) { Nodes.Add(node); }
		}

		static readonly HashSet<string> native = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
			"count", "count_big", "sum", "max", "min", "avg", "abs", "upper", "lower", "ltrim", "rtrim", "coalesce", "nullif", "round" };
		string src;
		List<TSqlFragment> nodes;
		Dictionary<TSqlFragment, int> index = new Dictionary<TSqlFragment, int>();
		Dictionary<string, TSqlVar> vars;
		TSqlEngine engine;
		List<string> tableNames = new List<string>();
		internal Dictionary<string, object> Bound = new Dictionary<string, object>();

		internal TSqlText(string src, TSqlFragment root, Dictionary<string, TSqlVar> vars, TSqlEngine engine)
		{
			this.src = src;
			this.vars = vars;
			this.engine = engine;
			Collector c = new Collector();
			root.Accept(c);
			nodes = c.Nodes;
			for (int i = 0; i < nodes.Count; i++)
			{
				index[nodes[i]] = i;
				if (nodes[i] is NamedTableReference) tableNames.Add(((NamedTableReference)nodes[i]).SchemaObject.BaseIdentifier.Value);
			}
		}

		string Src(TSqlFragment f) { return src.Substring(f.StartOffset, f.FragmentLength); }

		internal string Text(TSqlFragment f)
		{
			return Special(f) ?? Inner(f);
		}

		// The fragment's source with its outermost rewritten descendants replaced
		string Inner(TSqlFragment f)
		{
			int at;
			if (!index.TryGetValue(f, out at)) return Src(f);
			int pos = f.StartOffset, end = f.StartOffset + f.FragmentLength;
			List<TSqlFragment> desc = new List<TSqlFragment>();
			for (int i = at + 1; i < nodes.Count; i++)
			{
				TSqlFragment d = nodes[i];
				if (d.FragmentLength <= 0 || d.StartOffset < 0) continue;
				if (d.StartOffset < f.StartOffset || d.StartOffset + d.FragmentLength > end) break;
				desc.Add(d);
			}
			desc.Sort((a, b) => a.StartOffset != b.StartOffset ? a.StartOffset - b.StartOffset : a.FragmentLength != b.FragmentLength ? b.FragmentLength - a.FragmentLength : index[a] - index[b]);
			StringBuilder sb = new StringBuilder();
			foreach (TSqlFragment d in desc)
			{
				if (d.StartOffset < pos) continue;
				string r = Special(d);
				if (r == null) continue;
				string gap = src.Substring(pos, d.StartOffset - pos);
				// ScriptDom's EXISTS predicate starts at its parenthesis: the keyword comes back with the predicate
				if (d is ExistsPredicate) gap = Regex.Replace(gap, @"(?i)\bexists\s*$", "");
				sb.Append(gap).Append(r);
				pos = d.StartOffset + d.FragmentLength;
			}
			sb.Append(src, pos, end - pos);
			return sb.ToString();
		}

		string List(IList<ScalarExpression> args, int from)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = from; i < args.Count; i++) sb.Append(",").Append(Text(args[i]));
			return sb.ToString();
		}

		static string Quote(string s) { return "'" + s.Replace("'", "''") + "'"; }

		string Bind(string name, object value)
		{
			string p = "@" + name.Replace("@", "_");
			Bound[p] = value;
			return p;
		}

		// The SQLite text of a fragment that differs from its T-SQL source; null when the source (with its parts) stands
		string Special(TSqlFragment f)
		{
			if (f is VariableReference)
			{
				string name = ((VariableReference)f).Name;
				TSqlVar v;
				if (!vars.TryGetValue(name, out v)) throw new SqlException("Must declare the scalar variable \"" + name + "\".", 137, null);
				return Bind(name, v.Value);
			}
			if (f is GlobalVariableExpression)
			{
				string name = ((GlobalVariableExpression)f).Name;
				TSqlVar v;
				return Bind(name, vars.TryGetValue(name, out v) ? v.Value : engine.GlobalVar(name));
			}
			if (f is StringLiteral) return Quote(((StringLiteral)f).Value);
			if (f is BinaryExpression)
			{
				BinaryExpression b = (BinaryExpression)f;
				if (b.BinaryExpressionType == BinaryExpressionType.Add) return "tsql('add'," + Text(b.FirstExpression) + "," + Text(b.SecondExpression) + ")";
				// SQLite divides whole numbers as integers: a decimal, numeric, money or float operand divides exactly in T-SQL
				if (b.BinaryExpressionType == BinaryExpressionType.Divide && (Exact(b.FirstExpression) || Exact(b.SecondExpression)))
					return "(CAST(" + Text(b.FirstExpression) + " AS REAL)/" + Text(b.SecondExpression) + ")";
				return null;
			}
			if (f is FunctionCall)
			{
				FunctionCall c = (FunctionCall)f;
				string name = c.FunctionName.Value.ToLower();
				if (native.Contains(name)) return null;
				if (name == "isnull") return "ifnull(" + Text(c.Parameters[0]) + List(c.Parameters, 1) + ")";
				if ((name == "dateadd" || name == "datediff" || name == "datepart" || name == "datename") && c.Parameters.Count > 0)
					return "tsql('" + name + "'," + Quote(Src(c.Parameters[0])) + List(c.Parameters, 1) + ")";
				return "tsql('" + name + "'" + List(c.Parameters, 0) + ")";
			}
			if (f is LeftFunctionCall) return "tsql('left'" + List(((LeftFunctionCall)f).Parameters, 0) + ")";
			if (f is RightFunctionCall) return "tsql('right'" + List(((RightFunctionCall)f).Parameters, 0) + ")";
			if (f is ConvertCall)
			{
				ConvertCall c = (ConvertCall)f;
				return Convert(c.DataType, c.Parameter, c.Style == null ? "NULL" : Text(c.Style));
			}
			if (f is CastCall) return Convert(((CastCall)f).DataType, ((CastCall)f).Parameter, "NULL");
			if (f is NamedTableReference)
			{
				NamedTableReference t = (NamedTableReference)f;
				return "[" + t.SchemaObject.BaseIdentifier.Value + "]" + (t.Alias != null ? " [" + t.Alias.Value + "]" : "");
			}
			if (f is SchemaObjectName) return "[" + ((SchemaObjectName)f).BaseIdentifier.Value + "]";
			// The PERCENT and WITH TIES options of TOP are dropped here and only the row count
			// becomes LIMIT, so TOP 10 PERCENT returns 10 rows, unlike SQL Server, which returns
			// that share of the rows.
			if (f is TopRowFilter) return "";
			if (f is QuerySpecification && ((QuerySpecification)f).TopRowFilter != null)
			{
				QuerySpecification q = (QuerySpecification)f;
				string limit = " LIMIT " + Text(q.TopRowFilter.Expression);
				// ORDER BY belongs to the query expression in T-SQL, before SQLite's LIMIT
				return Inner(q) + limit;
			}
			if (f is SelectScalarExpression)
			{
				SelectScalarExpression s = (SelectScalarExpression)f;
				if (s.ColumnName != null) return Text(s.Expression) + " AS [" + s.ColumnName.Value + "]";
				ColumnReferenceExpression c = s.Expression as ColumnReferenceExpression;
				if (c == null) return Text(s.Expression) + " AS [__n]";
				return c.MultiPartIdentifier == null ? null : Text(c) + " AS [" + c.MultiPartIdentifier.Identifiers[c.MultiPartIdentifier.Count - 1].Value + "]";
			}
			if (f is SelectSetVariable)
			{
				SelectSetVariable s = (SelectSetVariable)f;
				return Text(s.Expression);
			}
			if (f is InsertSpecification)
			{
				InsertSpecification s = (InsertSpecification)f;
				StringBuilder sb = new StringBuilder("INSERT INTO " + Text(s.Target));
				if (s.Columns.Count > 0)
				{
					sb.Append(" (");
					for (int i = 0; i < s.Columns.Count; i++) sb.Append(i > 0 ? "," : "").Append(Text(s.Columns[i]));
					sb.Append(")");
				}
				return sb.Append(" ").Append(Text(s.InsertSource)).ToString();
			}
			if (f is DeleteSpecification)
			{
				DeleteSpecification s = (DeleteSpecification)f;
				// SQL Server accepts a second FROM clause on DELETE to join other tables; this
				// stub throws error 50000 for it instead.
				if (s.FromClause != null) throw new SqlException("DELETE ... FROM ... is not supported here.", 50000, null);
				return "DELETE FROM " + Text(s.Target) + (s.WhereClause != null ? " " + Text(s.WhereClause) : "");
			}
			if (f is BooleanComparisonExpression) return Compare((BooleanComparisonExpression)f);
			if (f is ExistsPredicate) return "EXISTS" + Inner(f);
			if (f is BooleanTernaryExpression)
			{
				BooleanTernaryExpression b = (BooleanTernaryExpression)f;
				if (!IsDateColumn(b.FirstExpression)) return null;
				return Text(b.FirstExpression) + (b.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT" : "") +
					" BETWEEN tsql('dt'," + Text(b.SecondExpression) + ") AND tsql('dt'," + Text(b.ThirdExpression) + ")";
			}
			return null;
		}

		// the scale of a decimal(p,s)/numeric/money column turned into text
		string Convert(DataTypeReference dt, ScalarExpression value, string style)
		{
			string decl = ColumnType(value) ?? "";
			int open = decl.IndexOf(','), scale = decl.StartsWith("money") ? 4 : -1;
			if (open > 0 && (decl.StartsWith("decimal") || decl.StartsWith("numeric"))) int.TryParse(decl.Substring(open + 1).TrimEnd(')', ' '), out scale);
			string type = "varchar";
			int len = 0;
			SqlDataTypeReference s = dt as SqlDataTypeReference;
			if (s != null)
			{
				type = s.SqlDataTypeOption.ToString().ToLower();
				if (s.Parameters.Count > 0 && s.Parameters[0] is IntegerLiteral) len = int.Parse(((IntegerLiteral)s.Parameters[0]).Value);
				else if (type.EndsWith("char")) len = 30;
			}
			return "tsql('convert','" + type + "'," + len + "," + Text(value) + "," + style + (scale >= 0 ? "," + scale : "") + ")";
		}

		static bool Simple(ScalarExpression e)
		{
			return e is ColumnReferenceExpression || e is VariableReference || e is GlobalVariableExpression || e is Literal;
		}

		// The declared type of a column reference, looked up by name among the statement's tables
		string ColumnType(ScalarExpression e)
		{
			ColumnReferenceExpression c = e as ColumnReferenceExpression;
			if (c == null || c.MultiPartIdentifier == null) return null;
			string col = c.MultiPartIdentifier.Identifiers[c.MultiPartIdentifier.Count - 1].Value, type;
			foreach (string t in tableNames) if (engine.Columns(t).TryGetValue(col, out type)) return type;
			return null;
		}

		bool Exact(ScalarExpression e)
		{
			if (e is NumericLiteral || e is RealLiteral || e is MoneyLiteral) return true;
			string type = (ColumnType(e) ?? "").ToLower();
			return type.StartsWith("decimal") || type.StartsWith("numeric") || type.Contains("money") || type.StartsWith("float") || type.StartsWith("real");
		}

		bool IsDateColumn(ScalarExpression e)
		{
			string type = ColumnType(e);
			return type != null && TSqlFunction.IsDateType(type);
		}

		// Column against column, variable or literal stays SQLite's (its column affinity gives T-SQL's conversions);
		// a datetime column against a value compares as datetimes; anything else compares by tsql('cmp')
		string Compare(BooleanComparisonExpression b)
		{
			string op;
			switch (b.ComparisonType)
			{
				case BooleanComparisonType.Equals: op = "="; break;
				case BooleanComparisonType.NotEqualToBrackets: case BooleanComparisonType.NotEqualToExclamation: op = "<>"; break;
				case BooleanComparisonType.GreaterThan: op = ">"; break;
				case BooleanComparisonType.LessThan: op = "<"; break;
				case BooleanComparisonType.GreaterThanOrEqualTo: case BooleanComparisonType.NotLessThan: op = ">="; break;
				case BooleanComparisonType.LessThanOrEqualTo: case BooleanComparisonType.NotGreaterThan: op = "<="; break;
				default: return null;
			}
			ScalarExpression l = b.FirstExpression, r = b.SecondExpression;
			bool lc = l is ColumnReferenceExpression, rc = r is ColumnReferenceExpression;
			if (lc && rc) return null;
			if ((lc || rc) && Simple(l) && Simple(r))
			{
				if (lc && IsDateColumn(l)) return Text(l) + " " + op + " tsql('dt'," + Text(r) + ")";
				if (rc && IsDateColumn(r)) return "tsql('dt'," + Text(l) + ") " + op + " " + Text(r);
				return null;
			}
			return "(tsql('cmp'," + Text(l) + "," + Text(r) + ") " + op + " 0)";
		}
	}
}
