/*
 * Checks the program-side object against a live database: logging in from command-line switches,
 * recording activity, finding its own newer release and round-tripping settings. Its release
 * lookup rests on the entry assembly's GUID, which Db's domain provides.
 */
using System;
using System.Data;
using System.IO;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// AGAGApplication, the program's side of the library (this test program is its entry assembly).
	[Collection("db")]
	public class AGAGApplicationTests
	{
		[Fact]
		public void ApplicationLogsInKeepsSettingsAndFindsItsNewRelease()
		{
			Db.Run(() => {
				Db.Login(); // fails here, not in OpenConnection's message box, where the database is missing
				AGAGApplication gag = new AGAGApplication(new CommandLine(new[] { "/uid:gag_admin", "/pwd:gag_admin", "/con:" + Db.Connection }));
				bool opened = false;
				// The handler keeps only the latest state, so the same flag proves both the open
				// and, at the end, the close.
				gag.StateChanged += (sender, args) => opened = args.CurrentState == ConnectionState.Open;
				gag.OpenConnection();
				Assert.True(opened && gag.IsConnected);
				Assert.Equal("gag_admin", gag.CurrentUser.Name);
				const string activity = "SELECT count(*) FROM gag_activity_info WHERE db_user_name = :u AND assembly_name = :a";
				// Counting before and after makes rows left by earlier runs irrelevant.
				long activities = Db.Scalar(activity, "u", "gag_admin", "a", "Kalkulačka");
				gag.SaveActivityInfo("Kalkulačka", "GAG");
				Assert.Equal(activities + 1, Db.Scalar(activity, "u", "gag_admin", "a", "Kalkulačka"));

				// GAG's own record, found by the entry assembly's GUID (its version here is 0.0.0.0)
				GAGApplication.GetByGuid(gag.Guid)?.Delete();
				GAGApplication own = ApplicationTests.NewApplication("GAG");
				own.Guid = gag.Guid;
				own.Save();
				try {
					Assert.Null(gag.GetNewRelease());
					new GAGRelease { Application = own, Version = new Version(1, 0, 0, 0), GAGDbCompatibility = new GAGDbCompatibility("gag", 3) }.Save();
					Assert.Equal(new Version(1, 0, 0, 0), gag.GetNewRelease().Version);
				} finally {
					own.Delete();
				}

				gag.Password = "tajné heslo";
				gag.SaveSettings();
				// The password must not appear as plain text in the settings file. Yet a new
				// instance with an empty command line reads back user, password and connection
				// from it.
				Assert.DoesNotContain("tajné heslo", File.ReadAllText(gag.UserAppStorage));
				AGAGApplication again = new AGAGApplication(new CommandLine(new string[0]));
				Assert.Equal(new[] { "gag_admin", "tajné heslo", Db.Connection }, new[] { again.UserId, again.Password, again.ConnectionString });

				gag.CloseConnection();
				Assert.False(opened || gag.IsConnected);
				Assert.Null(gag.CurrentUser);
			});
		}
	}
}
