/*
 * Keeps one user's links between database contexts and functionalities in memory and stages
 * changes before they are written. LoadFor fills the list with one joined query. AddSafe and
 * RemoveSafe edit it without duplicating links. Save writes or deletes each item, and HarmonyRoles
 * then grants or revokes roles from the saved counts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Devart.Data.Oracle;
using Devart.Data;

namespace GALMEZA.GAG.GAGLibrary
{
	public class GAGUserContextFunctionalityList : List<GAGUserContextFunctionality>
	{
		#region Load

		public void LoadFor(GAGUser user)
		{
			// These are old-style joins; the (+) on app.id keeps functionalities that have no
			// application row.
			string tables = "gag_user_context_functionality ucf, gag_db_context dbc, gag_functionality fun, gag_application app";

			// The dbc_, fun_ and app_ aliases are the prefixes passed to GAGDbContext.SetByDataRow
			// and GAGExtendedFunctionality.ObjectFactory below.
			string columns =
				"ucf.ID AS ID, " +
				"dbc.ID AS dbc_ID, dbc.NAME AS dbc_NAME, dbc.SCHEMA AS dbc_SCHEMA, dbc.TABLE_PREFIX AS dbc_TABLE_PREFIX, dbc.DB_MODEL AS dbc_DB_MODEL, dbc.DB_VERSION AS dbc_DB_VERSION, dbc.DB_ROLE_NAME AS dbc_DB_ROLE_NAME, " +
				"fun.ID as fun_ID, fun.ID_APPLICATION AS fun_ID_APPLICATION, fun.NAME AS fun_NAME, fun.DESCRIPTION AS fun_DESCRIPTION, fun.DB_MODEL AS fun_DB_MODEL, " +
				"app.ID AS app_ID, app.NAME AS app_NAME, app.DESCRIPTION AS app_DESCRIPTION, app.ICON AS app_ICON, app.ENTER_POINT AS app_ENTER_POINT, app.PATH AS app_PATH, app.GUID AS app_GUID";

			string where =
				"ucf.id_user=" + user.Id +
				"AND ucf.id_db_context = dbc.id " +
				"AND ucf.id_functionality = fun.id " +
				"AND fun.id_application = app.id(+)";

			DataTable data = GAGPersistor.Persistor.SimpleLoadTable(tables, columns, where, null, "id_functionality", false, "id");

			// Rows are appended without clearing the list, so calling LoadFor twice duplicates
			// items.
			foreach (DataRow row in data.Rows)
			{
				GAGDbContext dbContext = new GAGDbContext();
				dbContext.SetByDataRow(row, "dbc_");

				GAGExtendedFunctionality functionality = GAGExtendedFunctionality.ObjectFactory(row, "fun_", "app_");

				GAGUserContextFunctionality item = new GAGUserContextFunctionality(user, dbContext, functionality);
				item.Id = Convert.ToInt32(row["id"]);

				this.Add(item);
			}
		}
		#endregion

		public List<GAGUserContextFunctionality> GetFor(GAGDbContext dbContext)
		{
			List<GAGUserContextFunctionality> result = new List<GAGUserContextFunctionality>(100);

			// A match needs the same context object and a functionality whose DbModel equals the
			// model the context requires.
			foreach (GAGUserContextFunctionality item in this)
				if (item.GAGDbContext == dbContext && item.GAGFunctionality.DbModel == dbContext.GAGDbCompatibility.DbModelRequired)
					result.Add(item);

			return result;
		}

		public GAGUserContextFunctionality AddSafe(GAGUser user, GAGDbContext dbContext, GAGExtendedFunctionality functionality)
		{
			GAGUserContextFunctionality item = Find(user, dbContext, functionality);
			if (item == null)
			{
				item = new GAGUserContextFunctionality(user, dbContext, functionality);
				this.Add(item);
			}
			else
			{
				// Re-adding a link that is marked for deletion only clears the mark.
				item.ToDelete = false;
			}
			return item;
		}

		public GAGUserContextFunctionality RemoveSafe(GAGUser user, GAGDbContext dbContext, GAGExtendedFunctionality functionality)
		{
			GAGUserContextFunctionality item = Find(user, dbContext, functionality);
			if (item != null)
			{
				// A link that was never saved has no database row, so it is dropped from the list;
				// a saved one is only flagged and is deleted at Save. Returns null when nothing
				// matches.
				if (item.IsNew)
					RemoveAll(it => object.ReferenceEquals(it, item));
				else
					item.ToDelete = true;
			}
			return item;
		}

		public GAGUserContextFunctionality Find(GAGUser user, GAGDbContext dbContext, GAGExtendedFunctionality functionality)
		{
			// Matches by the Ids of user, context and functionality, not by reference; any null
			// argument gives null.
			if (user != null && dbContext != null && functionality != null)
			{
				foreach (GAGUserContextFunctionality item in this)
					if (item.GAGUser.Id == user.Id)
						if (item.GAGDbContext.Id == dbContext.Id)
							if (item.GAGFunctionality.Id == functionality.Id)
								return item;
			}
			return null;
		}

		public bool ContainsFunctionalityId(int functionalityId)
		{
			foreach (GAGUserContextFunctionality item in this)
				if (item.GAGFunctionality.Id == functionalityId)
					return true;

			return false;
		}

		public void Save()
		{
			foreach (GAGUserContextFunctionality item in this)
			{
				// Deleted items stay in the list after Save.
				if (item.ToDelete)
					item.Delete();
				else
					item.Save();
			}
		}

		public static void DeleteBy(GAGApplication application)
		{
			GAGPersistor.Persistor.Delete(GAGUserContextFunctionality.StaticStorageName, string.Format("id_functionality in (SELECT id FROM gag_functionality WHERE id_application={0})", application.Id));
		}

		#region HarmonyRoles
		public static void HarmonyRoles(GAGUser user)
		{
			// Groups contexts by role name and sums the user's saved links across them. With two
			// contexts sharing a role and 0 and 3 links, the sum is 3 and the role is granted;
			// only a sum of 0 revokes it. Because the counts come from database rows, in-memory
			// changes count only after Save.
			foreach (DataRow row in GAGPersistor.Persistor.SimpleLoadTable("gag_db_context dbc", string.Format("dbc.db_role_name, sum((select count(*) from gag_user_context_functionality ucf where id_user={0} and id_db_context=dbc.id)) as functionality_count", user.Id), "db_role_name is not null", "dbc.db_role_name", null, false, null).Rows)
			{
				int functionalityCount = Convert.ToInt32(row["functionality_count"]);
				string roleName = Convert.ToString(row["db_role_name"]);

				if (functionalityCount == 0)
					user.RevokeRole(roleName);
				else
					user.GrantRole(roleName);

			}
		}
		#endregion
	}
}
