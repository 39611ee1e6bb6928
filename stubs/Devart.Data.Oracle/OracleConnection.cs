// Replacement of the Oracle client (Devart.Data.Oracle), written for this project: neither the client nor an
// Oracle server can be had here. OracleConnection keeps Oracle's connection string keys (Data Source = host,
// Service Name or SID = database, Port, User Id, Password) and opens a PostgreSQL connection through Npgsql;
// every statement goes on to PostgreSQL after OracleSql has rewritten the Oracle forms PostgreSQL does not take.
using System;
using System.Data;
using System.Data.Common;
using Npgsql;

namespace Devart.Data.Oracle
{
	public class OracleConnection : DbConnection
	{
		private readonly DbConnectionStringBuilder _Builder = new DbConnectionStringBuilder();
		private NpgsqlConnection _Connection;
		private OracleTransaction _Transaction;

		public OracleConnection() { }

		public OracleConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return _Builder.ConnectionString; }
			set { _Builder.ConnectionString = value ?? string.Empty; }
		}

		private string Get(string key)
		{
			object value;
			return _Builder.TryGetValue(key, out value) ? Convert.ToString(value) : string.Empty;
		}

		public string Server { get { return Get("Data Source"); } set { _Builder["Data Source"] = value; } }
		public string Sid { get { return Get("SID"); } set { _Builder["SID"] = value; } }
		/// <summary>
		/// Without a Port key this gives 5432, PostgreSQL's port, whereas dotConnect for Oracle
		/// defaults to 1521.
		/// </summary>
		public int Port { get { int port; return int.TryParse(Get("Port"), out port) ? port : 5432; } set { _Builder["Port"] = value; } }
		/// <summary>
		/// Direct is stored but Open never reads it; in dotConnect it chooses a TCP connection
		/// without Oracle client software.
		/// </summary>
		public bool Direct { set { _Builder["Direct"] = value; } }
		public string UserId { get { return Get("User Id"); } set { _Builder["User Id"] = value; } }
		public string Password { get { return Get("Password"); } set { _Builder["Password"] = value; } }
		public string Name { get; set; }

		public override string Database { get { return Sid.Length > 0 ? Sid : Get("Service Name"); } }
		public override string DataSource { get { return Server; } }
		public override string ServerVersion { get { return _Connection == null ? string.Empty : _Connection.ServerVersion; } }
		public override ConnectionState State { get { return _Connection == null ? ConnectionState.Closed : _Connection.State; } }

		internal NpgsqlConnection Npgsql { get { return _Connection; } }

		public override void Open()
		{
			NpgsqlConnectionStringBuilder target = new NpgsqlConnectionStringBuilder();
			target.Host = Server;
			target.Port = Port;
			target.Database = Database;
			target.Username = UserId;
			target.Password = Password;
			target.ApplicationName = Name;
			// Pooling is off here, while dotConnect pools connections by default, so each Open
			// starts a new server session.
			target.Pooling = false;
			NpgsqlConnection connection = new NpgsqlConnection(target.ConnectionString);
			try
			{
				connection.Open();
			}
			catch (Exception e)
			{
				connection.Dispose();
				throw OracleException.From(e);
			}
			_Connection = connection;
			OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
		}

		public override void Close()
		{
			if (_Connection == null)
				return;
			_Connection.Dispose();
			_Connection = null;
			_Transaction = null;
			OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
		}

		public override void ChangeDatabase(string databaseName)
		{
			throw new NotSupportedException();
		}

		public new OracleTransaction BeginTransaction()
		{
			return (OracleTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
		}

		/// <summary>
		/// The isolation level asked for is ignored and the server's default applies; dotConnect
		/// starts the transaction at the level given.
		/// </summary>
		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			try
			{
				_Transaction = new OracleTransaction(this, _Connection.BeginTransaction());
			}
			catch (PostgresException e)
			{
				throw OracleException.From(e);
			}
			return _Transaction;
		}

		public void Commit()
		{
			_Transaction.Commit();
		}

		public void Rollback()
		{
			_Transaction.Rollback();
		}

		internal void EndTransaction(OracleTransaction transaction)
		{
			if (_Transaction == transaction)
				_Transaction = null;
		}

		public new OracleCommand CreateCommand()
		{
			return new OracleCommand(string.Empty, this);
		}

		public OracleCommand CreateCommand(string commandText)
		{
			return new OracleCommand(commandText, this);
		}

		protected override DbCommand CreateDbCommand()
		{
			return CreateCommand();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}
	}

	public class OracleTransaction : DbTransaction
	{
		private readonly OracleConnection _Connection;
		private readonly NpgsqlTransaction _Transaction;

		internal OracleTransaction(OracleConnection connection, NpgsqlTransaction transaction)
		{
			_Connection = connection;
			_Transaction = transaction;
		}

		protected override DbConnection DbConnection { get { return _Connection; } }
		public override IsolationLevel IsolationLevel { get { return _Transaction.IsolationLevel; } }

		public override void Commit()
		{
			try
			{
				_Transaction.Commit();
			}
			catch (PostgresException e)
			{
				throw OracleException.From(e);
			}
			finally
			{
				_Connection.EndTransaction(this);
			}
		}

		public override void Rollback()
		{
			_Transaction.Rollback();
			_Connection.EndTransaction(this);
		}
	}
}
