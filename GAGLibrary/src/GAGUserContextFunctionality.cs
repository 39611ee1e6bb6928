/*
 * Links one user, one database context and one functionality as a row of
 * gag_user_context_functionality. Save runs the base save and then an INSERT or UPDATE of the
 * three foreign keys. Loading from a row rebuilds the linked objects with one query each. Run
 * hands the link's id to the application of a runnable functionality.
 */
using System;
using System.Data;
using Devart.Data.Oracle;

namespace GALMEZA.GAG.GAGLibrary
{
	public class GAGUserContextFunctionality : GAGPersistencyObject
	{
		public GAGUserContextFunctionality()
			:
			base()
		{ }

		public GAGUserContextFunctionality(GAGUser user, GAGDbContext dbContext, GAGExtendedFunctionality functionality)
			:
			base()
		{
			_GAGUser = user;
			_GAGDbContext = dbContext;
			_GAGFunctionality = functionality;
		}

		#region Save

		public override void Save()
		{
			// Newness is read before base.Save() so that the INSERT or UPDATE choice reflects the
			// state on entry; on failure a new item's Id is reset to null, so a retry is treated
			// as new again.
			bool isNew = !this.Id.HasValue;
			base.Save();

			OracleCommand command;
			if (isNew)
			{
				command = new OracleCommand("INSERT INTO " + this.StorageName + " (id, id_user, id_db_context, id_functionality) values (:id, :id_user, :id_db_context, :id_functionality)", GAGPersistor.Persistor.Connection);
			}
			else
			{
				command = new OracleCommand("UPDATE " + this.StorageName + " SET id=:id, id_user=:id_user, id_db_context=:id_db_context, id_functionality=:id_functionality WHERE id=:id", GAGPersistor.Persistor.Connection);
			}

			try
			{
				command.Parameters.AddWithValue(":id", this.Id);
				command.Parameters.AddWithValue(":id_user", this.GAGUser.Id);
				command.Parameters.AddWithValue(":id_db_context", this.GAGDbContext.Id);
				command.Parameters.AddWithValue(":id_functionality", this.GAGFunctionality.Id);
				command.ExecuteNonQuery();
			}
			catch
			{
				if (isNew)
					this.Id = null;

				throw;
			}
			finally
			{
				command.Dispose();
			}
		}
		#endregion

		#region Load

		public override void SetByDataRow(DataRow row)
		{
			// Loads the user with its own query; the internal overload takes a user that is
			// already loaded, so callers holding one avoid that query.
			_GAGUser = new GAGUser();
			_GAGUser.Load(Convert.ToInt32(row["id_user"]));
			SetByDataRow(row, _GAGUser);
		}

		internal void SetByDataRow(DataRow row, GAGUser user)
		{
			_GAGUser = user;

			_GAGDbContext = new GAGDbContext();
			_GAGDbContext.Load(Convert.ToInt32(row["id_db_context"]));

			_GAGFunctionality = GAGExtendedFunctionality.ObjectFactory(Convert.ToInt32(row["id_functionality"]));
		}

		#endregion

		public override string StorageName { get { return StaticStorageName; } }
		internal static string StaticStorageName { get { return "gag_user_context_functionality"; } }

		#region Properties

		private GAGUser _GAGUser;
		public GAGUser GAGUser { get { return _GAGUser; } }

		private GAGDbContext _GAGDbContext;
		public GAGDbContext GAGDbContext { get { return _GAGDbContext; } }

		private GAGExtendedFunctionality _GAGFunctionality;
		public GAGExtendedFunctionality GAGFunctionality { get { return _GAGFunctionality; } }
		/// <summary>
		/// Null when the functionality is not a GAGExtendedRunFunctionality.
		/// </summary>
		public GAGExtendedRunFunctionality GAGRunFunctionality { get { return _GAGFunctionality as GAGExtendedRunFunctionality; } }

		private bool _ToDelete;
		/// <summary>
		/// Marks a saved link for removal; GAGUserContextFunctionalityList.Save deletes flagged
		/// items instead of saving them.
		/// </summary>
		public bool ToDelete { get { return _ToDelete; } set { _ToDelete = value; } }
		#endregion

		#region Run

		public void Run(string userId, string password, string connectionString, string extra, bool directCopy)
		{
			// Does nothing unless the functionality is runnable and the link has been saved with
			// an Id.
			if (this.GAGRunFunctionality != null)
			{
				if (this.Id.HasValue)
					this.GAGRunFunctionality.GAGApplication.Run(userId, password, connectionString, this.Id.Value, extra, directCopy);
			}
		}
		#endregion
	}
}
