/*
 * Holds one application user, read from gag_user joined with the optional gag_user_info row, and
 * writes back only the gag_user_info columns. Loading by id, by name or for the current session
 * fills the fields through SetByDataRow. Save tries an UPDATE first and falls back to an INSERT
 * when no info row exists yet. The login name comes only from gag_user, has no setter, and is the
 * grantee when roles are granted or revoked.
 */
using System;
using System.Data;

using Devart.Data.Oracle;

namespace GALMEZA.GAG.GAGLibrary
{
	public class GAGUser : GAGPersistencyObject
	{
		/// <summary>
		/// _Name starts as an empty string, while the other text fields stay null until a row is
		/// read.
		/// </summary>
		private string _Name = string.Empty;
		private string _FirstName;
		private string _LastName;

		private string _Department;
		private bool _IsSystemUser;

		public override void SetByDataRow(DataRow row)
		{
			this.Id = Convert.ToInt32(row["id"]);
			GetValue(ref _Name, row, "name");
			GetValue(ref _FirstName, row, "first_name");
			GetValue(ref _LastName, row, "last_name");

			GetValue(ref _Department, row, "department");
			GetValue(ref _IsSystemUser, row, "is_system_user");
		}

		public string Name { get { return _Name; } }
		public string FirstName { get { return _FirstName; } set { _FirstName = value; } }
		public string LastName { get { return _LastName; } set { _LastName = value; } }

		public string Department { get { return _Department; } set { _Department = value; } }
		public bool IsSystemUser { get { return _IsSystemUser; } set { _IsSystemUser = value; } }

		public override string StorageName { get { return "gag_user"; } }

		public override void Load(int id)
		{
			// The LEFT JOIN keeps users that have no gag_user_info row; their info columns come
			// back null, and nvl turns a missing is_system_user into 0.
			using (OracleCommand command = new OracleCommand(@"SELECT 
					gu.id, gu.name, 
					gui.first_name, gui.last_name, gui.department, nvl(gui.is_system_user, 0) as is_system_user
				FROM gag_user gu
				LEFT JOIN gag_user_info gui ON gui.id = gu.id
				WHERE gu.id = :id", GAGPersistor.Persistor.Connection))
			{
				command.Parameters.AddWithValue("id", id);

				using (OracleDataAdapter dataAdapter = new OracleDataAdapter(command))
				{
					DataTable table = new DataTable();
					dataAdapter.Fill(table);

					// Zero rows and more than one row both raise the same exception.
					if (table.Rows.Count != 1)
						throw new RowNotInTableException("Uvedenému identifikátoru neodpovídá ve zdrojové tabulce žádný záznam.");

					SetByDataRow(table.Rows[0]);
				}
			}
		}

		public override string ToString()
		{
			return $"{this.IdAsFormatedString}; {this.Name}";
		}

		public void Load(string name)
		{
			using (OracleCommand command = new OracleCommand($"SELECT id FROM {this.StorageName} WHERE name = :name", GAGPersistor.Persistor.Connection))
			{
				command.Parameters.AddWithValue("name", name);
				// If no user has this name, ExecuteScalar returns null and Convert.ToInt32 turns
				// it into 0, so Load(0) then throws unless a user with id 0 exists.
				this.Load(Convert.ToInt32(command.ExecuteScalar()));
			}
		}

		public override void Save()
		{
			// Update reports whether any row was affected; zero rows means the user has no
			// gag_user_info row yet, so Insert creates one under the same id.
			if (Update())
				return;
			Insert();
		}

		private bool Update()
		{
			using (OracleCommand command = new OracleCommand(@"UPDATE gag_user_info 
				SET
					first_name = :first_name,
					last_name = :last_name,
					department = :department,
				    is_system_user = :is_system_user
				WHERE id = :id", GAGPersistor.Persistor.Connection))
			{
				command.Parameters.Add("id", Id);
				command.Parameters.Add("first_name", FirstName);
				command.Parameters.Add("last_name", LastName);
				command.Parameters.Add("department", Department);
				// The flag is stored as 1 or 0.
				command.Parameters.Add("is_system_user", IsSystemUser ? 1 : 0);
				return command.ExecuteNonQuery() > 0;
			}
		}

		private void Insert()
		{
			using (OracleCommand command = new OracleCommand(@"INSERT INTO gag_user_info
				(id, first_name, last_name, department, is_system_user)
				VALUES 
				(:id, :first_name, :last_name, :department, :is_system_user)", GAGPersistor.Persistor.Connection))
			{
				command.Parameters.Add("id", Id);
				command.Parameters.Add("first_name", FirstName);
				command.Parameters.Add("last_name", LastName);
				command.Parameters.Add("department", Department);
				command.Parameters.Add("is_system_user", IsSystemUser ? 1 : 0);
				command.ExecuteNonQuery();
			}
		}

		public void LoadCurrent()
		{
			// Same query as Load(int), but it matches on Oracle's USER, the login name of the
			// current session, instead of an id parameter.
			using (OracleCommand command = new OracleCommand(@"SELECT 
					gu.id, gu.name, 
					gui.first_name, gui.last_name, gui.department, nvl(gui.is_system_user, 0) as is_system_user
				FROM gag_user gu
				LEFT JOIN gag_user_info gui ON gui.id = gu.id
				WHERE gu.name = user", GAGPersistor.Persistor.Connection))
			{
				using (OracleDataAdapter dataAdapter = new OracleDataAdapter(command))
				{
					DataTable table = new DataTable();
					dataAdapter.Fill(table);

					if (table.Rows.Count != 1)
						throw new RowNotInTableException("Uvedenému identifikátoru neodpovídá ve zdrojové tabulce žádný záznam.");

					SetByDataRow(table.Rows[0]);
				}
			}
		}

		public void GrantRole(string roleName)
		{
			// The role name and the user's name are concatenated into the statement text.
			GAGPersistor.Persistor.ExecuteNonQuery("GRANT " + roleName + " TO " + Name);
		}

		public void RevokeRole(string roleName)
		{
			try
			{
				GAGPersistor.Persistor.ExecuteNonQuery("REVOKE " + roleName + " FROM " + Name);
			}
			catch (OracleException exception)
			{
				// Oracle error code 1951 is ignored, and every other Oracle error is rethrown.
				if (exception.Code != 1951)
					throw;
			}
		}
	}
}
