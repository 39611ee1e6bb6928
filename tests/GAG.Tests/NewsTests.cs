/*
 * Tests the news screens through Form1 inside App.Run's second AppDomain, against the seeded
 * database. Open logs in and saves the user's group subscriptions, Add writes news straight to the
 * database, and List opens the list and answers its modal dialogs by nesting two App.Answering
 * calls. Each subject gets a random Tag so RowOf finds exactly one row even when earlier rows
 * remain. Each test deletes the news it adds before closing Form1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Devart.Data.Oracle;
using GALMEZA.GAG.GAGLibrary;
using Microsoft.Win32;
using Xunit;

namespace GAG.Tests
{
	// The news screens as Form1 opens them (butNews), on the seeded news groups 'Provoz' and 'Aplikace'.
	[Collection("app")]
	public class NewsTests
	{
		/// <summary>
		/// Reads GAGNews's non-public static DataRegistryKey through reflection; the first-time
		/// prompt test removes the saved group ids from it.
		/// </summary>
		static RegistryKey NewsKey =>
			(RegistryKey)typeof(GAGNews).GetProperty("DataRegistryKey", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

		/// <summary>
		/// A space and the first 8 of the 32 hex digits of a new GUID, such as " 3f2a9c1b",
		/// appended to subjects.
		/// </summary>
		static string Tag() => " " + Guid.NewGuid().ToString("N").Substring(0, 8);

		// Form1 logged in as the user, subscribed to these groups only (saved as the settings dialog saves them).
		static Form1 Open(string user, params string[] groups)
		{
			var form = App.Open(user);
			var application = App.Application(form);
			// A group is subscribed only if its name is listed, so passing no groups unsubscribes
			// every group.
			foreach (var group in application.NewsGroupList)
				group.Subscribe = groups.Contains(group.Name);
			// Saved now, so the news list opened later reads these subscriptions.
			GAGNewsGroupList.SaveSubscribedIds(application.NewsGroupList);
			return form;
		}

		static GAGNews Add(Form1 form, string group, string subject, string author = "gag_admin")
		{
			// The author is loaded by name, so a test logged in as gag_admin can write news as
			// gag_other.
			var user = new GAGUser();
			user.Load(author);
			// Single throws unless exactly one group has this name.
			var news = new GAGNews(user, App.Application(form).NewsGroupList.Single(it => it.Name == group)) { Subject = subject, Message = "Zpráva" };
			news.Save();
			return news;
		}

		// Opens the news list through Form1's butNews; once it is shown, body acts on it and the dialogs that
		// opens are answered in turn; then the list closes. Returns those dialogs' texts.
		static List<string> List(Form1 form, Action<Form, C1FlexGrid> body, params Action<Form>[] answers)
		{
			// The body runs inside the outer Answering's timer callback, where an exception would
			// not reach the test; it is kept and rethrown afterwards.
			Exception error = null;
			var texts = new List<string>();
			// The outer Answering sees the list as the first modal form that clicking butNews
			// opens and runs this handler while it is shown.
			App.Answering(() => App.Click(form, "butNews"), list => {
				try {
					// the list itself is seen first and left open
					texts = App.Answering(() => body(list, App.Get<C1FlexGrid>(list, "lisItems")), new Action<Form>[] { f => { } }.Concat(answers).ToArray());
				} catch (Exception e) {
					error = e;
				}
				// Closed in every case, so the list's modal loop ends and the outer Answering
				// returns.
				list.Close();
			});
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
			// The first text the inner Answering recorded is the list's own, so it is dropped.
			return texts.Skip(1).ToList();
		}

		/// <summary>
		/// Matches on the subject cell; null when the news isn't listed, and an exception when two
		/// rows share the subject.
		/// </summary>
		static Row RowOf(C1FlexGrid grid, GAGNews news) => grid.Rows.SingleOrDefault(it => news.Subject.Equals(it["subject"]));

		/// <summary>
		/// Requires the news to be listed: RowOf's null makes Index throw.
		/// </summary>
		static void Select(C1FlexGrid grid, GAGNews news) => grid.Row = RowOf(grid, news).Index;

		/// <summary>
		/// Lists only visible buttons, disabled ones marked "(-)", for example "butAddNews
		/// butRemoveNews(-) butViewNews".
		/// </summary>
		static string Buttons(Form list) => string.Join(" ", new[] { "butAddNews", "butEditNews", "butRemoveNews", "butViewNews" }
			.Select(it => list.Controls.Find(it, true).Single()).Where(it => it.Visible).Select(it => it.Name + (it.Enabled ? "" : "(-)")));

		// Fills frmNews and presses the button (a dialog left open is closed).
		static Action<Form> Edit(string subject, string message, string group, string button = "butOk") => f => {
			// A null argument leaves that field as the dialog filled it.
			if (subject != null)
				App.Get<TextBox>(f, "texSubject").Text = subject;
			if (message != null)
				App.Get<TextBox>(f, "texMessage").Text = message;
			var groups = App.Get<ComboBox>(f, "lisNewsGroup");
			if (group != null)
				groups.SelectedItem = groups.Items.Cast<GAGNewsGroup>().Single(it => it.Name == group);
			App.Click(f, button);
			// A press that leaves DialogResult at None, as a failed check does, would keep the
			// dialog open, so it is closed here.
			if (f.DialogResult == DialogResult.None)
				f.Close();
		};

		[Fact]
		public void ListShowsTheSubscribedGroupsNewsNewOnesHighlightedWithButtonsByWriterAndAuthor()
		{
			App.Run(() => {
				var tag = Tag();
				var form = Open("gag_admin", "Provoz");
				var own = Add(form, "Provoz", "Vlastní" + tag);
				// LastViewed falls one second after the own news, so that one is not new; the
				// sleep puts the other author's news after LastViewed.
				GAGNews.LastViewed = own.LastEdited.AddSeconds(1);
				System.Threading.Thread.Sleep(1100);
				var other = Add(form, "Provoz", "Cizí" + tag, "gag_other");
				var elsewhere = Add(form, "Aplikace", "Jinde" + tag);
				// ShowSignals is private; calling it directly updates butNews without a refresh.
				App.Call(form, "ShowSignals");
				Assert.True(App.Get<ToolStripButton>(form, "butNews").Checked);
				// LastViewed keeps whole seconds and counts its own second as new: the list is viewed a second later
				System.Threading.Thread.Sleep(1000);
				List(form, (list, grid) => {
					Assert.Null(RowOf(grid, elsewhere));
					// The own news, older than LastViewed, has no style; only the news added after
					// it gets the list's new-news style.
					Assert.Null(RowOf(grid, own).Style);
					Assert.Same(App.Get<CellStyle>(list, "_NewNewsStyle"), RowOf(grid, other).Style);
					Select(grid, own);
					// The writer's own news gets edit and remove.
					Assert.Equal("butAddNews butEditNews butRemoveNews", Buttons(list));
					Select(grid, other);
					// Another author's news gets view in place of edit, with remove shown but
					// disabled.
					Assert.Equal("butAddNews butRemoveNews(-) butViewNews", Buttons(list));

					// the blank placeholders told apart: image 0 another author's row, image 1 an own one
					var images = App.Get<ImageList>(list, "imageList1").Images;
					// The stock images are replaced by solid red and lime squares so the status
					// image of each row can be told apart by one pixel.
					images.Clear();
					images.Add(new Bitmap(16, 16).Fill(Color.Red));
					images.Add(new Bitmap(16, 16).Fill(Color.Lime));
					// Refilled so the rows take the new images.
					App.Call(list, "RefreshData");
					Func<GAGNews, int> image = news =>
						((Bitmap)App.Get<Dictionary<Column, Image>>(RowOf(grid, news), "Images")[grid.Cols["status"]]).GetPixel(8, 8).ToArgb();
					Assert.Equal(Color.Lime.ToArgb(), image(own));
					Assert.Equal(Color.Red.ToArgb(), image(other));
				});
				// stamped as viewed
				Assert.False(App.Get<ToolStripButton>(form, "butNews").Checked);
				form.Close();

				// The same news seen as gag_other: gag_admin's news is listed but may only be
				// viewed.
				form = Open("gag_other", "Provoz");
				List(form, (list, grid) => {
					Assert.NotNull(RowOf(grid, own));
					Select(grid, own);
					Assert.Equal("butViewNews", Buttons(list));
				});
				foreach (var news in new[] { own, other, elsewhere })
					news.Delete();
				form.Close();
			});
		}

		[Fact]
		public void AWriterAddsNewsIntoAnEmptyList()
		{
			App.Run(() => {
				var subject = "Nová" + Tag();
				var form = Open("gag_admin", "Aplikace");
				// Every news in the subscribed groups is deleted, so the list opens empty.
				foreach (DataRow row in App.Application(form).NewsGroupList.SubscribeList.LoadNewsListForListing().Rows)
					new GAGNews { Id = Convert.ToInt32(row["id"]) }.Delete();
				// Filled inside the list callback from the new row's id and checked after the list
				// closes.
				var added = new GAGNews();
				List(form, (list, grid) => {
					App.Click(list, "butAddNews");
					// After adding, the current row is the new news.
					Assert.Equal(subject, grid.Rows[grid.Row]["subject"]);
					Assert.Equal("butAddNews butEditNews butRemoveNews", Buttons(list));
					// The row's UserData holds the news' id.
					added.Load((int)grid.Rows[grid.Row].UserData);
				}, Edit(subject, "Text novinky", "Aplikace"));
				Assert.Equal(new object[] { subject, "Text novinky", "Aplikace", "gag_admin" },
					new object[] { added.Subject, added.Message, added.NewsGroup.Name, added.User.Name });
				added.Delete();
				form.Close();
			});
		}

		[Fact]
		public void AWriterEditsOwnNews()
		{
			App.Run(() => {
				var tag = Tag();
				var form = Open("gag_admin", "Provoz");
				var news = Add(form, "Provoz", "Původní" + tag);
				List(form, (list, grid) => {
					Select(grid, news);
					App.Click(list, "butEditNews");
					Assert.Equal("Upravená" + tag, grid.Rows[grid.Row]["subject"]);
				}, Edit("Upravená" + tag, "Nový text", null));
				// Reloaded from the database, so the assertion sees what was saved rather than the
				// object in memory.
				news.Load(news.Id.Value);
				Assert.Equal("Upravená" + tag + " Nový text", news.Subject + " " + news.Message);
				news.Delete();
				form.Close();
			});
		}

		[Fact]
		public void NewsThatFailsToSaveStaysInItsDialog()
		{
			App.Run(() => {
				var tag = Tag();
				var form = Open("gag_admin", "Provoz");
				var news = Add(form, "Provoz", "Původní" + tag);
				var afterError = DialogResult.Abort;
				// another session holds the news' row, so the save fails after lock_timeout
				using (var other = new OracleConnection(App.Connection + ";User Id=gag_other;Password=gag_other")) {
					other.Open();
					// The transaction keeps the row lock taken by FOR UPDATE until the Rollback
					// below.
					other.BeginTransaction();
					using (var command = other.CreateCommand("SELECT id FROM gag_news WHERE id = :id FOR UPDATE")) {
						command.Parameters.AddWithValue("id", news.Id);
						command.ExecuteNonQuery();
					}
					// Shortens how long GAG's own connection waits for the lock, so the first save
					// fails quickly.
					GAGPersistor.Persistor.Connection.CreateCommand("SET lock_timeout = 500").ExecuteNonQuery();
					var texts = List(form, (list, grid) => {
						Select(grid, news);
						App.Click(list, "butEditNews");
					}, f => f.BeginInvoke(new Action(() => {
						App.Get<TextBox>(f, "texSubject").Text = "Upravená" + tag;
						App.Click(f, "butOk");
						afterError = f.DialogResult;
						other.Rollback();
						App.Click(f, "butOk");
					})), App.Press(DialogResult.OK));
					// Restores the connection's default wait for later tests.
					GAGPersistor.Persistor.Connection.CreateCommand("RESET lock_timeout").ExecuteNonQuery();
					// texts[0] is the news dialog; texts[1] is the error box shown by the failed
					// save.
					Assert.StartsWith("Uložit novinku:", texts[1]);
				}
				// None shows the dialog stayed open after the failed save.
				Assert.Equal(DialogResult.None, afterError);
				news.Load(news.Id.Value);
				Assert.Equal("Upravená" + tag, news.Subject);
				news.Delete();
				form.Close();
			});
		}

		[Fact]
		public void AnotherAuthorsNewsOpensReadOnly()
		{
			App.Run(() => {
				var form = Open("gag_admin", "Provoz");
				var news = Add(form, "Provoz", "Cizí" + Tag(), "gag_other");
				string shown = null;
				List(form, (list, grid) => {
					Select(grid, news);
					App.Click(list, "butViewNews");
				}, f => {
					// "(r)" marks a read-only box; the combo's Enabled, OK's Visible and the
					// author shown follow.
					shown = string.Join(" ", new[] { "texSubject", "texMessage" }.Select(it => App.Get<TextBox>(f, it)).Select(it => it.Text + (it.ReadOnly ? "(r)" : "")))
						+ " " + App.Get<ComboBox>(f, "lisNewsGroup").Enabled + " " + App.Get<Button>(f, "butOk").Visible + " " + App.Get<TextBox>(f, "texUserName").Text;
					App.Click(f, "butExit");
				});
				// Subject and message are read-only, the group can't be changed, OK is hidden and
				// the author is gag_other.
				Assert.Equal(news.Subject + "(r) Zpráva(r) False False gag_other", shown);
				news.Delete();
				form.Close();
			});
		}

		[Fact]
		public void AWriterRemovesNewsAfterTheQuestion()
		{
			App.Run(() => {
				var form = Open("gag_admin", "Provoz");
				var news = Add(form, "Provoz", "Odstraněná" + Tag());
				var texts = List(form, (list, grid) => {
					Select(grid, news);
					App.Click(list, "butRemoveNews");
					Assert.Null(RowOf(grid, news));
				}, App.Press(DialogResult.Yes));
				// The question is the only dialog opened.
				Assert.StartsWith("Odstranit novinku:", texts.Single());
				// Loading the deleted id throws RowNotInTableException.
				Assert.Throws<RowNotInTableException>(() => new GAGNews().Load(news.Id.Value));
				form.Close();
			});
		}

		[Fact]
		public void FirstTimePromptOpensTheSettingsWithAllGroupsTickedAndOkSavesThem()
		{
			App.Run(() => {
				var form = App.Open();
				var application = App.Application(form);
				// Removing the saved ids and clearing the subscriptions sets the state of a user
				// who has never chosen groups.
				NewsKey.DeleteValue(GAGNewsGroupList.ATTR_SUBSCRIBED_GROUP_IDS, false);
				application.NewsGroupList.ClearSubscribe();
				Form list = null;
				string ticked = null;
				// Answers in turn: the list (kept so it can be closed), the prompt answered Yes,
				// then the settings dialog.
				var texts = App.Answering(() => App.Click(form, "butNews"), f => list = f, App.Press(DialogResult.Yes), f => {
					App.Pump();
					var items = App.Get<CheckedListBox>(f, "lisItems");
					ticked = items.CheckedItems.Count + "/" + items.Items.Count;
					// a box changed and back: OK enabled
					items.SetItemChecked(0, false);
					items.SetItemChecked(0, true);
					App.Click(f, "butOk");
					// Queued on the list so it closes once the settings dialog has returned.
					list.BeginInvoke(new Action(list.Close));
				});
				// Compares titles up to the first colon: the list, the prompt, the settings.
				Assert.Equal(new[] { "Novinky:", "Novinky:", "Nastavení Novinek:" }, texts.Select(it => it.Substring(0, it.IndexOf(':') + 1)));
				// Every group was ticked when the settings opened.
				Assert.Equal(application.NewsGroupList.Count + "/" + application.NewsGroupList.Count, ticked);
				Assert.True(application.WasSubscribeSet);
				// The ids saved in the registry equal the list's own ids string.
				Assert.Equal(application.NewsGroupList.GetIdsAsString(), NewsKey.GetValue(GAGNewsGroupList.ATTR_SUBSCRIBED_GROUP_IDS));
				form.Close();
			});
		}

		[Fact]
		public void NewsDialogRefusesAnEmptySubjectMessageOrGroup()
		{
			App.Run(() => {
				var form = Open("gag_admin", "Provoz");
				var states = new List<string>();
				List(form, (list, grid) => App.Click(list, "butAddNews"), f => {
					var errors = App.Get<ErrorProvider>(f, "errorProvider1");
					// Records whether OK is enabled, followed by each label's non-empty error
					// text.
					Action state = () => states.Add(App.Get<Button>(f, "butOk").Enabled + string.Concat(new[] { "labSubject", "labMessage", "labGroup" }
						.Select(it => errors.GetError(App.Get<Label>(f, it))).Where(it => !string.IsNullOrEmpty(it)).Select(it => " " + it)));
					var subject = App.Get<TextBox>(f, "texSubject");
					var message = App.Get<TextBox>(f, "texMessage");
					var groups = App.Get<ComboBox>(f, "lisNewsGroup");
					state();
					subject.Text = "Předmět";
					message.Text = "Zpráva";
					groups.SelectedIndex = 0;
					state();
					// A subject of just a space counts as empty.
					subject.Text = " ";
					state();
					subject.Text = "Předmět";
					message.Text = "";
					state();
					message.Text = "Zpráva";
					// SelectedIndex -1 leaves no group chosen.
					groups.SelectedIndex = -1;
					state();
					f.Close();
				});
				Assert.Equal(new[] {
					"False Předmět novinky je povinný. Zpráva novinky je povinná. Skupina novinky je povinná.",
					"True",
					"False Předmět novinky je povinný.",
					"False Zpráva novinky je povinná.",
					"False Skupina novinky je povinná.",
				}, states);
				form.Close();
			});
		}
	}

	static class BitmapFill
	{
		/// <summary>
		/// Clears the whole bitmap to one colour and returns it, so creating and filling fit in one
		/// expression.
		/// </summary>
		public static Bitmap Fill(this Bitmap bitmap, Color color)
		{
			using (var graphics = Graphics.FromImage(bitmap))
				graphics.Clear(color);
			return bitmap;
		}
	}
}
