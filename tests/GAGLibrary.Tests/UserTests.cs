/*
 * Tests, against a database with the GAG tables, loading, saving and listing users, and granting
 * or revoking a PostgreSQL role for each context. The "db" collection keeps these tests from
 * running in parallel with each other.
 */
using System;
using System.Data;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// Users (load by id, by name, current; save; roles), GAGUserList, HarmonyRoles.
	[Collection("db")]
	public class UserTests
	{
		[Fact]
		public void UsersLoadSaveAndList()
		{
			Db.Run(() => {
				Db.Login();
				GAGUser current = GAGUserList.GetCurrentUser();
				Assert.Equal("gag_admin", current.Name);
				GAGUser other = Db.User("gag_other");
				other.FirstName = "Jana";
				other.IsSystemUser = true;
				// The user is saved twice with different fields changed. The reload checks that
				// both saves kept their fields and that the second save did not add another
				// gag_user_info row.
				other.Save();
				other.Department = "Vývoj";
				other.IsSystemUser = false;
				other.Save();

				GAGUser loaded = new GAGUser();
				loaded.Load(other.Id.Value);
				Assert.Equal(new[] { "gag_other", "Jana", "Vývoj" }, new[] { loaded.Name, loaded.FirstName, loaded.Department });
				Assert.False(loaded.IsSystemUser);
				Assert.Equal(1, Db.Scalar("SELECT count(*) FROM gag_user_info WHERE id = :id", "id", other.Id));

				// a user without gag_user_info reads as no system user
				int bare = Db.Insert("gag_user", "name", "bez_udaju");
				// The row is taken from the listing before the user is deleted, so the assertion
				// reads a DataRow that is already held.
				DataRow row = new GAGUserList().LoadForListing().Select("id = " + bare)[0];
				GAGPersistor.Persistor.Delete("gag_user", bare);
				Assert.Equal(0, Convert.ToInt32(row["is_system_user"]));
				// An unknown id throws instead of leaving an empty user.
				Assert.Throws<RowNotInTableException>(() => new GAGUser().Load(-1));
				Assert.Throws<RowNotInTableException>(() => Db.User("nikdo"));
			});
		}

		[Fact]
		public void HarmonyRolesGrantsTheContextRoleWhileTheUserHasFunctionalitiesThere()
		{
			Db.Run(() => {
				Db.Login();
				GAGUser other = Db.User("gag_other");
				// The context names gag_context_role, the role HarmonyRoles gives to users who
				// have functionalities in it.
				int context = Db.Insert("gag_db_context", "name", "Role", "db_model", "GAG", "db_version", 1, "db_role_name", "gag_context_role");
				int ucf = Db.Insert("gag_user_context_functionality", "id_user", other.Id, "id_db_context", context, "id_functionality", 1);
				// Counts the memberships of user u in role r in the PostgreSQL catalogue.
				const string member = "SELECT count(*) FROM pg_auth_members m JOIN pg_roles r ON r.oid = m.roleid JOIN pg_roles u ON u.oid = m.member WHERE r.rolname = :r AND u.rolname = :u";
				try {
					GAGUserContextFunctionalityList.HarmonyRoles(other);
					Assert.Equal(1, Db.Scalar(member, "r", "gag_context_role", "u", "gag_other"));
					GAGPersistor.Persistor.Delete("gag_user_context_functionality", ucf);
					// Once the user's only functionality in that context is gone, a second call
					// takes the membership away.
					GAGUserContextFunctionalityList.HarmonyRoles(other);
					Assert.Equal(0, Db.Scalar(member, "r", "gag_context_role", "u", "gag_other"));
				} finally {
					GAGPersistor.Persistor.Delete("gag_user_context_functionality", ucf);
					GAGPersistor.Persistor.Delete("gag_db_context", context);
				}
			});
		}
	}
}
