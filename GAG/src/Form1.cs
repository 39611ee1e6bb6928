/*
 * Main window: the tree of user folders and history beside the list of applications the user may
 * run, grouped by database context. Running an application downloads its last release and starts
 * it; it then goes into the history. The window's place, view mode, sorting, folders and history
 * are kept in the settings that AGAG saves on close.
 */
namespace GAG
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Windows.Forms;
	using GALMEZA.GAG.GAGLibrary;

	public class Form1 : C1.Win.C1Ribbon.C1RibbonForm
	{
		/// <summary>
		/// Shapes of the two callbacks this form hands to AppSearchEngine; SearchApp and EnterApp
		/// below match them.
		/// </summary>
		public delegate void SearchAppDelegate(string text);
		public delegate void EnterAppDelegate();

		public Form1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shared by every handler and set only by the internal constructor; the form reads and
		/// writes the settings, history and folders kept on it.
		/// </summary>
		private AGAG _Application;
		private AppSearchEngine _AppSearchEngine;

		internal Form1(AGAG application)
			: this()
		{
			_Application = application;
			// Must follow this(), because InitializeComponent creates texSearch and panSearch
			// before the search engine receives them.
			_AppSearchEngine = new AppSearchEngine(texSearch, panSearch, SearchApp, EnterApp);
			Text = _Application.AppTitle;
		}

		#region Nodes

		/// <summary>
		/// Uzel stromu, který určuje obsah seznamu aplikací.
		/// </summary>
		private abstract class AppsTreeNode : TreeNodeAbstract
		{
			/// <summary>
			/// Passes null as the base class's second argument, so these nodes carry only a name
			/// and a tooltip.
			/// </summary>
			protected AppsTreeNode(string name, string toolTip)
				: base(name, null, toolTip)
			{ }

			/// <summary>
			/// ShowApps calls this each time the list is rebuilt, and it dereferences each link's
			/// GAGUserContextFunctionality.
			/// </summary>
			public abstract IEnumerable<UcfLink> GetLinks(AGAG application);
		}

		private class AllAppsTreeNode : AppsTreeNode
		{
			public AllAppsTreeNode()
				: base("Všechny aplikace", "Aplikace, které smíte spustit")
			{ }

			/// <summary>
			/// Built lazily on every call: a new UcfLink is made for each runnable functionality in
			/// each database context, so nothing here is stored in a folder.
			/// </summary>
			public override IEnumerable<UcfLink> GetLinks(AGAG application)
			{
				foreach (GAGDbContext dbContext in application.DbContextList)
					foreach (var ucf in application.GetUserContextRunFunctionalityList(dbContext))
						yield return new UcfLink(ucf);
			}
		}

		private class UserFolderTreeNode : AppsTreeNode
		{
			public UserFolder UserFolder { get; }

			public UserFolderTreeNode(UserFolder userFolder)
				: base(userFolder.Name, "Uživatelská složka")
			{
				UserFolder = userFolder;
			}

			/// <summary>
			/// Links whose functionality is null are skipped, because ShowApps dereferences it.
			/// </summary>
			public override IEnumerable<UcfLink> GetLinks(AGAG application) =>
				UserFolder.UcfLinkList.Where(it => it.GAGUserContextFunctionality != null);
		}

		private class HistoryTreeNode : AppsTreeNode
		{
			public HistoryTreeNode()
				: base("Historie", "Naposledy spuštěné aplikace")
			{ }

			public override IEnumerable<UcfLink> GetLinks(AGAG application) =>
				application.UcfHistoryLinkList.Where(it => it.GAGUserContextFunctionality != null);
		}

		#endregion Nodes

		#region Show

		/// <summary>
		/// Runs from Load. The tree is built even without a connection, and ShowTree then leaves
		/// the list empty. Failures in AlignTemporary are swallowed so startup goes on.
		/// </summary>
		private void ConnectAndShow()
		{
			this.Cursor = Cursors.WaitCursor;
			_Application.OpenConnection();
			ShowTree();
			if (_Application.IsConnected)
			{
				labUser.Text = _Application.UserId + " @ " + _Application.ConnectionString;
				if (_Application.CheckClearedTemp())
				{
					try
					{
						_Application.AlignTemporary();
					}
					catch (Exception)
					{ }
				}
			}
			ShowSignals();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Node order is All, then one node per user folder, then History last. butNewFolder_Click
		/// relies on History staying last. Selecting "all" raises AfterSelect, which already calls
		/// ShowApps.
		/// </summary>
		private void ShowTree()
		{
			trvFolders.Nodes.Clear();
			if (!_Application.IsConnected)
			{
				ShowApps();
				return;
			}
			var all = new AllAppsTreeNode();
			trvFolders.Nodes.Add(all);
			foreach (var userFolder in _Application.UserFolderList)
				trvFolders.Nodes.Add(new UserFolderTreeNode(userFolder));
			trvFolders.Nodes.Add(new HistoryTreeNode());
			trvFolders.SelectedNode = all;
			ShowApps();
		}

		/// <summary>
		/// Clears and refills the list between BeginUpdate and EndUpdate. Items are grouped by
		/// database context and carry their UcfLink in Tag, which GetSelectedLink reads back.
		/// </summary>
		private void ShowApps()
		{
			lisApps.BeginUpdate();
			lisApps.Items.Clear();
			lisApps.Groups.Clear();

			var node = trvFolders.SelectedNode as AppsTreeNode;
			if (node != null && _Application.IsConnected)
			{
				foreach (var link in node.GetLinks(_Application))
				{
					var ucf = link.GAGUserContextFunctionality;
					var application = ucf.GAGRunFunctionality.GAGApplication;
					var item = new ListViewItem(ucf.GAGFunctionality.Name);
					item.SubItems.Add(application.Description);
					item.SubItems.Add(ucf.GAGDbContext.Name);
					item.Tag = link;
					item.ImageKey = GetImageKey(application);
					item.Group = GetGroup(ucf.GAGDbContext);
					lisApps.Items.Add(item);
				}
			}
			// The comparer keeps the shared ColumnSortingState object, so a later SetColumn in
			// lisApps_ColumnClick takes effect when Sort() is called without building a new
			// comparer.
			lisApps.ListViewItemSorter = new ItemComparer(_Application.ColumnSortingState);
			lisApps.EndUpdate();
		}

		/// <summary>
		/// The key is the application Id as text. Icons go into both image lists once, checked
		/// against imlSmall only. The key is returned even without an icon, in which case no image
		/// matches it.
		/// </summary>
		private string GetImageKey(GAGApplication application)
		{
			var key = Convert.ToString(application.Id);
			if (application.Icon != null && !imlSmall.Images.ContainsKey(key))
			{
				imlSmall.Images.Add(key, application.Icon.ToBitmap());
				imlLarge.Images.Add(key, application.Icon.ToBitmap());
			}
			return key;
		}

		private ListViewGroup GetGroup(GAGDbContext dbContext)
		{
			// Looks the group up by context name and creates it on first use, so each context gets
			// one group.
			return lisApps.Groups[dbContext.Name] ?? lisApps.Groups.Add(dbContext.Name, dbContext.Name);
		}

		private void ShowSignals()
		{
			// The News button's checked state mirrors the same flag as the News label.
			labNews.Visible = butNews.Checked = _Application.HaveIANews;
			labErrors.Visible = _Application.HaveIAErrors;
		}

		/// <summary>
		/// Řazení podle sloupce a směru z ColumnSortingState.
		/// </summary>
		private class ItemComparer : IComparer
		{
			private readonly ColumnSortingState _State;

			public ItemComparer(ColumnSortingState state)
			{
				_State = state;
			}

			/// <summary>
			/// Compares the text of the chosen column, ignoring case; a column index past an item's
			/// subitems counts as empty text. For example, with ColumnIndex 2 the comparison is on
			/// context names, and for a descending sort the result is negated.
			/// </summary>
			public int Compare(object x, object y)
			{
				var a = (ListViewItem)x;
				var b = (ListViewItem)y;
				int index = _State.ColumnIndex;
				var textA = index < a.SubItems.Count ? a.SubItems[index].Text : string.Empty;
				var textB = index < b.SubItems.Count ? b.SubItems[index].Text : string.Empty;
				int result = string.Compare(textA, textB, StringComparison.CurrentCultureIgnoreCase);
				return _State.SortingDirection == ColumnSortingState.SortingDirectionEnum.Ascending ? result : -result;
			}
		}

		#endregion Show

		#region Search

		/// <summary>
		/// Searches only the name column. The first item containing the text is selected, focused
		/// and scrolled into view. Empty text leaves the selection as it is.
		/// </summary>
		private void SearchApp(string text)
		{
			if (string.IsNullOrEmpty(text))
				return;

			foreach (ListViewItem item in lisApps.Items)
				if (item.Text.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
				{
					lisApps.SelectedItems.Clear();
					item.Selected = true;
					item.Focused = true;
					item.EnsureVisible();
					return;
				}
		}

		private void EnterApp()
		{
			RunSelected();
		}

		#endregion Search

		#region Application

		private UcfLink GetSelectedLink()
		{
			// MultiSelect is off, so at most one item is selected.
			return lisApps.SelectedItems.Count == 0 ? null : lisApps.SelectedItems[0].Tag as UcfLink;
		}

		/// <summary>
		/// The activity record, the history push and stopping the search happen only if Run returns
		/// without throwing. Any exception is shown instead, and the history stays unchanged.
		/// </summary>
		private void RunSelected()
		{
			var link = GetSelectedLink();
			if (link == null)
				return;

			var ucf = link.GAGUserContextFunctionality;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				ucf.Run(_Application.UserId,
					_Application.Password,
					_Application.ConnectionString,
					_Application.IsMonitor ? "/monitor" : null,
					_Application.IsForce);
				_Application.SaveActivityInfo(ucf.GAGRunFunctionality.GAGApplication.Name, ucf.GAGDbContext.Name);
				_Application.UcfHistoryLinkList.Push(ucf);
				_AppSearchEngine.Stop();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Spuštění aplikace", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}

		private void butRun_Click(object sender, EventArgs e)
		{
			RunSelected();
		}

		private void lisApps_DoubleClick(object sender, EventArgs e)
		{
			RunSelected();
		}

		private void butCopyCommandLine_Click(object sender, EventArgs e)
		{
			var link = GetSelectedLink();
			if (link != null)
				Clipboard.SetText(_Application.GetCommandLine(link, _Application.ConnectionString));
		}

		private void butExportDirectory_Click(object sender, EventArgs e)
		{
			var link = GetSelectedLink();
			if (link == null)
				return;

			using (var dialog = new FolderBrowserDialog())
			{
				dialog.SelectedPath = _Application.LastExportAppDirectory;
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;

				// Export shows its own errors, so the last directory is remembered even when the
				// export failed.
				Export(() => _Application.ExportAppToDirectory(link, dialog.SelectedPath));
				_Application.LastExportAppDirectory = dialog.SelectedPath;
			}
		}

		private void butExportFile_Click(object sender, EventArgs e)
		{
			var link = GetSelectedLink();
			if (link == null)
				return;

			using (var dialog = new SaveFileDialog())
			{
				dialog.Filter = "Archiv ZIP (*.zip)|*.zip";
				dialog.InitialDirectory = _Application.LastExportAppDirectory;
				// The file name is offered as the functionality name with ".zip".
				dialog.FileName = link.GAGUserContextFunctionality.GAGFunctionality.Name + ".zip";
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;

				Export(() => _Application.ExportAppToFile(link, dialog.FileName));
				// Only the folder of the chosen file is kept for the next export dialog.
				_Application.LastExportAppDirectory = Path.GetDirectoryName(dialog.FileName);
			}
		}

		/// <summary>
		/// Runs an export under a wait cursor and reports any exception in a message box instead of
		/// passing it on.
		/// </summary>
		private void Export(Action export)
		{
			this.Cursor = Cursors.WaitCursor;
			try
			{
				export();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Export aplikace", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}

		#endregion Application

		#region Folders

		private void butAddToFolder_DropDownOpening(object sender, EventArgs e)
		{
			// The menu is rebuilt on every opening, so folders created since the last opening are
			// listed. Each lambda captures its own loop variable.
			butAddToFolder.DropDownItems.Clear();
			foreach (var userFolder in _Application.UserFolderList)
				butAddToFolder.DropDownItems.Add(userFolder.Name, null, (s, a) => AddToFolder(userFolder));
		}

		private void AddToFolder(UserFolder folder)
		{
			var link = GetSelectedLink();
			// A new UcfLink is built from the functionality and added only when Contains does not
			// report its UcfId. The list is not redrawn here.
			if (link != null && !folder.UcfLinkList.Contains(link.UcfId))
				folder.UcfLinkList.Add(new UcfLink(link.GAGUserContextFunctionality));
		}

		private void butRemoveFromFolder_Click(object sender, EventArgs e)
		{
			var node = trvFolders.SelectedNode as UserFolderTreeNode;
			var link = GetSelectedLink();
			if (node == null || link == null)
				return;

			// Removes every link with the selected UcfId from the current folder, then redraws the
			// list.
			node.UserFolder.UcfLinkList.RemoveAll(it => it.UcfId == link.UcfId);
			ShowApps();
		}

		private void butNewFolder_Click(object sender, EventArgs e)
		{
			var name = AskText("Nová složka", "Název složky:", false);
			if (string.IsNullOrEmpty(name))
				return;

			var folder = new UserFolder(name);
			_Application.UserFolderList.Add(folder);
			var node = new UserFolderTreeNode(folder);
			// Inserted just before the last node so History stays at the bottom. Selecting it
			// raises AfterSelect, which enables the folder buttons and shows the empty folder.
			trvFolders.Nodes.Insert(trvFolders.Nodes.Count - 1, node);
			trvFolders.SelectedNode = node;
		}

		private void butDeleteFolder_Click(object sender, EventArgs e)
		{
			var node = trvFolders.SelectedNode as UserFolderTreeNode;
			if (node == null)
				return;

			if (MessageBox.Show("Smazat složku '" + node.UserFolder.Name + "'?", "Smazat složku",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			_Application.UserFolderList.Remove(node.UserFolder);
			trvFolders.Nodes.Remove(node);
			// After removal, the first node, the All applications node, is selected.
			trvFolders.SelectedNode = trvFolders.Nodes[0];
		}

		private void trvFolders_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Folder buttons work only on a user-folder node and are disabled for All and History.
			butDeleteFolder.Enabled = e.Node is UserFolderTreeNode;
			butRemoveFromFolder.Enabled = e.Node is UserFolderTreeNode;
			ShowApps();
		}

		#endregion Folders

		#region Other

		private void butChangePassword_Click(object sender, EventArgs e)
		{
			// Cancel or empty text stops here. Cancelling the second prompt returns null, which
			// fails the match and shows the mismatch warning.
			var password = AskText("Změna hesla", "Nové heslo:", true);
			if (string.IsNullOrEmpty(password))
				return;

			if (AskText("Změna hesla", "Nové heslo znovu:", true) != password)
			{
				MessageBox.Show("Hesla se neshodují.", "Změna hesla", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			try
			{
				_Application.ChangePassword(password);
				MessageBox.Show("Heslo bylo změněno.", "Změna hesla", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Změna hesla", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void butNews_Click(object sender, EventArgs e)
		{
			new frmNewsList(_Application).ShowDialog(this);
			ShowSignals();
		}

		private void butRefresh_Click(object sender, EventArgs e)
		{
			_Application.CacheClear();
			ShowTree();
			ShowSignals();
		}

		private void ViewMode_Click(object sender, EventArgs e)
		{
			// Tag holds the View value given to each menu item in InitializeComponent; the value
			// is also stored in the settings.
			lisApps.View = (View)((ToolStripItem)sender).Tag;
			_Application.ViewMode = lisApps.View;
		}

		private void lisApps_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Updates the shared sorting state, then re-sorts with the comparer that ShowApps
			// installed.
			_Application.ColumnSortingState.SetColumn(e.Column);
			lisApps.Sort();
		}

		private void Form1_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyPreview is on, so the form sees keys first. Enter on the list runs the selected
			// application and is suppressed; every other key goes to the search engine.
			if (e.KeyCode == Keys.Return && lisApps.Focused)
			{
				RunSelected();
				e.SuppressKeyPress = true;
				return;
			}
			_AppSearchEngine.KeyDown(e);
		}

		private void Form1_Load(object sender, EventArgs e)
		{
			// Window placement and view mode are restored before connecting, so the first list is
			// drawn in the saved view.
			_Application.FormStatus.Restore(this);
			lisApps.View = _Application.ViewMode;
			ConnectAndShow();
		}

		private void Form1_Shown(object sender, EventArgs e)
		{
			// Runs on Shown rather than Load, so the offer appears over a visible window.
			CheckNewRelease();
		}

		/// <summary>
		/// Nabídne instalaci novější verze GAG, je-li v databázi.
		/// </summary>
		private void CheckNewRelease()
		{
			try
			{
				var release = _Application.GetNewRelease();
				if (release != null && MessageBox.Show("Je k dispozici nová verze " + release.Version + ".\r\nNainstalovat ji?",
					_Application.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					_Application.Actualize(release);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Aktualizace", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Window state and view mode are captured before saving. A failed save is only
			// reported, and the connection is closed either way.
			_Application.FormStatus.Store(this);
			_Application.ViewMode = lisApps.View;
			try
			{
				_Application.SaveSettings();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Uložení nastavení", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			_Application.CloseConnection();
		}

		/// <summary>
		/// Jednoduchý dotaz na text; vrací null, když uživatel dialog zruší.
		/// </summary>
		private string AskText(string title, string label, bool isPassword)
		{
			using (var form = new Form())
			{
				var labText = new Label { Text = label, Location = new Point(12, 12), AutoSize = true };
				var texText = new TextBox { Location = new Point(12, 32), Width = 260, UseSystemPasswordChar = isPassword };
				var butOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(116, 64) };
				var butCancel = new Button { Text = "Storno", DialogResult = DialogResult.Cancel, Location = new Point(197, 64) };
				form.Text = title;
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = FormStartPosition.CenterParent;
				form.MinimizeBox = false;
				form.MaximizeBox = false;
				form.ClientSize = new Size(284, 99);
				form.Controls.AddRange(new Control[] { labText, texText, butOk, butCancel });
				form.AcceptButton = butOk;
				form.CancelButton = butCancel;
				// Enter and Esc act through AcceptButton and CancelButton. Only OK returns the
				// text; any other result returns null.
				return form.ShowDialog(this) == DialogResult.OK ? texText.Text : null;
			}
		}

		#endregion Other

		#region Designer

		/// <summary>
		/// Owns the two image lists, which are released by Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private ToolStrip toolStrip1;
		private ToolStripButton butRun;
		private ToolStripButton butCopyCommandLine;
		private ToolStripButton butExportDirectory;
		private ToolStripButton butExportFile;
		private ToolStripDropDownButton butAddToFolder;
		private ToolStripButton butRemoveFromFolder;
		private ToolStripButton butNewFolder;
		private ToolStripButton butDeleteFolder;
		private ToolStripButton butChangePassword;
		private ToolStripButton butRefresh;
		private ToolStripButton butNews;
		private ToolStripDropDownButton butViewMode;
		private SplitContainer splitContainer1;
		private TreeView trvFolders;
		private ListView lisApps;
		private ColumnHeader colName;
		private ColumnHeader colDescription;
		private ColumnHeader colDbContext;
		private Panel panSearch;
		private TextBox texSearch;
		private ImageList imlSmall;
		private ImageList imlLarge;
		private StatusStrip statusStrip1;
		private ToolStripStatusLabel labUser;
		private ToolStripStatusLabel labNews;
		private ToolStripStatusLabel labErrors;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the controls and attaches every event handler used above. KeyPreview is set
		/// here, which Form1_KeyDown depends on.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.butRun = new System.Windows.Forms.ToolStripButton();
			this.butCopyCommandLine = new System.Windows.Forms.ToolStripButton();
			this.butExportDirectory = new System.Windows.Forms.ToolStripButton();
			this.butExportFile = new System.Windows.Forms.ToolStripButton();
			this.butAddToFolder = new System.Windows.Forms.ToolStripDropDownButton();
			this.butRemoveFromFolder = new System.Windows.Forms.ToolStripButton();
			this.butNewFolder = new System.Windows.Forms.ToolStripButton();
			this.butDeleteFolder = new System.Windows.Forms.ToolStripButton();
			this.butChangePassword = new System.Windows.Forms.ToolStripButton();
			this.butRefresh = new System.Windows.Forms.ToolStripButton();
			this.butNews = new System.Windows.Forms.ToolStripButton();
			this.butViewMode = new System.Windows.Forms.ToolStripDropDownButton();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.trvFolders = new System.Windows.Forms.TreeView();
			this.lisApps = new System.Windows.Forms.ListView();
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colDescription = new System.Windows.Forms.ColumnHeader();
			this.colDbContext = new System.Windows.Forms.ColumnHeader();
			this.panSearch = new System.Windows.Forms.Panel();
			this.texSearch = new System.Windows.Forms.TextBox();
			this.imlSmall = new System.Windows.Forms.ImageList(this.components);
			this.imlLarge = new System.Windows.Forms.ImageList(this.components);
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.labUser = new System.Windows.Forms.ToolStripStatusLabel();
			this.labNews = new System.Windows.Forms.ToolStripStatusLabel();
			this.labErrors = new System.Windows.Forms.ToolStripStatusLabel();
			this.toolStrip1.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			this.panSearch.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();

			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.butRun,
				this.butCopyCommandLine,
				this.butExportDirectory,
				this.butExportFile,
				this.butAddToFolder,
				this.butRemoveFromFolder,
				this.butNewFolder,
				this.butDeleteFolder,
				this.butChangePassword,
				this.butRefresh,
				this.butNews,
				this.butViewMode});
			this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.Flow;
			this.toolStrip1.Name = "toolStrip1";

			this.butRun.Name = "butRun";
			this.butRun.Text = "Spustit";
			this.butRun.Click += new System.EventHandler(this.butRun_Click);

			this.butCopyCommandLine.Name = "butCopyCommandLine";
			this.butCopyCommandLine.Text = "Kopírovat příkaz";
			this.butCopyCommandLine.Click += new System.EventHandler(this.butCopyCommandLine_Click);

			this.butExportDirectory.Name = "butExportDirectory";
			this.butExportDirectory.Text = "Export do adresáře…";
			this.butExportDirectory.Click += new System.EventHandler(this.butExportDirectory_Click);

			this.butExportFile.Name = "butExportFile";
			this.butExportFile.Text = "Export do souboru…";
			this.butExportFile.Click += new System.EventHandler(this.butExportFile_Click);

			this.butAddToFolder.Name = "butAddToFolder";
			this.butAddToFolder.Text = "Přidat do složky";
			this.butAddToFolder.DropDownOpening += new System.EventHandler(this.butAddToFolder_DropDownOpening);

			this.butRemoveFromFolder.Enabled = false;
			this.butRemoveFromFolder.Name = "butRemoveFromFolder";
			this.butRemoveFromFolder.Text = "Odebrat ze složky";
			this.butRemoveFromFolder.Click += new System.EventHandler(this.butRemoveFromFolder_Click);

			this.butNewFolder.Name = "butNewFolder";
			this.butNewFolder.Text = "Nová složka…";
			this.butNewFolder.Click += new System.EventHandler(this.butNewFolder_Click);

			this.butDeleteFolder.Enabled = false;
			this.butDeleteFolder.Name = "butDeleteFolder";
			this.butDeleteFolder.Text = "Smazat složku";
			this.butDeleteFolder.Click += new System.EventHandler(this.butDeleteFolder_Click);

			this.butChangePassword.Name = "butChangePassword";
			this.butChangePassword.Text = "Změnit heslo…";
			this.butChangePassword.Click += new System.EventHandler(this.butChangePassword_Click);

			this.butRefresh.Name = "butRefresh";
			this.butRefresh.Text = "Obnovit";
			this.butRefresh.Click += new System.EventHandler(this.butRefresh_Click);

			this.butNews.Name = "butNews";
			this.butNews.Text = "Novinky";
			this.butNews.Click += new System.EventHandler(this.butNews_Click);

			this.butViewMode.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem("Velké ikony", null, this.ViewMode_Click) { Tag = System.Windows.Forms.View.LargeIcon });
			this.butViewMode.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem("Malé ikony", null, this.ViewMode_Click) { Tag = System.Windows.Forms.View.SmallIcon });
			this.butViewMode.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem("Seznam", null, this.ViewMode_Click) { Tag = System.Windows.Forms.View.List });
			this.butViewMode.DropDownItems.Add(new System.Windows.Forms.ToolStripMenuItem("Podrobnosti", null, this.ViewMode_Click) { Tag = System.Windows.Forms.View.Details });
			this.butViewMode.Name = "butViewMode";
			this.butViewMode.Text = "Zobrazení";

			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.trvFolders);
			this.splitContainer1.Panel2.Controls.Add(this.lisApps);
			this.splitContainer1.Panel2.Controls.Add(this.panSearch);
			this.splitContainer1.Size = new System.Drawing.Size(1040, 528);
			this.splitContainer1.SplitterDistance = 200;
			this.splitContainer1.TabIndex = 1;

			this.trvFolders.Dock = System.Windows.Forms.DockStyle.Fill;
			this.trvFolders.HideSelection = false;
			this.trvFolders.Name = "trvFolders";
			this.trvFolders.ShowNodeToolTips = true;
			this.trvFolders.TabIndex = 2;
			this.trvFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.trvFolders_AfterSelect);

			this.lisApps.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.colName,
				this.colDescription,
				this.colDbContext});
			this.lisApps.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lisApps.HideSelection = false;
			this.lisApps.LargeImageList = this.imlLarge;
			this.lisApps.MultiSelect = false;
			this.lisApps.Name = "lisApps";
			this.lisApps.SmallImageList = this.imlSmall;
			this.lisApps.TabIndex = 0;
			this.lisApps.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lisApps_ColumnClick);
			this.lisApps.DoubleClick += new System.EventHandler(this.lisApps_DoubleClick);

			this.colName.Text = "Aplikace";
			this.colName.Width = 220;
			this.colDescription.Text = "Popis";
			this.colDescription.Width = 260;
			this.colDbContext.Text = "Kontext";
			this.colDbContext.Width = 100;

			this.panSearch.Controls.Add(this.texSearch);
			this.panSearch.Dock = System.Windows.Forms.DockStyle.Top;
			this.panSearch.Name = "panSearch";
			this.panSearch.Padding = new System.Windows.Forms.Padding(3);
			this.panSearch.Size = new System.Drawing.Size(580, 27);

			this.texSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.texSearch.Name = "texSearch";
			this.texSearch.TabIndex = 1;

			this.imlSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imlSmall.ImageSize = new System.Drawing.Size(16, 16);
			this.imlLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imlLarge.ImageSize = new System.Drawing.Size(32, 32);

			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.labUser,
				this.labNews,
				this.labErrors});
			this.statusStrip1.Name = "statusStrip1";

			this.labUser.Name = "labUser";
			this.labUser.Spring = true;
			this.labUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labNews.Name = "labNews";
			this.labNews.Text = "Máte nové novinky";
			this.labNews.Visible = false;
			this.labErrors.Name = "labErrors";
			this.labErrors.Text = "Máte nové chyby";
			this.labErrors.Visible = false;

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1040, 600);
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.toolStrip1);
			this.KeyPreview = true;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "GAG";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Shown += new System.EventHandler(this.Form1_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			this.panSearch.ResumeLayout(false);
			this.panSearch.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Designer
	}
}
