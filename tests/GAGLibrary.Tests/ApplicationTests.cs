/*
 * Tests applications and their releases in the database: saving and loading, paths, listings,
 * deletion with its dependants, downloading and running packs, and trimming old releases.
 * NewApplication builds each test's fixture. It also points the static GAGTempPath at a fresh
 * folder that later steps of the calling test read, such as the pack's zip and download targets.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using Devart.Data.Oracle;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GALMEZA.GAG.GAGLibrary.Tests
{
	// Applications and their releases, with packs, in the database.
	[Collection("db")]
	public class ApplicationTests
	{
		// A saved application (its temporary folder under a fresh GagTempPath) with releases of the given versions,
		// each packed from a folder holding app.exe (this test program) and data/info.txt.
		internal static GAGApplication NewApplication(string name, params string[] versions)
		{
			// GAGTempPath is static, so each call moves it for every application until the next
			// call.
			string temp = Path.Combine(Path.GetTempPath(), "gag-" + Guid.NewGuid().ToString("N"));
			GAGApplication.GAGTempPath = temp;
			GAGApplication application = new GAGApplication { Name = name, Description = "pokus", EnterPoint = "app.exe", Guid = Guid.NewGuid() };
			application.Save();
			string folder = Path.Combine(temp, "pack");
			Directory.CreateDirectory(Path.Combine(folder, "data"));
			// The test assembly itself is packed as app.exe, so a release has a real executable to
			// copy.
			File.Copy(typeof(Db).Assembly.Location, Path.Combine(folder, "app.exe"));
			File.WriteAllText(Path.Combine(folder, "data", "info.txt"), "vydání");
			// The zip lands beside the folder as pack.zip; every release of this call shares it.
			// An empty versions list saves no releases.
			ZipFile.CreateFromDirectory(folder, folder + ".zip");
			foreach (string version in versions) {
				GAGRelease release = new GAGRelease { Application = application, Version = new Version(version), ZipFile = folder + ".zip" };
				release.GAGDbCompatibility = new GAGDbCompatibility("gag", 3);
				release.Save();
			}
			return application;
		}

		[Fact]
		public void ApplicationSavesLoadsAndFindsItsLastRelease()
		{
			Db.Run(() => {
				Db.Login();
				GAGApplication application = NewApplication("Kalkulačka");
				try {
					// Without releases GetLastRelease is null and Run throws
					// ReleaseNotExistsException.
					Assert.Null(application.GetLastRelease());
					Assert.Throws<ReleaseNotExistsException>(() => application.Run());
					application.Icon = SystemIcons.Application;
					application.Path = @"\nastroje\";
					application.Save();
					GAGApplication found = GAGApplication.GetByGuid(application.Guid);
					Assert.Equal(new[] { "Kalkulačka", "pokus", "app.exe" }, new[] { found.Name, found.Description, found.EnterPoint });
					Assert.NotNull(found.Icon);
					Assert.Null(GAGApplication.GetByGuid(Guid.NewGuid()));
					// The stored path's slashes are trimmed and it is appended to the system path,
					// e.g. system path + nastroje + the platform separator.
					Assert.Equal(GAGApplication.GetGAGSystemPath() + "nastroje" + Path.DirectorySeparatorChar, found.GetApplicationPath());

					GAGApplicationList all = new GAGApplicationList();
					all.Load();
					Assert.Contains(application, all);
					// the listing's outer joins keep an application without releases and functionalities
					DataRow listed = new GAGApplicationList().LoadForListing().Select("id = " + application.Id)[0];
					Assert.Equal(new[] { 0, 0 }, new[] { Convert.ToInt32(listed["release_count"]), Convert.ToInt32(listed["functionality_count"]) });

					GAGRelease release = new GAGRelease { Application = application, Version = new Version(1, 2, 0, 0), GAGDbCompatibility = new GAGDbCompatibility("gag", 3) };
					release.Save();
					new GAGRelease { Application = application, Version = new Version(1, 10, 0, 0), GAGDbCompatibility = new GAGDbCompatibility("gag", 3) }.Save();
					// Versions compare numerically: 1.10 beats 1.2, although as text "1.10" sorts
					// before "1.2".
					Assert.Equal(new Version(1, 10, 0, 0), found.GetLastRelease().Version);
					// With a Path set, the release's folder is the application path itself rather
					// than a per-version subfolder.
					Assert.Equal(found.GetApplicationPath(), found.GetVersionPath(release));
				} finally {
					application.Delete();
				}
			});
		}

		[Fact]
		public void DeleteTakesFunctionalitiesUserLinksAndReleasesAlong()
		{
			Db.Run(() => {
				Db.Login();
				GAGApplication application = NewApplication("Mazání", "1.0.0.0", "1.1.0.0");
				// Max id plus one gives an id no functionality uses yet.
				int functionality = GAGExtendedFunctionality.GetMaxId() + 1;
				new GAGExtendedRunFunctionality(functionality, "Spustit", "", application, "GAG").Save();
				// The context and the user link are inserted directly, since the library only
				// reads these tables.
				int context = Db.Insert("gag_db_context", "name", "Mazání", "db_model", "GAG", "db_version", 1);
				Db.Insert("gag_user_context_functionality", "id_user", Db.User("gag_admin").Id, "id_db_context", context, "id_functionality", functionality);

				// Delete must also remove the releases, the functionality and the user link; the
				// context is not the application's and is removed by hand.
				application.Delete();
				Assert.Null(GAGApplication.GetByGuid(application.Guid));
				Assert.Equal(0, Db.Scalar("SELECT count(*) FROM gag_release WHERE id_application = :id", "id", application.Id));
				Assert.Equal(0, Db.Scalar("SELECT count(*) FROM gag_functionality WHERE id = :id", "id", functionality));
				Assert.Equal(0, Db.Scalar("SELECT count(*) FROM gag_user_context_functionality WHERE id_functionality = :id", "id", functionality));
				GAGPersistor.Persistor.Delete("gag_db_context", context);
			});
		}

		[Fact]
		public void DeleteThatFailsKeepsTheApplicationAndThrows()
		{
			Db.Run(() => {
				Db.Login();
				GAGApplication application = NewApplication("Zamčená", "1.0.0.0");
				// another session holds the application's row, so the delete fails after lock_timeout
				using (OracleConnection other = new OracleConnection(Db.Connection + ";User Id=gag_other;Password=gag_other")) {
					other.Open();
					other.BeginTransaction();
					using (OracleCommand command = other.CreateCommand("SELECT id FROM gag_application WHERE id = :id FOR UPDATE")) {
						command.Parameters.AddWithValue("id", application.Id);
						command.ExecuteNonQuery();
					}
					// A 500 ms lock_timeout makes the delete fail quickly instead of waiting; it
					// is reset before the rollback frees the row.
					Db.Scalar("SET lock_timeout = 500");
					Assert.Throws<OracleException>(() => application.Delete());
					Db.Scalar("RESET lock_timeout");
					other.Rollback();
				}
				// The release survives, so the failed delete removed nothing; once the lock is
				// gone the same delete succeeds.
				Assert.NotNull(application.GetLastRelease());
				application.Delete();
			});
		}

		[Fact]
		public void ReleaseKeepsItsPackDownloadsAndRuns()
		{
			Db.Run(() => {
				Db.Login();
				GAGApplication application = NewApplication("Balík", "2.0.1.7");
				try {
					GAGRelease release = GAGReleaseList.GetReleaseBy(application, new Version(2, 0, 1, 7));
					Assert.Equal("Balík", release.Application.Name);
					Assert.Equal("Compatible with model 'GAG' ver.3", release.GAGDbCompatibility.ToString());
					// Without a Path the version folder is system path, application name, then
					// version, each ended by the separator.
					string version = GAGApplication.GetGAGSystemPath() + "Balík" + Path.DirectorySeparatorChar + "2.0.1.7" + Path.DirectorySeparatorChar;
					Assert.Equal(version, release.GetVersionPath());
					// Each value is quoted after its switch, /f follows, then the extra arguments.
					Assert.Equal("\"" + version + "app.exe\" /uid:\"jan\" /pwd:\"tajne\" /ucf:\"7\" /con:\"Data Source=db\" /f /monitor",
						release.GetCommandLine("jan", "tajne", "Data Source=db", 7, "/monitor"));

					string target = Path.Combine(GAGApplication.GAGTempPath, "stazeno") + Path.DirectorySeparatorChar;
					release.Download(target);
					Assert.Equal("vydání", File.ReadAllText(target + Path.Combine("data", "info.txt")));
					// DownloadArchive copies the stored zip unchanged, so its bytes equal the
					// packed pack.zip.
					release.DownloadArchive(target + "kopie.zip");
					Assert.Equal(File.ReadAllBytes(Path.Combine(GAGApplication.GAGTempPath, "pack.zip")), File.ReadAllBytes(target + "kopie.zip"));

					// The version folder doesn't exist before the first Run, which fills it and
					// returns its path.
					Assert.False(release.IsExistsVersionPath);
					Assert.Equal(version, release.Run());
					Assert.True(File.Exists(version + "app.exe"));
					// a direct copy fetches the version folder anew
					File.Delete(version + Path.Combine("data", "info.txt"));
					application.Run("jan", "tajne", "Data Source=db", 7, "", true);
					Assert.True(File.Exists(version + Path.Combine("data", "info.txt")));
				} finally {
					application.Delete();
				}
			});
		}

		[Fact]
		public void ReleaseListFindsCountsAndReducesToTheNewest()
		{
			Db.Run(() => {
				Db.Login();
				// Saved out of order; the listing returns them numerically ordered.
				GAGApplication application = NewApplication("Redukce", "1.0.0.0", "1.10.0.0", "1.9.0.0", "1.2.0.0");
				try {
					Assert.Equal(new[] { "1.0.0.0", "1.2.0.0", "1.9.0.0", "1.10.0.0" }, Versions(application));
					Assert.True(Convert.ToInt32(new GAGReleaseList().LoadForListing(application).Rows[0]["pack_size"]) > 0);
					GAGRelease release = GAGReleaseList.GetReleaseBy(application, new Version(1, 9, 0, 0));
					Assert.True(GAGReleaseList.IsExists(application, new Version(1, 9, 0, 0)));
					// The third argument excludes that release from the search, so its own version
					// no longer counts.
					Assert.False(GAGReleaseList.IsExists(application, new Version(1, 9, 0, 0), release));
					Assert.False(GAGReleaseList.IsExists(application, new Version(1, 9, 0, 1)));
					Assert.Null(GAGReleaseList.GetReleaseBy(application, new Version(3, 0, 0, 0)));

					GAGReleaseList.ReleaseStatistic statistic = GAGReleaseList.GetStatistic();
					// The statistic covers all applications in the database, hence only lower
					// bounds.
					Assert.True(statistic.Max >= 4 && statistic.Min >= 1 && statistic.Count >= 4 && statistic.Size > 0);
					// All releases are deleted inside a transaction and rolled back, to see that
					// an empty table gives zeros.
					GAGPersistor.Persistor.Connection.BeginTransaction();
					try {
						GAGPersistor.Persistor.Delete("gag_release", "id IS NOT NULL");
						statistic = GAGReleaseList.GetStatistic();
						Assert.Equal((0, 0, 0, 0L), (statistic.Min, statistic.Max, statistic.Count, statistic.Size));
					} finally {
						GAGPersistor.Persistor.Connection.Rollback();
					}

					// Keeping the newest 3 of this application's 4 deletes one, 1.0.0.0.
					Assert.Equal(1, GAGReleaseList.Reduce(3, application.Id.Value));
					Assert.Equal(new[] { "1.2.0.0", "1.9.0.0", "1.10.0.0" }, Versions(application));
					Assert.True(GAGReleaseList.Reduce(1) >= 2);
					Assert.Equal(new[] { "1.10.0.0" }, Versions(application));
					GAGReleaseList.DeleteBy(application);
					Assert.Empty(Versions(application));
				} finally {
					application.Delete();
				}
			});
		}

		/// <summary>
		/// Each listing row becomes a major.minor.build.revision string, in the listing's order.
		/// </summary>
		private static string[] Versions(GAGApplication application)
		{
			return Array.ConvertAll(new GAGReleaseList().LoadForListing(application).Select(),
				row => string.Join(".", row["major"], row["minor"], row["build"], row["revision"]));
		}
	}
}
