// Stand-in for SQL Server's client (System.Data.SqlClient) on SQLite: the connection.
// SQL Server cannot be had here; the data lives in one SQLite file (Mono.Data.Sqlite), named by the connection string's
// "Data Source" key. A missing file is made and filled by running schema.sql (T-SQL, beside the file) through this client.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
	public sealed class SqlConnection : DbConnection
	{
		static readonly object creating = new object();
		string connStr = "";
		string path;
		bool open;
		SqliteConnection db;
		internal string FilePath { get { return path; } }
		internal int TranCount;

		static SqlConnection()
		{
			SqliteFunction.RegisterFunction(typeof(TSqlFunction));
			SqliteFunction.RegisterFunction(typeof(TSqlCollation));
		}

		public SqlConnection() {}
		public SqlConnection(string connectionString) { connStr = connectionString ?? ""; }

		public override string ConnectionString { get { return connStr; } set { connStr = value ?? ""; } }
		public override string Database { get { return ""; } }
		public override string DataSource { get { return DbPath(connStr); } }
		public override string ServerVersion { get { return "09.00.0000"; } }
		public override ConnectionState State { get { return open ? ConnectionState.Open : ConnectionState.Closed; } }

		// The database file: "Data Source" of the connection string; ~/ or a relative path is taken from the application root
		internal static string DbPath(string cs)
		{
			string file = null;
			foreach (string part in (cs ?? "").Split(';'))
			{
				int i = part.IndexOf('=');
				if (i > 0 && part.Substring(0, i).Trim().ToLower() == "data source") file = part.Substring(i + 1).Trim();
			}
			if (string.IsNullOrEmpty(file)) file = "~/App_Data/Toxic.db";
			if (file.StartsWith("~")) file = file.Substring(1).TrimStart('/', '\\');
			if (Path.IsPathRooted(file)) return file;
			string root = System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath;
			if (string.IsNullOrEmpty(root)) root = AppDomain.CurrentDomain.BaseDirectory;
			return Path.GetFullPath(Path.Combine(root, file));
		}

		internal static SqliteConnection OpenFile(string file)
		{
			SqliteConnection c = new SqliteConnection("Data Source=" + file + ";Version=3;Journal Mode=WAL;Default Timeout=30;Pooling=False");
			c.Open();
			using (SqliteCommand cmd = c.CreateCommand())
			{
				cmd.CommandText = "PRAGMA busy_timeout=30000";
				cmd.ExecuteNonQuery();
				cmd.CommandText = "PRAGMA journal_mode=WAL";
				cmd.ExecuteNonQuery();
			}
			return c;
		}

		public override void Open()
		{
			if (open) throw new InvalidOperationException("The connection was not closed. The connection's current state is open.");
			path = DbPath(connStr);
			if (!File.Exists(path)) Create(path);
			open = true;
		}

		// The SQLite file is open only while a command runs (results are read in full) or a transaction lasts,
		// so that the connections the code never closes hold nothing
		internal SqliteConnection Db
		{
			get
			{
				if (!open) throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is closed.");
				if (db == null) db = OpenFile(path);
				return db;
			}
		}

		internal void Release()
		{
			if (TranCount == 0 && db != null) { db.Dispose(); db = null; }
		}

		// A new database: schema.sql beside the file runs into a temporary file, which then takes the file's name
		static void Create(string file)
		{
			lock (creating)
			{
				if (File.Exists(file)) return;
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				string tmp = file + "." + System.Diagnostics.Process.GetCurrentProcess().Id + ".tmp";
				if (File.Exists(tmp)) File.Delete(tmp);
				string schema = Path.Combine(Path.GetDirectoryName(file), "schema.sql");
				using (SqlConnection c = new SqlConnection("Data Source=" + tmp))
				{
					c.path = tmp;
					c.open = true;
					if (File.Exists(schema)) new TSqlEngine(c).Run(File.ReadAllText(schema), CommandType.Text, null);
					c.Release();
					TSqlEngine.ForgetSchema();
				}
				SqliteConnection.ClearAllPools();
				try { File.Move(tmp, file); }
				catch (IOException) { if (!File.Exists(file)) throw; }
				foreach (string f in new string[] { tmp, tmp + "-wal", tmp + "-shm" }) if (File.Exists(f)) File.Delete(f);
			}
		}

		public override void Close()
		{
			open = false;
			if (db == null) return;
			if (TranCount > 0)
			{
				TranCount = 0;
				try { using (SqliteCommand cmd = db.CreateCommand()) { cmd.CommandText = "ROLLBACK"; cmd.ExecuteNonQuery(); } } catch {}
			}
			db.Dispose();
			db = null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) Close();
			base.Dispose(disposing);
		}

		public override void ChangeDatabase(string databaseName) {}
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
		protected override DbCommand CreateDbCommand() { return new SqlCommand(null, this); }
	}

	public sealed class SqlException : DbException
	{
		int number;
		internal SqlException(string message, int number, Exception inner) : base(message, inner) { this.number = number; }
		public int Number { get { return number; } }
	}
}
