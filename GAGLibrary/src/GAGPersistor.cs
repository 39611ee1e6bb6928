using System;
using Devart.Data.Oracle;
using System.Data;

namespace GALMEZA.GAG.GAGLibrary
{
	/// <summary>
	/// Provides interfaces with persistence storage.
	/// </summary>
	public class GAGPersistor
	{

		/// <summary>
		/// Provides access to OracleMonitor
		/// </summary>
		private static OracleMonitor _Monitor;

		/// <summary>
		/// Current persistor.
		/// </summary>
		private static GAGPersistor _CurrentPersistor;

		/// <summary>
		/// Provides current persistor.
		/// </summary>
		public static GAGPersistor Persistor
		{
			get
			{
				return _CurrentPersistor;
			}
		}

		/// <summary>
		/// Create new GAGPersistor.
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="userId"></param>
		/// <param name="password"></param>
		/// <param name="isMonitor"></param>
		/// <returns></returns>
		public static GAGPersistor InitNewPersistor(string connectionString, string userId, string password, bool isMonitor)
		{
			_CurrentPersistor = new GAGPersistor(connectionString, userId, password, isMonitor);
			return _CurrentPersistor;
		}

		/// <summary>
		/// Create new GAGPersistor.
		/// </summary>
		/// <param name="dataSource"></param>
		/// <param name="serviceName"></param>
		/// <param name="userId"></param>
		/// <param name="password"></param>
		/// <param name="isMonitor"></param>
		/// <returns></returns>
		public static GAGPersistor InitNewPersistor(string dataSource, string serviceName, string userId, string password, bool isMonitor)
		{
			return InitNewPersistor("Data Source=" + dataSource + ";Service name=" + serviceName, userId, password, isMonitor);
		}

		public static void MonitorOn()
		{
			if (_Monitor == null) {
				_Monitor = new OracleMonitor();
			}
			_Monitor.IsActive = true;
		}

		public static void MonitorOff()
		{
			if (_Monitor != null) {
				_Monitor.IsActive = false;
			}
		}

		public string MonitorState
		{
			get
			{
				return _Monitor == null ? "Neinicializován" : (_Monitor.IsActive ? "Inicializován, aktivní" : "Inicializován, neaktivní");
			}
		}


			
		/// <summary>
		/// Get direct connection to Oracle DB.
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="userId"></param>
		/// <param name="password"></param>
		/// <param name="isMonitor"></param>
		private GAGPersistor(string connectionString, string userId, string password, bool isMonitor)
		{
			if (isMonitor) {
				MonitorOn();
			} else {
				MonitorOff();
			}
			_Connection = new OracleConnectionRAC(connectionString);
			_Connection.UserId = userId;
			_Connection.Password = password;
		}

		/// <summary>
		/// Provides controls of connection.
		/// </summary>
		private readonly OracleConnectionRAC _Connection;

		/// <summary>
		/// Provides  controls of connection to DB.
		/// </summary>
		public OracleConnection Connection
		{
			get
			{
				return _Connection;
			}
		}

		/// <summary>
		/// Get new unique Id value.
		/// </summary>
		/// <returns></returns>
		internal int GetNewId()
		{
			return GetNewId("gag_id_provider");
		}

		/// <summary>
		/// Get new unique Id value from selected sequencer.
		/// </summary>
		/// <param name="sequencer"></param>
		/// <returns></returns>
		internal int GetNewId(string sequencer)
		{
			string query = "SELECT " + sequencer + ".NEXTVAL FROM dual";
			using (OracleCommand cmd = Persistor.Connection.CreateCommand()) {
				cmd.CommandText = query;
				using (OracleDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleResult)) {
					if (reader.Read()) {
						return reader.GetInt32(0);
					} else {
						throw new ArgumentOutOfRangeException("Unattached Id.");
					}
				}
			}
		}

