// Stand-in for SQL Server's client (System.Data.SqlClient) on SQLite: command, parameters, reader and adapter.
// A command's text is T-SQL; TSqlEngine carries it out and hands back its result sets, read in full, so that no
// reader left open holds the SQLite file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace System.Data.SqlClient
{
	public sealed class SqlCommand : DbCommand
	{
		SqlConnection conn;
		SqlParameterCollection parameters = new SqlParameterCollection();

		public SqlCommand() {}
		public SqlCommand(string cmdText) { CommandText = cmdText; }
		public SqlCommand(string cmdText, SqlConnection connection) { CommandText = cmdText; conn = connection; }

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; }
		public override CommandType CommandType { get; set; }
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		public new SqlConnection Connection { get { return conn; } set { conn = value; } }
		protected override DbConnection DbConnection { get { return conn; } set { conn = (SqlConnection)value; } }
		public new SqlParameterCollection Parameters { get { return parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
		protected override DbTransaction DbTransaction { get; set; }

		List<TSqlResult> Run(out int affected)
		{
			// The message always names ExecuteReader, even for ExecuteNonQuery and ExecuteScalar,
			// whereas SqlClient names the method that was called.
			if (conn == null || conn.State != ConnectionState.Open) throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is closed.");
			TSqlEngine e = new TSqlEngine(conn);
			try
			{
				List<TSqlResult> res = e.Run(CommandText, CommandType, parameters);
				affected = e.Affected;
				return res;
			}
			finally { conn.Release(); }
		}

		public new SqlDataReader ExecuteReader() { return ExecuteReader(CommandBehavior.Default); }
		public new SqlDataReader ExecuteReader(CommandBehavior behavior)
		{
			int n;
			List<TSqlResult> res = Run(out n);
			return new SqlDataReader(res, n, (behavior & CommandBehavior.CloseConnection) != 0 ? conn : null);
		}
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return ExecuteReader(behavior); }

		public override int ExecuteNonQuery()
		{
			int n;
			Run(out n);
			return n;
		}

		public override object ExecuteScalar()
		{
			int n;
			List<TSqlResult> res = Run(out n);
			if (res.Count == 0 || res[0].Rows.Count == 0 || res[0].Names.Length == 0) return null;
			return res[0].Rows[0][0];
		}

		/// <summary>
		/// Does nothing here, while SqlClient tries to cancel a running command.
		/// </summary>
		public override void Cancel() {}
		/// <summary>
		/// Does nothing here, while SqlClient prepares the statement on the server.
		/// </summary>
		public override void Prepare() {}
		protected override DbParameter CreateDbParameter() { return new SqlParameter(); }
	}

	public sealed class SqlParameter : DbParameter
	{
		string name = "";
		object value;

		public SqlParameter() {}
		/// <summary>
		/// The type is left unset here, so SqlDbType and DbType keep their defaults. SqlClient
		/// infers both from the value and keeps them in step when either is set.
		/// </summary>
		public SqlParameter(string parameterName, object value) { name = parameterName; this.value = value; }
		public SqlParameter(string parameterName, SqlDbType dbType) { name = parameterName; SqlDbType = dbType; }
		public SqlParameter(string parameterName, SqlDbType dbType, int size) { name = parameterName; SqlDbType = dbType; Size = size; }

		public SqlDbType SqlDbType { get; set; }
		public override DbType DbType { get; set; }
		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public override bool IsNullable { get; set; }
		public override string ParameterName { get { return name; } set { name = value ?? ""; } }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; }
		public override object Value { get { return value; } set { this.value = value; } }
		public override void ResetDbType() {}
	}

	public sealed class SqlParameterCollection : DbParameterCollection
	{
		List<SqlParameter> list = new List<SqlParameter>();

		/// <summary>
		/// Accepts null and parameters held by another collection, where SqlClient throws for both.
		/// </summary>
		public SqlParameter Add(SqlParameter value) { list.Add(value); return value; }
		public SqlParameter Add(string parameterName, object value) { return Add(new SqlParameter(parameterName, value)); }
		public SqlParameter Add(string parameterName, SqlDbType sqlDbType) { return Add(new SqlParameter(parameterName, sqlDbType)); }
		public SqlParameter Add(string parameterName, SqlDbType sqlDbType, int size) { return Add(new SqlParameter(parameterName, sqlDbType, size)); }
		public SqlParameter AddWithValue(string parameterName, object value) { return Add(new SqlParameter(parameterName, value)); }
		public new SqlParameter this[int index] { get { return list[index]; } set { list[index] = value; } }
		/// <summary>
		/// An unknown name gives ArgumentOutOfRangeException here, from list[-1], where SqlClient
		/// throws IndexOutOfRangeException.
		/// </summary>
		public new SqlParameter this[string parameterName] { get { return list[IndexOf(parameterName)]; } set { list[IndexOf(parameterName)] = value; } }

		public override int Add(object value) { list.Add((SqlParameter)value); return list.Count - 1; }
		public override void AddRange(Array values) { foreach (object v in values) Add(v); }
		public override void Clear() { list.Clear(); }
		public override bool Contains(object value) { return list.Contains((SqlParameter)value); }
		public override bool Contains(string value) { return IndexOf(value) >= 0; }
		public override void CopyTo(Array array, int index) { ((ICollection)list).CopyTo(array, index); }
		public override int Count { get { return list.Count; } }
		public override IEnumerator GetEnumerator() { return list.GetEnumerator(); }
		public override int IndexOf(object value) { return list.IndexOf((SqlParameter)value); }
		public override int IndexOf(string parameterName)
		{
			for (int i = 0; i < list.Count; i++) if (string.Equals(list[i].ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)) return i;
			return -1;
		}
		public override void Insert(int index, object value) { list.Insert(index, (SqlParameter)value); }
		public override bool IsFixedSize { get { return false; } }
		public override bool IsReadOnly { get { return false; } }
		public override bool IsSynchronized { get { return false; } }
		public override void Remove(object value) { list.Remove((SqlParameter)value); }
		public override void RemoveAt(int index) { list.RemoveAt(index); }
		public override void RemoveAt(string parameterName) { list.RemoveAt(IndexOf(parameterName)); }
		protected override DbParameter GetParameter(int index) { return list[index]; }
		protected override DbParameter GetParameter(string parameterName) { return list[IndexOf(parameterName)]; }
		protected override void SetParameter(int index, DbParameter value) { list[index] = (SqlParameter)value; }
		protected override void SetParameter(string parameterName, DbParameter value) { list[IndexOf(parameterName)] = (SqlParameter)value; }
		public override object SyncRoot { get { return list; } }
	}

	// The result sets of one command, read in full
	public sealed class SqlDataReader : DbDataReader
	{
		List<TSqlResult> sets;
		int set, row = -1, affected;
		SqlConnection closeConn;
		bool closed;

		internal SqlDataReader(List<TSqlResult> sets, int affected, SqlConnection closeConn)
		{
			this.sets = sets;
			this.affected = affected;
			this.closeConn = closeConn;
		}

		TSqlResult Cur { get { if (closed) throw new InvalidOperationException("Invalid attempt to read when reader is closed."); return set < sets.Count ? sets[set] : new TSqlResult(); } }
		object[] Row { get { TSqlResult r = Cur; if (row < 0 || row >= r.Rows.Count) throw new InvalidOperationException("Invalid attempt to read when no data is present."); return r.Rows[row]; } }

		public override bool Read() { TSqlResult r = Cur; if (row < r.Rows.Count) row++; return row < r.Rows.Count; }
		public override bool NextResult() { row = -1; if (set < sets.Count) set++; return set < sets.Count; }
		public override void Close()
		{
			closed = true;
			if (closeConn != null) closeConn.Close();
		}
		public override bool IsClosed { get { return closed; } }
		public override bool HasRows { get { return Cur.Rows.Count > 0; } }
		public override int RecordsAffected { get { return affected; } }
		public override int Depth { get { return 0; } }
		public override int FieldCount { get { return Cur.Names.Length; } }
		public override string GetName(int i) { return Cur.Names[i]; }
		public override int GetOrdinal(string name)
		{
			string[] n = Cur.Names;
			for (int i = 0; i < n.Length; i++) if (n[i] == name) return i;
			for (int i = 0; i < n.Length; i++) if (string.Equals(n[i], name, StringComparison.OrdinalIgnoreCase)) return i;
			throw new IndexOutOfRangeException(name);
		}
		public override Type GetFieldType(int i) { return Cur.Types[i]; }
		public override string GetDataTypeName(int i) { return Cur.Types[i].Name; }
		public override object GetValue(int i) { return Row[i]; }
		public override int GetValues(object[] values)
		{
			object[] r = Row;
			int n = Math.Min(values.Length, r.Length);
			Array.Copy(r, values, n);
			return n;
		}
		public override object this[int i] { get { return GetValue(i); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override bool IsDBNull(int i) { return Row[i] is DBNull; }
		/// <summary>
		/// A DBNull value gives InvalidCastException here, where SqlClient throws
		/// SqlNullValueException.
		/// </summary>
		public override string GetString(int i) { return (string)Row[i]; }
		/// <summary>
		/// These getters convert with Convert, so values of other types are accepted. SqlClient
		/// requires the column's own type and throws InvalidCastException otherwise.
		/// </summary>
		public override int GetInt32(int i) { return Convert.ToInt32(Row[i]); }
		public override short GetInt16(int i) { return Convert.ToInt16(Row[i]); }
		public override long GetInt64(int i) { return Convert.ToInt64(Row[i]); }
		public override decimal GetDecimal(int i) { return Convert.ToDecimal(Row[i]); }
		public override double GetDouble(int i) { return Convert.ToDouble(Row[i]); }
		public override float GetFloat(int i) { return Convert.ToSingle(Row[i]); }
		public override bool GetBoolean(int i) { return Convert.ToBoolean(Row[i]); }
		public override byte GetByte(int i) { return Convert.ToByte(Row[i]); }
		public override char GetChar(int i) { return Convert.ToChar(Row[i]); }
		public override DateTime GetDateTime(int i) { return (DateTime)Row[i]; }
		public override Guid GetGuid(int i) { return new Guid(Row[i].ToString()); }
		public override long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferOffset, int length)
		{
			byte[] b = (byte[])Row[i];
			if (buffer == null) return b.Length;
			int n = (int)Math.Max(0, Math.Min(length, b.Length - fieldOffset));
			Array.Copy(b, fieldOffset, buffer, bufferOffset, n);
			return n;
		}
		public override long GetChars(int i, long fieldOffset, char[] buffer, int bufferOffset, int length)
		{
			string s = GetString(i);
			if (buffer == null) return s.Length;
			int n = (int)Math.Max(0, Math.Min(length, s.Length - fieldOffset));
			s.CopyTo((int)fieldOffset, buffer, bufferOffset, n);
			return n;
		}
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this, closeConn != null); }
		public override DataTable GetSchemaTable()
		{
			// Builds only nine schema columns, with ColumnSize always -1, every column nullable
			// and none a key; SqlClient fills many more from the server's metadata.
			DataTable t = new DataTable("SchemaTable");
			t.Columns.Add("ColumnName", typeof(string));
			t.Columns.Add("ColumnOrdinal", typeof(int));
			t.Columns.Add("ColumnSize", typeof(int));
			t.Columns.Add("DataType", typeof(Type));
			t.Columns.Add("AllowDBNull", typeof(bool));
			t.Columns.Add("IsKey", typeof(bool));
			t.Columns.Add("IsUnique", typeof(bool));
			t.Columns.Add("IsAutoIncrement", typeof(bool));
			t.Columns.Add("IsReadOnly", typeof(bool));
			for (int i = 0; i < FieldCount; i++) t.Rows.Add(GetName(i), i, -1, GetFieldType(i), true, false, false, false, false);
			return t;
		}
	}

	public sealed class SqlDataAdapter : DbDataAdapter
	{
		public SqlDataAdapter() {}
		public SqlDataAdapter(SqlCommand selectCommand) { SelectCommand = selectCommand; }
		public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection) { SelectCommand = new SqlCommand(selectCommandText, selectConnection); }
		public SqlDataAdapter(string selectCommandText, string selectConnectionString) { SelectCommand = new SqlCommand(selectCommandText, new SqlConnection(selectConnectionString)); }
		public new SqlCommand SelectCommand { get { return (SqlCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
	}
}
