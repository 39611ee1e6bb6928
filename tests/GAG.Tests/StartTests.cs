/*
 * Tests the start of GAG inside App.Run. The first test logs in, checks the application list,
 * switches to the details view and closes Form1, then reads the saved settings file and starts
 * AGAG again with no arguments to get the saved login, connection and view mode back. The second
 * test logs in with a wrong password and checks that the connection error is shown and the window
 * stays empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using GALMEZA.GAG.GAGLibrary;
using Xunit;

namespace GAG.Tests
{
	[Collection("app")]
	public class StartTests
	{
		[Fact]
		public void ListsTheUsersApplicationsAndKeepsTheLoginInTheSettings()
		{
			App.Run(() => {
				var form = App.Open();
				var list = App.Get<ListView>(form, "lisApps");
				var item = list.Items.Cast<ListViewItem>().Single(it => it.Text == "Ukázka GAGLibrary");
				Assert.Equal("GAG", item.Group.Header);
				Assert.True(App.Get<ImageList>(form, "imlSmall").Images.ContainsKey(item.ImageKey));
				// ViewMode_Click takes the view from the sender's Tag.
				App.Call(form, "ViewMode_Click", new ToolStripMenuItem { Tag = View.Details }, EventArgs.Empty);
				var application = App.Application(form);
				form.Close();
				// Closing the form closes the database connection.
				Assert.False(application.IsConnected);

				var document = new XmlDocument();
				document.Load(application.UserAppStorage);
				var connection = document.DocumentElement["Connection"];
				Assert.Equal("gag_admin", connection.Attributes["userId"].Value);
				// The password is not saved as typed, though AGAG reads it back below.
				Assert.NotEqual("gag_admin", connection.Attributes["password"].Value);
				Assert.Equal("Details", document.DocumentElement["Other"]["ViewMode"].Attributes["value"].Value);

				// Started again with no arguments: the saved login and view mode.
				var again = new AGAG(new CommandLine(new string[0]));
				Assert.Equal("gag_admin", again.UserId);
				Assert.Equal("gag_admin", again.Password);
				Assert.Equal(App.Connection, again.ConnectionString);
				Assert.Equal(View.Details, again.ViewMode);
			});
		}

		[Fact]
		public void AFailedLoginShowsItsMessageAndLeavesTheWindowEmpty()
		{
			App.Run(() => {
				Form1 form = null;
				// The wrong password's error dialog is answered OK; Open still returns the form.
				var dialogs = App.Answering(() => form = App.Open("gag_admin", "spatne"), App.Press(DialogResult.OK));
				Assert.Contains(dialogs, it => it.StartsWith("Připojení k databázi"));
				Assert.True(form.Visible);
				Assert.Empty(App.Get<ListView>(form, "lisApps").Items);
				Assert.Empty(App.Get<TreeView>(form, "trvFolders").Nodes);
				form.Close();
			});
		}
	}
}
