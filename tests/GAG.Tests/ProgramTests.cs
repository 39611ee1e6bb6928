/*
 * Tests Form1's application list and toolbar inside App.Run: running a release, the search box,
 * copying the command line and exporting, changing the password, user folders, clearing the
 * temporary folder, and the news and error signals. Select finds the seeded application by its
 * text and selects it, so the clicked buttons act on it. The last two tests need no window or
 * database and run directly: the run history's capacity and order, and the column sorting
 * direction.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GAG.Tests
{
	[Collection("app")]
	public class ProgramTests
	{
		/// <summary>
		/// The seeded application every test selects.
		/// </summary>
		const string AppName = "Ukázka GAGLibrary";

		/// <summary>
		/// Single throws unless exactly one item has the name.
		/// </summary>
		static ListViewItem Select(Form1 form, string name = AppName)
		{
			var item = App.Get<ListView>(form, "lisApps").Items.Cast<ListViewItem>().Single(it => it.Text == name);
			item.Selected = true;
			return item;
		}

		[Fact]
		public void RunDownloadsTheLastReleaseStartsItAndKeepsItInTheHistory()
		{
			App.Run(() => {
				// Removed so the run must download the release again.
				if (Directory.Exists(App.TempPath))
					Directory.Delete(App.TempPath, true);
				var form = App.Open();
				Select(form);
				App.Click(form, "butRun");
				var application = App.Application(form);
				// The item's Tag is its UcfLink; the last release's folder must hold the
				// executable.
				var release = ((UcfLink)Select(form).Tag).GAGUserContextFunctionality.GAGRunFunctionality.GAGApplication.GetLastRelease();
				Assert.True(File.Exists(Path.Combine(release.GetVersionPath(), "GAGLibrary.Example.exe")));
				// Open with fresh removed the settings file, so the history holds only this run.
				Assert.Equal(AppName, application.UcfHistoryLinkList.Single().GAGUserContextFunctionality.GAGFunctionality.Name);
				form.Close();
			});
		}

		[Fact]
		public void SearchOpensOnAltLetterOrDigitSelectsTheFirstMatchAndClosesOnEscape()
		{
			App.Run(() => {
				var form = App.Open();
				var search = App.Get<TextBox>(form, "texSearch");
				// Alt with a letter opens the search box holding that letter.
				App.Call(form, "Form1_KeyDown", form, new KeyEventArgs(Keys.Alt | Keys.U));
				Assert.True(search.Visible);
				Assert.Equal("U", search.Text);
				// Typing on selects the first matching application.
				search.AppendText("kázka");
				Assert.Equal(AppName, App.Get<ListView>(form, "lisApps").SelectedItems[0].Text);
				// Escape hides the box and empties it.
				App.Call(form, "Form1_KeyDown", form, new KeyEventArgs(Keys.Escape));
				Assert.False(search.Visible);
				Assert.Equal("", search.Text);
				// Alt with a digit works the same way: Alt+7 gives "7".
				App.Call(form, "Form1_KeyDown", form, new KeyEventArgs(Keys.Alt | Keys.D7));
				Assert.Equal("7", search.Text);

				// Alt+S as a key press arrives, through the form's key and mnemonic processing: no toolbar button takes it.
				App.Call(form, "Form1_KeyDown", form, new KeyEventArgs(Keys.Escape));
				Select(form).ListView.Focus();
				// No dialog opens, the search box takes the S, and the empty history shows nothing
				// was run.
				Assert.Empty(App.Answering(() => App.Press(form, "alt+s")));
				Assert.Equal("S", search.Text);
				Assert.Empty(App.Application(form).UcfHistoryLinkList);
				form.Close();
			});
		}

		[Fact]
		public void CopiesTheCommandLineAndExportsTheReleaseToAFolderAndAZip()
		{
			App.Run(() => {
				var form = App.Open();
				var link = (UcfLink)Select(form).Tag;
				App.Click(form, "butCopyCommandLine");
				var text = Clipboard.GetText();
				// The password appears as the placeholder "<heslo>", with the UCF id.
				Assert.Contains("GAGLibrary.Example.exe\" /uid:\"gag_admin\" /pwd:\"<heslo>\" /ucf:\"" + link.UcfId + "\"", text);

				var application = App.Application(form);
				var folder = Path.Combine(Path.GetTempPath(), "gag-export");
				var zip = folder + ".zip";
				// File.Delete does nothing if the zip is missing; the old one is removed so the
				// export makes a new one.
				File.Delete(zip);
				application.ExportAppToDirectory(link, folder + Path.DirectorySeparatorChar);
				application.ExportAppToFile(link, zip);
				Assert.True(File.Exists(Path.Combine(folder, "GAGLibrary.Example.exe")));
				using (var archive = ZipFile.OpenRead(zip))
					Assert.Contains(archive.Entries, it => it.FullName == "GAGLibrary.Example.exe");
				form.Close();
			});
		}

		[Fact]
		public void ChangesThePassword()
		{
			App.Run(() => {
				var form = App.Open("gag_other");
				try {
					// Answers in turn: the new password, its repeat, then the confirmation.
					App.Answering(() => App.Click(form, "butChangePassword"), App.Type("nove"), App.Type("nove"), App.Press(DialogResult.OK));
					Assert.Equal("nove", App.Application(form).Password);
					// Opening a new connection with the new password checks that the database
					// accepted it.
					GAGPersistor.InitNewPersistor(App.Connection, "gag_other", "nove", false).Connection.Open();
				} finally {
					// Sets the password back to gag_other, the one App.Open passes for that user.
					GAGPersistor.Persistor.ChangePassword("gag_other");
				}
				form.Close();
			});
		}

		[Fact]
		public void FoldersKeepTheirLinksBoundAcrossARefreshAndARestart()
		{
			App.Run(() => {
				var form = App.Open();
				App.Answering(() => App.Click(form, "butNewFolder"), App.Type("Moje"));
				var application = App.Application(form);
				var folder = application.UserFolderList.Single();
				var tree = App.Get<TreeView>(form, "trvFolders");
				// The new folder sits between all applications and the history.
				Assert.Equal(new[] { "Všechny aplikace", "Moje", "Historie" }, tree.Nodes.Cast<TreeNode>().Select(it => it.Text));

				tree.SelectedNode = tree.Nodes[0];
				Select(form);
				App.Call(form, "AddToFolder", folder);
				var before = folder.UcfLinkList.Single().GAGUserContextFunctionality;
				App.Click(form, "butRefresh");
				// The refresh gives the folder's link new objects, bound again to the same id.
				Assert.NotSame(before, folder.UcfLinkList.Single().GAGUserContextFunctionality);
				Assert.Equal(before.Id, folder.UcfLinkList.Single().GAGUserContextFunctionality.Id);
				form.Close();

				// fresh false keeps the settings file, so the folder and its link come back after
				// the restart.
				form = App.Open(fresh: false);
				tree = App.Get<TreeView>(form, "trvFolders");
				// Nodes[1] is the folder "Moje".
				tree.SelectedNode = tree.Nodes[1];
				Assert.Equal(AppName, Select(form).Text);
				App.Click(form, "butRemoveFromFolder");
				Assert.Empty(App.Get<ListView>(form, "lisApps").Items);
				App.Answering(() => App.Click(form, "butDeleteFolder"), App.Press(DialogResult.Yes));
				Assert.Empty(App.Application(form).UserFolderList);
				form.Close();
			});
		}

		[Fact]
		public void TheTemporaryFolderKeepsTheThreeNewestVersionsOnceItsPeriodIsOver()
		{
			App.Run(() => {
				var versions = Path.Combine(App.TempPath, "Stará aplikace");
				// Five version folders of an application that GAG doesn't list.
				foreach (var version in new[] { "1.0.0.9", "1.0.0.10", "1.0.0.2", "1.0.0.11", "0.9.0.0" })
					Directory.CreateDirectory(Path.Combine(versions, version));
				var form = App.Open();
				Assert.Equal(new[] { "1.0.0.10", "1.0.0.11", "1.0.0.9" }, Directory.GetDirectories(versions).Select(Path.GetFileName).OrderBy(it => it));
				// Right after Open's cleanup, CheckClearedTemp returns false.
				Assert.False(App.Application(form).CheckClearedTemp());
				form.Close();
			});
		}

		[Fact]
		public void SignalsNewsAndErrorsSinceTheLastViewAndAReconnectClearsTheCaches()
		{
			App.Run(() => {
				var form = App.Open();
				var application = App.Application(form);
				var group = application.NewsGroupList.First();
				var news = new GAGNews(application.CurrentUser, group) { Subject = "Signál", Message = "Nová zpráva" };
				news.Save();
				// The error group's id is taken from the id sequence before it is inserted.
				var errorGroupId = Convert.ToInt32(GAGPersistor.Persistor.GetSingleResult("SELECT gag_id_provider.NEXTVAL FROM dual"));
				using (var insert = GAGPersistor.Persistor.Connection.CreateCommand("INSERT INTO gag_error_group (id, id_user, name) VALUES (:id, :id_user, :name)")) {
					insert.Parameters.AddWithValue("id", errorGroupId);
					insert.Parameters.AddWithValue("id_user", application.CurrentUser.Id);
					insert.Parameters.AddWithValue("name", "Chyby testu");
					insert.ExecuteNonQuery();
				}
				GAGErrors error = null;
				try {
					application.NewsGroupList.AllSubscribe();
					GAGNewsGroupList.SaveSubscribedIds(application.NewsGroupList);
					// LastViewed a minute ago makes the news saved above new, so labNews shows.
					GAGNews.LastViewed = DateTime.Now.AddMinutes(-1);
					App.Click(form, "butRefresh");
					Assert.True(App.Get<ToolStripStatusLabel>(form, "labNews").Visible);

					// A LastViewed after the news hides labNews.
					GAGNews.LastViewed = DateTime.Now.AddMinutes(1);
					App.Click(form, "butRefresh");
					Assert.False(App.Get<ToolStripStatusLabel>(form, "labNews").Visible);

					App.Click(form, "butRefresh"); // the new error group comes with the cleared caches
					application.ErrorsGroupList.AllSubscribe();
					GAGErrorsGroupList.SaveSubscribedIds(application.ErrorsGroupList);
					GAGErrors.LastViewed = DateTime.Now.AddMinutes(-1);
					error = new GAGErrors(application.CurrentUser, application.ErrorsGroupList.Single(it => it.Id == errorGroupId)) { Subject = "Pád", Message = "Spadlo to." };
					error.Save();
					App.Click(form, "butRefresh");
					Assert.True(App.Get<ToolStripStatusLabel>(form, "labErrors").Visible);
					// With the error deleted, nothing is newer than LastViewed and labErrors
					// hides.
					error.Delete();
					App.Click(form, "butRefresh");
					Assert.False(App.Get<ToolStripStatusLabel>(form, "labErrors").Visible);

					Assert.NotNull(App.Get<GAGNewsGroupList>(application, "_NewsGroupList"));
					// A reconnect drops the cached news group list.
					application.CloseConnection();
					application.OpenConnection();
					Assert.Null(App.Get<GAGNewsGroupList>(application, "_NewsGroupList"));
				} finally {
					// Cleanup runs even when an assertion fails; the error may not exist yet.
					news.Delete();
					error?.Delete();
					GAGPersistor.Persistor.Delete("gag_error_group", errorGroupId);
				}
				form.Close();
			});
		}

		[Fact]
		public void TheHistoryKeepsTheTenNewestRunsNewestFirst()
		{
			// Pushing ids 1 to 12 into room for ten keeps 12 down to 3; pushing 5 again moves it
			// to the front without adding a second entry, giving 5, 12, 11, 10, 9, 8, 7, 6, 4, 3.
			var history = new UcfHistoryLinkList(10);
			for (int id = 1; id <= 12; id++)
				history.Push(new GAGUserContextFunctionality { Id = id });
			history.Push(new GAGUserContextFunctionality { Id = 5 });
			Assert.Equal(new[] { 5, 12, 11, 10, 9, 8, 7, 6, 4, 3 }, history.Select(it => it.UcfId));

			// Saved under an AGAG element and loaded into a new list, the order survives the round
			// trip.
			var document = new XmlDocument();
			document.AppendChild(document.CreateElement("AGAG"));
			history.Save(document.DocumentElement);
			var loaded = new UcfHistoryLinkList(10);
			loaded.Load(document.DocumentElement);
			Assert.Equal(history.Select(it => it.UcfId), loaded.Select(it => it.UcfId));
		}

		[Fact]
		public void ClickingTheSameColumnAgainFlipsTheSortingDirection()
		{
			// The first click sorts ascending, the same column again descending, and a new column
			// ascending again.
			var state = new ColumnSortingState();
			state.SetColumn(1);
			Assert.Equal(ColumnSortingState.SortingDirectionEnum.Ascending, state.SortingDirection);
			state.SetColumn(1);
			Assert.Equal(ColumnSortingState.SortingDirectionEnum.Descending, state.SortingDirection);
			state.SetColumn(2);
			Assert.Equal(ColumnSortingState.SortingDirectionEnum.Ascending, state.SortingDirection);
		}
	}
}