		/// <summary>
		/// Safety get single from query.
		/// </summary>
		/// <param name="query"></param>
		/// <returns></returns>
		public object GetSingleResult(string query)
		{
			using (OracleCommand cmd = Persistor.Connection.CreateCommand()) {
				cmd.CommandText = query;
				using (OracleDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.SingleResult))
					return reader.Read() ? reader.GetValue(0) : null;
			}
		}

		/// <summary>
		/// Load all rows from table as DataTable.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fields"></param>
		/// <returns></returns>
		public System.Data.DataTable SimpleLoadTable(string tableName, string fields)
		{
			return SimpleLoadTable(tableName, fields, null, null, null);
		}

		/// <summary>
		/// Load all rows from table as DataTable.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fields"></param>
		/// <param name="where"></param>
		/// <param name="group"></param>
		/// <param name="order"></param>
		/// <returns></returns>
		public System.Data.DataTable SimpleLoadTable(string tableName, string fields, string where, string group, string order)
		{
			return SimpleLoadTable(tableName, fields, where, group, order, false, null);
		}

		/// <summary>
		/// Load all rows from table as DataTable.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="fields"></param>
		/// <param name="where"></param>
		/// <param name="group"></param>
		/// <param name="order"></param>
		/// <returns></returns>
		public System.Data.DataTable SimpleLoadTable(string tableName, string fields, string where, string group,
			string order, bool isDistinct, string primaryKey)
		{

			string cmdWhere = string.IsNullOrEmpty(where) ? string.Empty : "WHERE " + where;
			string cmdGroup = string.IsNullOrEmpty(group) ? string.Empty : "GROUP BY " + group;
			string cmdOrder = string.IsNullOrEmpty(order) ? string.Empty : "ORDER BY " + order;
			string cmdDistinct = isDistinct ? "DISTINCT" : string.Empty;

			string cmdText = string.Format("SELECT {5} {0} FROM {1} {2} {3} {4}", fields, tableName, cmdWhere, cmdGroup, cmdOrder, cmdDistinct);
			System.Data.DataTable dataTable = new System.Data.DataTable();

			using (OracleCommand cmd = new OracleCommand(cmdText, Persistor.Connection)) {
				using (OracleDataAdapter adapter = new OracleDataAdapter(cmd)) {
					adapter.Fill(dataTable);
					if (!string.IsNullOrEmpty(primaryKey)) {
						dataTable.PrimaryKey = new System.Data.DataColumn[] { dataTable.Columns[primaryKey] };
					}
				}
			}
			return dataTable;
		}

		/// <summary>
		/// Load row from table.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="id"></param>
		/// <param name="fields"></param>
		/// <returns></returns>
		public DataRow LoadObject(string tableName, int id, string fields)
		{
			string strCmd = "SELECT " + fields + " FROM " + tableName + " WHERE id=:id";
			DataRow dataRow = null;
            using (OracleCommand cmd = new OracleCommand(strCmd, Persistor.Connection)) {
                cmd.Parameters.AddWithValue(":id", id);
                DataTable resultTable = new DataTable();
                using (OracleDataAdapter oda = new OracleDataAdapter(cmd)) {
                        oda.Fill(resultTable);
                }
                if (resultTable.Rows.Count == 1) {
                dataRow = resultTable.Rows[0];
                }
            }
            return dataRow;
		}

		/// <summary>
		/// Delete row from table.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="id"></param>
		public void Delete(string tableName, int id)
		{            
            using (OracleCommand cmd = new OracleCommand("DELETE FROM " + tableName + " WHERE id=:id", Persistor.Connection)) {
                cmd.Parameters.AddWithValue(":id", id);
                cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Delete rows from table.
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="condition"></param>
		public void Delete(string tableName, string condition)
		{
            using (OracleCommand cmd = new OracleCommand("DELETE FROM " + tableName + " WHERE " + condition, Persistor.Connection)) {
                cmd.ExecuteNonQuery();
			}
		}

		private const String SQL_QUERY_GET_SYS_USER = "SELECT user FROM dual";

		/// <summary>
		/// Return DB user of actual connection.
		/// </summary>
		/// <returns></returns>
		public string GetSysUserName()
		{
			return Convert.ToString(GetSingleResult(SQL_QUERY_GET_SYS_USER));
		}

		/// <summary>
		/// Change the password of user.
		/// </summary>
		/// <param name="newPassword"></param>
		public void ChangePassword(string newPassword) 
		{
			ExecuteNonQuery("ALTER USER " + 
			GetSysUserName() + " IDENTIFIED BY \"" + (newPassword ?? string.Empty).Replace("\"", string.Empty) + "\"");
		}

		/// <summary>
		/// Execute quuery without output.
		/// </summary>
		/// <param name="query"></param>
		public int ExecuteNonQuery(string query) 
		{
			using (OracleCommand cmd = new OracleCommand(query, Persistor.Connection)) {
				return cmd.ExecuteNonQuery();
			}
		}
	}
}
