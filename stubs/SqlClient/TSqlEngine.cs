// Stand-in for SQL Server's client (System.Data.SqlClient) on SQLite: the T-SQL batch runner.
// ScriptDom parses the batch; what SQLite can run (SELECT/INSERT/UPDATE/DELETE, CREATE TABLE ...) goes to it as text
// rewritten by TSqlText; what SQLite lacks (variables, SET, EXEC, IF, BEGIN...END, transactions, procedures) is done here.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
	// One result set, read in full
	internal sealed class TSqlResult
	{
		public string[] Names = new string[0];
		public Type[] Types = new Type[0];
		public List<object[]> Rows = new List<object[]>();
	}

	// A T-SQL variable: declared type (null for a client parameter) and value in SQLite's terms
	internal sealed class TSqlVar
	{
		public string Type;
		public int Len;
		public object Value = DBNull.Value;
	}

	internal sealed class TSqlEngine
	{
		static readonly Dictionary<string, TSqlScript> parsed = new Dictionary<string, TSqlScript>();
		static readonly Dictionary<string, Dictionary<string, string>> tables = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
		SqlConnection conn;
		List<TSqlResult> results = new List<TSqlResult>();
		internal int Affected = -1;
		long rowCount, identity;
		int depth;

		internal TSqlEngine(SqlConnection conn) { this.conn = conn; }

		internal static void ForgetSchema() { lock (tables) tables.Clear(); }

		internal static TSqlScript Parse(string text)
		{
			lock (parsed)
			{
				TSqlScript s;
				if (parsed.TryGetValue(text, out s)) return s;
				IList<ParseError> errs;
				s = (TSqlScript)new TSql160Parser(false).Parse(new StringReader(text), out errs);
				// Every parse error is raised as number 102 with only the first error's text,
				// whereas SQL Server numbers parse errors by kind and reports each of them.
				if (errs.Count > 0) throw new SqlException(errs[0].Message + " (line " + errs[0].Line + ")", 102, null);
				if (parsed.Count > 2000) parsed.Clear();
				parsed[text] = s;
				return s;
			}
		}

		internal List<TSqlResult> Run(string text, CommandType type, SqlParameterCollection ps)
		{
			Dictionary<string, TSqlVar> vars = new Dictionary<string, TSqlVar>(StringComparer.OrdinalIgnoreCase);
			try
			{
				if (type == CommandType.StoredProcedure)
				{
					Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
					if (ps != null) foreach (SqlParameter p in ps) if (p.Direction != ParameterDirection.ReturnValue) args[At(p.ParameterName)] = Value(p);
					Dictionary<string, object> outs = ExecProc(text.Trim(), args);
					if (ps != null) foreach (SqlParameter p in ps) if (p.Direction != ParameterDirection.Input && outs.ContainsKey(At(p.ParameterName))) p.Value = TSqlFunction.ToClient(outs[At(p.ParameterName)], null);
				}
				else
				{
					if (ps != null) foreach (SqlParameter p in ps) vars[At(p.ParameterName)] = new TSqlVar { Value = Value(p) };
					string src = text ?? "";
					foreach (TSqlBatch b in Parse(src).Batches) Exec(b.Statements, vars, src);
					if (ps != null) foreach (SqlParameter p in ps) if (p.Direction != ParameterDirection.Input) p.Value = TSqlFunction.ToClient(vars[At(p.ParameterName)].Value, null);
				}
			}
			catch (Exception e)
			{
				// Any failure here rolls back an open transaction and sets the count to zero,
				// whereas SQL Server with XACT_ABORT off leaves the transaction open after many
				// statement errors.
				if (conn.TranCount > 0) { conn.TranCount = 0; try { Sql("ROLLBACK", null, null); } catch {} }
				if (e is SqlException) throw;
				// SQLite's words for the errors SQL Server numbers
				string m = e.Message.Replace("SQLite error", "").Trim();
				// An error that matches none of the cases below keeps number 50000, where SQL
				// Server would raise its own number.
				int n = 50000;
				if (m.StartsWith("no such table: ")) { n = 208; m = "Invalid object name '" + m.Substring(15) + "'."; }
				else if (m.StartsWith("no such column: ")) { n = 207; m = "Invalid column name '" + m.Substring(16) + "'."; }
				else if (m.Contains("UNIQUE constraint")) n = 2627;
				else if (m.Contains("NOT NULL constraint")) n = 515;
				else if (m.Contains("syntax error")) n = 102;
				throw new SqlException(m, n, e);
			}
			return results;
		}

		static string At(string name) { return name.StartsWith("@") ? name : "@" + name; }

		// A parameter's value; a string longer than the parameter's Size is cut to it, as SQL Server does
		static object Value(SqlParameter p)
		{
			object v = TSqlFunction.Native(p.Value);
			return v is string && p.Size > 0 && ((string)v).Length > p.Size ? ((string)v).Substring(0, p.Size) : v;
		}

		// Runs statements; false when RETURN ended them
		bool Exec(IList<TSqlStatement> list, Dictionary<string, TSqlVar> vars, string src)
		{
			foreach (TSqlStatement st in list)
			{
				if (st is DeclareVariableStatement)
				{
					foreach (DeclareVariableElement d in ((DeclareVariableStatement)st).Declarations)
					{
						TSqlVar v = NewVar(d.DataType);
						vars[d.VariableName.Value] = v;
						if (d.Value != null) Assign(v, Eval(d.Value, vars, src));
					}
				}
				else if (st is SetVariableStatement)
				{
					SetVariableStatement s = (SetVariableStatement)st;
					Assign(Var(vars, s.Variable.Name), Eval(s.Expression, vars, src));
				}
				else if (st is SelectStatement) Select((SelectStatement)st, vars, src);
				else if (st is InsertStatement || st is UpdateStatement || st is DeleteStatement)
				{
					TSqlText t = new TSqlText(src, st, vars, this);
					int n = NonQuery(t.Text(st), t);
					rowCount = n;
					Affected = (Affected < 0 ? 0 : Affected) + n;
					// @@IDENTITY comes from SQLite's last_insert_rowid, which an insert into any
					// rowid table sets, whereas SQL Server gives NULL after an insert into a table
					// without an identity column.
					if (st is InsertStatement) identity = Convert.ToInt64(Scalar("SELECT last_insert_rowid()"));
					TableReference target = st is InsertStatement ? ((InsertStatement)st).InsertSpecification.Target : st is UpdateStatement ? ((UpdateStatement)st).UpdateSpecification.Target : null;
					if (target is NamedTableReference) FixDates(((NamedTableReference)target).SchemaObject.BaseIdentifier.Value);
				}
				else if (st is IfStatement)
				{
					IfStatement s = (IfStatement)st;
					TSqlText t = new TSqlText(src, s.Predicate, vars, this);
					bool yes = Convert.ToInt64(Query("SELECT CASE WHEN " + t.Text(s.Predicate) + " THEN 1 ELSE 0 END", t).Rows[0][0]) == 1;
					TSqlStatement next = yes ? s.ThenStatement : s.ElseStatement;
					if (next != null && !Exec(new TSqlStatement[] { next }, vars, src)) return false;
				}
				else if (st is BeginEndBlockStatement)
				{
					if (!Exec(((BeginEndBlockStatement)st).StatementList.Statements, vars, src)) return false;
				}
				else if (st is BeginTransactionStatement)
				{
					if (conn.TranCount++ == 0) Sql("BEGIN IMMEDIATE", null, null);
				}
				else if (st is CommitTransactionStatement)
				{
					if (conn.TranCount > 0 && --conn.TranCount == 0) Sql("COMMIT", null, null);
				}
				else if (st is RollbackTransactionStatement)
				{
					if (conn.TranCount > 0) { conn.TranCount = 0; Sql("ROLLBACK", null, null); }
				}
				else if (st is ReturnStatement) return false;
				else if (st is ExecuteStatement) Execute((ExecuteStatement)st, vars, src);
				else if (st is ProcedureStatementBody)
				{
					// Procedure text is kept in an ordinary table, __procedures, which queries on
					// the file can see, whereas SQL Server keeps procedures in its catalog.
					Sql("CREATE TABLE IF NOT EXISTS __procedures(name TEXT PRIMARY KEY COLLATE NOCASE, body TEXT)", null, null);
					Sql("INSERT OR REPLACE INTO __procedures VALUES(@n, @b)", null, new object[] { ((ProcedureStatementBody)st).ProcedureReference.Name.BaseIdentifier.Value, src.Substring(st.StartOffset, st.FragmentLength) });
				}
				else if (st is CreateTableStatement) { Sql(CreateTable((CreateTableStatement)st, src), null, null); ForgetSchema(); }
				else if (st is PredicateSetStatement || st is SetRowCountStatement || st is PrintStatement || st is UseStatement) {}
				else
				{
					TSqlText t = new TSqlText(src, st, vars, this);
					NonQuery(t.Text(st), t);
					ForgetSchema();
				}
			}
			return true;
		}

		static TSqlVar Var(Dictionary<string, TSqlVar> vars, string name)
		{
			TSqlVar v;
			if (!vars.TryGetValue(name, out v)) throw new SqlException("Must declare the scalar variable \"" + name + "\".", 137, null);
			return v;
		}

		static TSqlVar NewVar(DataTypeReference dt)
		{
			TSqlVar v = new TSqlVar { Type = "sql_variant" };
			SqlDataTypeReference s = dt as SqlDataTypeReference;
			if (s != null)
			{
				v.Type = s.SqlDataTypeOption.ToString().ToLower();
				if (s.Parameters.Count > 0 && s.Parameters[0] is IntegerLiteral) v.Len = int.Parse(((IntegerLiteral)s.Parameters[0]).Value);
				else if (v.Type.EndsWith("char") && s.Parameters.Count == 0) v.Len = 1;
			}
			return v;
		}

		static void Assign(TSqlVar v, object value)
		{
			v.Value = v.Type == null || v.Type == "sql_variant" ? value : TSqlFunction.Convert(v.Type, v.Len, value, null);
			// a char(n) variable keeps its value without the trailing blanks SQL Server pads it with: '=' ignores them there
			if (v.Value is string && v.Type.EndsWith("char")) v.Value = ((string)v.Value).TrimEnd(' ');
		}

		object Eval(ScalarExpression e, Dictionary<string, TSqlVar> vars, string src)
		{
			TSqlText t = new TSqlText(src, e, vars, this);
			return Query("SELECT " + t.Text(e), t).Rows[0][0];
		}

		void Select(SelectStatement st, Dictionary<string, TSqlVar> vars, string src)
		{
			TSqlText t = new TSqlText(src, st, vars, this);
			QuerySpecification q = st.QueryExpression as QuerySpecification;
			List<TSqlVar> targets = new List<TSqlVar>();
			if (q != null) foreach (SelectElement el in q.SelectElements) if (el is SelectSetVariable) targets.Add(Var(vars, ((SelectSetVariable)el).Variable.Name));
			// SELECT ... INTO raises here, whereas SQL Server creates the target table from the
			// result.
			if (st.Into != null) throw new SqlException("SELECT ... INTO is not supported here.", 50000, null);
			TSqlResult r = Query(t.Text(st), t);
			rowCount = r.Rows.Count;
			if (targets.Count == 0) { results.Add(r); return; }
			if (r.Rows.Count > 0) for (int i = 0; i < targets.Count; i++) Assign(targets[i], TSqlFunction.Native(r.Rows[r.Rows.Count - 1][i]));
		}

		// EXEC proc args: positional or @name = value, OUTPUT arguments written back to the caller's variables
		void Execute(ExecuteStatement st, Dictionary<string, TSqlVar> vars, string src)
		{
			ExecutableProcedureReference p = st.ExecuteSpecification.ExecutableEntity as ExecutableProcedureReference;
			// Only EXEC of a named procedure runs here, and EXEC of a string raises, whereas SQL
			// Server runs that string as a batch.
			if (p == null || p.ProcedureReference.ProcedureReference == null) throw new SqlException("EXEC of this kind is not supported.", 50000, null);
			string def = Procedure(p.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value);
			ProcedureStatementBody body = (ProcedureStatementBody)Parse(def).Batches[0].Statements[0];
			Dictionary<string, object> args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			for (int i = 0; i < p.Parameters.Count; i++)
			{
				ExecuteParameter a = p.Parameters[i];
				string name = a.Variable != null ? a.Variable.Name : i < body.Parameters.Count ? body.Parameters[i].VariableName.Value : "@" + i;
				args[name] = Eval(a.ParameterValue, vars, src);
			}
			Dictionary<string, object> outs = RunProc(def, args);
			for (int i = 0; i < p.Parameters.Count; i++)
			{
				ExecuteParameter a = p.Parameters[i];
				string name = a.Variable != null ? a.Variable.Name : i < body.Parameters.Count ? body.Parameters[i].VariableName.Value : "";
				string target = a.ParameterValue is VariableReference ? ((VariableReference)a.ParameterValue).Name : a.ParameterValue is GlobalVariableExpression ? ((GlobalVariableExpression)a.ParameterValue).Name : null;
				if (a.IsOutput && target != null && outs.ContainsKey(name)) Assign(Var(vars, target), outs[name]);
			}
		}

		string Procedure(string name)
		{
			object body = null;
			try { body = Scalar("SELECT body FROM __procedures WHERE name=@n", name); } catch (SqliteException) {}
			if (body == null || body is DBNull) throw new SqlException("Could not find stored procedure '" + name + "'.", 2812, null);
			return (string)body;
		}

		Dictionary<string, object> ExecProc(string name, Dictionary<string, object> args)
		{
			return RunProc(Procedure(name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']')), args);
		}

		Dictionary<string, object> RunProc(string src, Dictionary<string, object> args)
		{
			if (++depth > 32) throw new SqlException("Maximum stored procedure nesting level exceeded (limit 32).", 217, null);
			ProcedureStatementBody body = (ProcedureStatementBody)Parse(src).Batches[0].Statements[0];
			Dictionary<string, TSqlVar> vars = new Dictionary<string, TSqlVar>(StringComparer.OrdinalIgnoreCase);
			foreach (ProcedureParameter pp in body.Parameters)
			{
				TSqlVar v = NewVar(pp.DataType);
				vars[pp.VariableName.Value] = v;
				object a;
				if (args.TryGetValue(pp.VariableName.Value, out a)) Assign(v, a);
				else if (pp.Value != null) Assign(v, Eval(pp.Value, vars, src));
				else if (pp.Modifier != ParameterModifier.Output) throw new SqlException("Procedure or function '" + body.ProcedureReference.Name.BaseIdentifier.Value + "' expects parameter '" + pp.VariableName.Value + "', which was not supplied.", 201, null);
			}
			if (body.StatementList != null) Exec(body.StatementList.Statements, vars, src);
			depth--;
			Dictionary<string, object> outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
			foreach (ProcedureParameter pp in body.Parameters) if (pp.Modifier == ParameterModifier.Output) outs[pp.VariableName.Value] = vars[pp.VariableName.Value].Value;
			return outs;
		}

		// CREATE TABLE in SQLite's words: T-SQL type names kept (they type the values read back), text without case,
		// IDENTITY as SQLite's autoincrement key
		string CreateTable(CreateTableStatement ct, string src)
		{
			List<string> cols = new List<string>();
			bool hasIdentity = false;
			foreach (ColumnDefinition c in ct.Definition.ColumnDefinitions) hasIdentity |= c.IdentityOptions != null;
			foreach (ColumnDefinition c in ct.Definition.ColumnDefinitions)
			{
				string type = c.DataType == null ? "" : src.Substring(c.DataType.StartOffset, c.DataType.FragmentLength);
				StringBuilder sb = new StringBuilder("[" + c.ColumnIdentifier.Value + "] ");
				// IDENTITY's seed and increment are not read, so the key starts at 1 and steps by
				// 1, and the column becomes the primary key even where the T-SQL definition did
				// not make it one.
				if (c.IdentityOptions != null) sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
				else
				{
					sb.Append(type);
					if (TSqlFunction.IsText(type)) sb.Append(" COLLATE TSQL");
				}
				foreach (ConstraintDefinition k in c.Constraints)
				{
					if (k is NullableConstraintDefinition && !((NullableConstraintDefinition)k).Nullable) sb.Append(" NOT NULL");
					UniqueConstraintDefinition u = k as UniqueConstraintDefinition;
					// When the table has an identity column, a primary key declared on another
					// column becomes only UNIQUE, so it is not the table's key as it would be in
					// SQL Server.
					if (u != null && c.IdentityOptions == null) sb.Append(u.IsPrimaryKey && !hasIdentity ? " PRIMARY KEY" : " UNIQUE");
				}
				DefaultConstraintDefinition def = c.DefaultConstraint;
				if (def != null) sb.Append(" DEFAULT (" + Default(def.Expression, src) + ")");
				cols.Add(sb.ToString());
			}
			// Only UNIQUE and PRIMARY KEY table constraints are carried over, and FOREIGN KEY and
			// CHECK constraints, whether on the table or on columns, are not enforced as SQL
			// Server enforces them.
			foreach (ConstraintDefinition k in ct.Definition.TableConstraints)
			{
				UniqueConstraintDefinition u = k as UniqueConstraintDefinition;
				if (u == null) continue;
				List<string> names = new List<string>();
				foreach (ColumnWithSortOrder c in u.Columns) names.Add("[" + c.Column.MultiPartIdentifier.Identifiers[c.Column.MultiPartIdentifier.Count - 1].Value + "]");
				cols.Add((u.IsPrimaryKey && !hasIdentity ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(",", names.ToArray()) + ")");
			}
			return "CREATE TABLE [" + ct.SchemaObjectName.BaseIdentifier.Value + "] (" + string.Join(", ", cols.ToArray()) + ")";
		}

		// A column default that any SQLite reader of the file can compute
		static string Default(ScalarExpression e, string src)
		{
			while (e is ParenthesisExpression) e = ((ParenthesisExpression)e).Expression;
			FunctionCall f = e as FunctionCall;
			if (f != null && f.FunctionName.Value.ToLower() == "getdate") return "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
			if (f != null && f.FunctionName.Value.ToLower() == "newid") return "upper(hex(randomblob(4))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(6)))";
			StringLiteral s = e as StringLiteral;
			if (s != null) return "'" + s.Value.Replace("'", "''") + "'";
			return src.Substring(e.StartOffset, e.FragmentLength);
		}

		// Declared types of a table's columns (lower case), from SQLite's own record of the table
		internal Dictionary<string, string> Columns(string table)
		{
			lock (tables)
			{
				Dictionary<string, string> cols;
				string key = conn.FilePath + "|" + table;
				if (tables.TryGetValue(key, out cols)) return cols;
				cols = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				using (SqliteCommand cmd = conn.Db.CreateCommand())
				{
					cmd.CommandText = "PRAGMA table_info([" + table + "])";
					using (SqliteDataReader r = cmd.ExecuteReader()) while (r.Read()) cols[r.GetString(1)] = r.GetString(2).ToLower();
				}
				if (cols.Count > 0) tables[key] = cols;
				return cols;
			}
		}

		// A datetime column holds 'yyyy-MM-dd HH:mm:ss.fff'; whatever text a write put there is brought to that form
		void FixDates(string table)
		{
			foreach (KeyValuePair<string, string> c in Columns(table))
			{
				if (!TSqlFunction.IsDateType(c.Value)) continue;
				string col = "[" + c.Key + "]";
				Sql("UPDATE [" + table + "] SET " + col + "=tsql('dt'," + col + ") WHERE " + col + " IS NOT NULL AND " + col + " NOT GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9] [0-9][0-9]:[0-9][0-9]:[0-9][0-9].[0-9][0-9][0-9]'", null, null);
			}
		}

		internal object GlobalVar(string name)
		{
			switch (name.ToUpper())
			{
				case "@@ROWCOUNT": return rowCount;
				case "@@IDENTITY": return identity;
				case "@@TRANCOUNT": return (long)conn.TranCount;
				// @@ERROR is always 0 here, whereas in SQL Server it holds the last statement's
				// error number; here a failing statement raises instead.
				case "@@ERROR": return 0L;
				default: throw new SqlException("Must declare the scalar variable \"" + name + "\".", 137, null);
			}
		}

		SqliteCommand Command(string sql, TSqlText t, object[] args)
		{
			SqliteCommand cmd = conn.Db.CreateCommand();
			cmd.CommandText = sql;
			if (t != null) foreach (KeyValuePair<string, object> p in t.Bound) cmd.Parameters.Add(new SqliteParameter(p.Key, p.Value));
			if (args != null) for (int i = 0; i < args.Length; i++) cmd.Parameters.Add(new SqliteParameter(i == 0 ? "@n" : "@b", args[i]));
			return cmd;
		}

		int Sql(string sql, TSqlText t, object[] args)
		{
			using (SqliteCommand cmd = Command(sql, t, args)) return cmd.ExecuteNonQuery();
		}

		int NonQuery(string sql, TSqlText t) { return Sql(sql, t, null); }

		object Scalar(string sql, params object[] args)
		{
			using (SqliteCommand cmd = Command(sql, null, args.Length > 0 ? args : null)) return cmd.ExecuteScalar();
		}

		// Reads a result set in full, typing each column as SQL Server would: by the column's declared type, else by its values
		TSqlResult Query(string sql, TSqlText t)
		{
			TSqlResult res = new TSqlResult();
			using (SqliteCommand cmd = Command(sql, t, null))
			using (SqliteDataReader r = cmd.ExecuteReader())
			{
				int n = r.FieldCount;
				res.Names = new string[n];
				res.Types = new Type[n];
				string[] decl = new string[n];
				for (int i = 0; i < n; i++)
				{
					string name = r.GetName(i);
					res.Names[i] = name.StartsWith("__n") ? "" : name;
					decl[i] = (r.GetDataTypeName(i) ?? "").ToLower();
				}
				while (r.Read())
				{
					object[] row = new object[n];
					for (int i = 0; i < n; i++)
					{
						object v;
						try { v = r.GetValue(i); } catch (Exception) { v = r.GetString(i); }
						row[i] = v == null ? DBNull.Value : v;
					}
					res.Rows.Add(row);
				}
				for (int i = 0; i < n; i++)
				{
					Type ty = TSqlFunction.ClientType(decl[i], res.Rows, i);
					res.Types[i] = ty;
					foreach (object[] row in res.Rows) row[i] = TSqlFunction.Typed(TSqlFunction.ToClient(row[i], ty), decl[i]);
				}
			}
			return res;
		}
	}
}
