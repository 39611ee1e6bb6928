/*
 * Supplies the user listing as a raw DataTable of users with their optional info columns, plus a
 * shortcut that loads the user for the current session's login.
 */
using System.Collections.Generic;
using System.Data;

using Devart.Data.Oracle;

namespace GALMEZA.GAG.GAGLibrary
{
	public class GAGUserList : List<GAGUser>
	{
		public DataTable LoadForListing()
		{
			// Rows are not added to this list; the caller gets only the table.
			using (OracleCommand command = new OracleCommand(@"SELECT 
					gu.id, gu.name, 
					gui.first_name, gui.last_name, gui.department, nvl(gui.is_system_user, 0) as is_system_user
				FROM gag_user gu
				LEFT JOIN gag_user_info gui ON gui.id = gu.id
				ORDER BY gui.is_system_user, gu.name", GAGPersistor.Persistor.Connection))
			{
				using (OracleDataAdapter dataAdapter = new OracleDataAdapter(command))
				{
					DataTable result = new DataTable();
					dataAdapter.Fill(result);

					return result;
				}
			}
		}

		public static GAGUser GetCurrentUser()
		{
			GAGUser user = new GAGUser();
			user.LoadCurrent();

			return user;
		}
	}
}
