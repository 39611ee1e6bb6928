// Replacement of the Oracle client (Devart.Data.Oracle), written for this project: OracleCommand runs its text,
// rewritten by OracleSql, on the connection's PostgreSQL session through Npgsql. Parameters are named "x" or ":x"
// (Npgsql takes :x placeholders); a null value goes as DBNull.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using Npgsql;

namespace Devart.Data.Oracle
{
	public class OracleCommand : DbCommand
	{
		private readonly NpgsqlCommand _Command = new NpgsqlCommand();
		private readonly OracleParameterCollection _Parameters;
		private OracleConnection _Connection;

		public OracleCommand(string commandText, OracleConnection connection)
		{
			CommandText = commandText;
			_Connection = connection;
			_Parameters = new OracleParameterCollection(_Command.Parameters);
		}

		public override string CommandText { get; set; }
		public override int CommandTimeout { get { return _Command.CommandTimeout; } set { _Command.CommandTimeout = value; } }
		/// <summary>
		/// CommandType is only stored, because Prepared always sends the text as SQL;
		/// StoredProcedure does not call a procedure by name as Devart's command does.
		/// </summary>
		public override CommandType CommandType { get; set; } = CommandType.Text;
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }

		public new OracleConnection Connection { get { return _Connection; } set { _Connection = value; } }
		protected override DbConnection DbConnection { get { return _Connection; } set { _Connection = (OracleConnection)value; } }
		protected override DbTransaction DbTransaction { get; set; }

		public new OracleParameterCollection Parameters { get { return _Parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return _Parameters; } }

		protected override DbParameter CreateDbParameter()
		{
			return new NpgsqlParameter();
		}

		public override void Cancel()
		{
			_Command.Cancel();
		}

		/// <summary>
		/// Prepare does nothing in this stub, while Devart's command prepares the statement on the
		/// server; each execution here sends the rewritten text again.
		/// </summary>
		public override void Prepare() { }

		private NpgsqlCommand Prepared()
		{
			_Command.Connection = _Connection.Npgsql;
			_Command.CommandText = OracleSql.Rewrite(CommandText);
			if (OracleMonitor.IsAnyActive)
				Trace.WriteLine(_Command.CommandText, "OracleMonitor");
			return _Command;
		}

		public override int ExecuteNonQuery()
		{
			try
			{
				return Prepared().ExecuteNonQuery();
			}
			catch (PostgresException e)
			{
				throw OracleException.From(e);
			}
		}

		public override object ExecuteScalar()
		{
			try
			{
				return Prepared().ExecuteScalar();
			}
			catch (PostgresException e)
			{
				throw OracleException.From(e);
			}
		}

		/// <summary>
		/// behavior is ignored, because the reader is always opened plainly; flags such as
		/// CloseConnection or SingleRow have no effect here, unlike in Devart's command.
		/// </summary>
		public new OracleDataReader ExecuteReader(CommandBehavior behavior)
		{
			try
			{
				using (NpgsqlDataReader reader = Prepared().ExecuteReader())
				{
					return new OracleDataReader(reader);
				}
			}
			catch (PostgresException e)
			{
				throw OracleException.From(e);
			}
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			return ExecuteReader(behavior);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_Command.Dispose();
			base.Dispose(disposing);
		}
	}

	public class OracleParameterCollection : DbParameterCollection
	{
		private readonly NpgsqlParameterCollection _Items;

		internal OracleParameterCollection(NpgsqlParameterCollection items)
		{
			_Items = items;
		}

		private static string Name(string name)
		{
			return name.TrimStart(':');
		}

		public DbParameter Add(string parameterName, object value)
		{
			return AddWithValue(parameterName, value);
		}

		public DbParameter AddWithValue(string parameterName, object value)
		{
			return _Items.AddWithValue(Name(parameterName), value ?? DBNull.Value);
		}

		public override int Count { get { return _Items.Count; } }
		public override object SyncRoot { get { return ((ICollection)_Items).SyncRoot; } }
		public override int Add(object value) { return _Items.Add(value); }
		public override void AddRange(Array values) { _Items.AddRange(values); }
		public override void Clear() { _Items.Clear(); }
		public override bool Contains(object value) { return _Items.Contains(value); }
		public override bool Contains(string value) { return _Items.Contains(Name(value)); }
		public override void CopyTo(Array array, int index) { _Items.CopyTo(array, index); }
		public override IEnumerator GetEnumerator() { return _Items.GetEnumerator(); }
		public override int IndexOf(object value) { return _Items.IndexOf(value); }
		public override int IndexOf(string parameterName) { return _Items.IndexOf(Name(parameterName)); }
		public override void Insert(int index, object value) { _Items.Insert(index, value); }
		public override void Remove(object value) { _Items.Remove(value); }
		public override void RemoveAt(int index) { _Items.RemoveAt(index); }
		public override void RemoveAt(string parameterName) { _Items.RemoveAt(Name(parameterName)); }
		protected override DbParameter GetParameter(int index) { return _Items[index]; }
		protected override DbParameter GetParameter(string parameterName) { return _Items[Name(parameterName)]; }
		protected override void SetParameter(int index, DbParameter value) { _Items[index] = (NpgsqlParameter)value; }
		protected override void SetParameter(string parameterName, DbParameter value) { _Items[Name(parameterName)] = (NpgsqlParameter)value; }
	}

	public class OracleDataAdapter : DbDataAdapter
	{
		public OracleDataAdapter(OracleCommand selectCommand)
		{
			SelectCommand = selectCommand;
		}
	}

	/// <summary>While a monitor is active, every statement sent to the server is written to the trace listeners.</summary>
	public class OracleMonitor
	{
		private static int _ActiveCount;
		private bool _IsActive;

		internal static bool IsAnyActive { get { return _ActiveCount > 0; } }

		public bool IsActive
		{
			get { return _IsActive; }
			set
			{
				if (value != _IsActive)
					_ActiveCount += value ? 1 : -1;
				_IsActive = value;
			}
		}
	}
}
