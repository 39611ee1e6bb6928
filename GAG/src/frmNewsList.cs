/*
 * Lists the news items of the user's subscribed groups in a grid, one row per item, and opens the
 * chosen item in an editor or viewer. Each row keeps the item's id in UserData, and every open
 * reloads the item by that id. RefreshData rebuilds all rows when the form is shown and after
 * settings are saved, then stamps GAGNews.LastViewed, so the next visit highlights only items stamped
 * since. Button visibility depends on whether the user is a writer and on who wrote the current
 * row, and it is recomputed after each row change.
 */
namespace GAG
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid;
	using GALMEZA.Forms;
	using GALMEZA.GAG.GAGLibrary;
	using C2Extenders;

	public class frmNewsList : C1.Win.C1Ribbon.C1RibbonForm
	{
		public frmNewsList()
		{
			this.InitializeComponent();
		}




		private AGAG _Application;
		/// <summary>
		/// Read once in the constructor and fixed for the dialog's lifetime; it decides which
		/// buttons exist at all.
		/// </summary>
		private bool _IsNewsWriter;
		/// <summary>
		/// Copy of the grid's Normal style in info colours, given only to rows loaded by
		/// RefreshData.
		/// </summary>
		private CellStyle _NewNewsStyle;

		private System.ComponentModel.IContainer components = null;
		private GALMEZA.Forms.RealPosition realPosition1;
		private System.Windows.Forms.Panel panel1;
		private C1.Win.C1FlexGrid.C1FlexGrid lisItems;
		private System.Windows.Forms.Button butSettings;
		private System.Windows.Forms.Button butAddNews;
		private System.Windows.Forms.Button butRemoveNews;
		private System.Windows.Forms.Button butEditNews;
		private System.Windows.Forms.Button butViewNews;
		private System.Windows.Forms.ImageList imageList1;



		/// <summary>
		/// Writers get Add, Edit and Remove, other users only View; Edit, Remove and View start
		/// disabled until a row becomes current.
		/// </summary>
		internal frmNewsList(AGAG application)
			: this()
		{
			_Application = application;
			_IsNewsWriter = _Application.IsNewsApprove;

			butAddNews.Enabled = _IsNewsWriter;
			butAddNews.Visible = _IsNewsWriter;
			butEditNews.Enabled = false;
			butEditNews.Visible = _IsNewsWriter;
			butRemoveNews.Enabled = false;
			butRemoveNews.Visible = _IsNewsWriter;
			butViewNews.Enabled = false;
			butViewNews.Visible = !_IsNewsWriter;

			if (_IsNewsWriter)
			{
				// Settings must take View's old spot before View moves. For a writer, View moves
				// onto Edit's spot and only one of the two is shown at a time; for others, View
				// goes to x=12 and Settings to x=101.
				butSettings.Location = butViewNews.Location;
				butViewNews.Location = butEditNews.Location;
			}
			else
			{
				butSettings.Location = butEditNews.Location;
				butViewNews.Location = butAddNews.Location;
			}
			_NewNewsStyle = lisItems.Styles.Add("newNews", lisItems.Styles.Normal);
			_NewNewsStyle.ForeColor = SystemColors.InfoText;
			_NewNewsStyle.BackColor = SystemColors.Info;
			lisItems.SetForGALMEZA();
			lisItems.Rows.DefaultSize = 19;

			Column col;

			col = lisItems.Cols.Add();
			col.Name = "status";
			col.Width = 24;
			col.DataType = typeof(string);
			col.ImageAndText = true;
			col.ImageAlign = ImageAlignEnum.CenterCenter;
			col.AllowResizing = false;
			col.AllowSorting = false;

			// Hidden author id, read back by lisItems_AfterRowColChange to decide who may edit the
			// row.
			col = lisItems.Cols.Add();
			col.Name = "id_user";
			col.Width = 80;
			col.DataType = typeof(int);
			col.Visible = false;

			col = lisItems.Cols.Add();
			col.Name = "group";
			col.Caption = "Skupina";
			col.Width = 200;
			col.DataType = typeof(string);

			col = lisItems.Cols.Add();
			col.Name = "time_stamp";
			col.Caption = "Aktualizováno";
			col.Width = 100;
			col.DataType = typeof(DateTime);
			col.TextAlign = TextAlignEnum.RightCenter;
			col.Format = "dd.MM.yyyy HH:mm";

			col = lisItems.Cols.Add();
			col.Name = "subject";
			col.Caption = "Předmět";
			col.DataType = typeof(string);
		}




		/// <summary>
		/// IsNew is read before the dialog runs, so the choice between appending a row and updating
		/// one matches the item as it was opened; on Cancel the grid is left unchanged.
		/// </summary>
		private void EditNews(GAGNews news, bool readOnly)
		{
			bool isNew = news.IsNew;
			using (frmNews frm = new frmNews(_Application, news, readOnly))
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				if (isNew)
				{
					AddItemInNewsList(news);
				}
				else
				{
					ShowItemInNewsList(news);
				}
			}
		}



		/// <summary>
		/// Finds the row by the id in UserData; ShowItemInRow ignores a null row.
		/// </summary>
		private void ShowItemInNewsList(GAGNews item)
		{
			ShowItemInRow(lisItems.GetRowByUserData(item.Id),
				item.Id.Value,
				item.User.Id.Value,
				item.NewsGroup.Name,
				item.LastEdited,
				item.Subject);
		}



		/// <summary>
		/// The new row becomes current and focused, but it is not highlighted, unlike rows loaded
		/// by RefreshData.
		/// </summary>
		private void AddItemInNewsList(GAGNews item)
		{
			Row row = lisItems.Rows.Add();

			ShowItemInRow(row,
				item.Id.Value,
				item.User.Id.Value,
				item.NewsGroup.Name,
				item.LastEdited,
				item.Subject);
			lisItems.Row = row.Index;
			// In an empty list the grid made the row current while it was still blank.
			lisItems_AfterRowColChange(null, null);
			lisItems.Focus();
		}

		private void AddItemInNewsList(System.Data.DataRow item)
		{
			Row row = lisItems.Rows.Add();

			ShowItemInRow(row,
				Convert.ToInt32(item["id"]),
				Convert.ToInt32(item["id_user"]),
				Convert.ToString(item["group_name"]),
				Convert.ToDateTime(item["time_stamp"]),
				Convert.ToString(item["subject"]));
			// The comparison is inclusive: with LastViewed at 10:00, an item stamped 10:00 is
			// highlighted and one stamped 9:59 is not.
			if (Convert.ToDateTime(item["time_stamp"]) >= GAGNews.LastViewed)
			{
				row.Style = _NewNewsStyle;
			}
		}

		/// <summary>
		/// Status is cleared so only its icon shows; image 0 marks another author's item and image
		/// 1 the current user's own.
		/// </summary>
		private void ShowItemInRow(Row row, int id, int idUser, string groupName, DateTime lastEdited, string subject)
		{
			if (row != null)
			{
				row["status"] = null;
				row["id_user"] = idUser;
				row["group"] = groupName;
				row["time_stamp"] = lastEdited;
				row["subject"] = subject;
				row.UserData = id;
				SetImage(row, idUser != _Application.CurrentUser.Id);
			}
		}



		/// <summary>
		/// Writers may edit only their own items: a writer with id 7 gets item by author 7 editable
		/// and item by author 3 read-only; everyone else always views read-only.
		/// </summary>
		private void CurrentItemClick()
		{
			GAGNews news = GetCurrentNews();

			if (news != null)
			{
				bool readOnly;

				if (_IsNewsWriter)
				{
					readOnly = news.User.Id.Value != _Application.CurrentUser.Id.Value;
				}
				else
				{
					readOnly = true;
				}
				EditNews(news, readOnly);
			}
		}



		/// <summary>
		/// Reloads the item from storage instead of reading grid cells; returns null when no row is
		/// current or the load fails, after showing the error.
		/// </summary>
		private GAGNews GetCurrentNews()
		{
			GAGNews result = null;

			try
			{
				object data = lisItems.GetCurrentUserDataSafe();

				if (data != null)
				{
					int idNews = Convert.ToInt32(data);

					result = new GAGNews();
					result.Load(idNews);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			return result;
		}



		private void SetImage(Row row, bool isShadow)
		{
			lisItems.SetCellImage(row.Index, 0, isShadow ? this.imageList1.Images[0] : this.imageList1.Images[1]);
		}



		private void RefreshData()
		{
			this.Cursor = Cursors.WaitCursor;
			this.Refresh();
			try
			{
				// Cuts the grid back to its fixed header rows, dropping every data row.
				lisItems.Rows.Count = lisItems.Rows.Fixed;

				foreach (System.Data.DataRow dataRow in _Application.NewsGroupList.SubscribeList.LoadNewsListForListing().Rows)
				{
					AddItemInNewsList(dataRow);
				}
				// The handler ignores its arguments, so nulls are passed just to reset the buttons
				// for the new current row.
				lisItems_AfterRowColChange(null, null);
				lisItems.Focus();
				// Stamped only after every row was compared with the old value; if loading throws,
				// the old stamp stays and the same items stay highlighted next time.
				GAGNews.LastViewed = DateTime.Now;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message, "Chyba", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}



		private void frmNewsList_Load(object sender, EventArgs e)
		{
		}



		private void frmNewsList_Shown(object sender, EventArgs e)
		{
			RefreshData();
			// Prompts only when subscriptions were never set and none exist; on Yes, AllSubscribe
			// runs first so the settings dialog opens with every group ticked.
			if (!_Application.WasSubscribeSet && _Application.NewsGroupList.SubscribeList.Count == 0)
			{
				if (MessageBox.Show("Momentálně nemáte nastaven odběr novinek.\r\nZobrazt dialog pro nastavení?",
					this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					_Application.NewsGroupList.AllSubscribe();
					butSettings_Click(null, null);
				}
			}
		}



		private void butSettings_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;

			// Rows are reloaded only when the settings were saved with OK.
			using (frmNewsSettings frm = new frmNewsSettings(_Application))
			if (frm.ShowDialog(this) == DialogResult.OK)
			{
				RefreshData();
			}
			this.Cursor = Cursors.Default;
		}



		private void butViewNews_Click(object sender, EventArgs e)
		{
			CurrentItemClick();
		}



		private void butRemoveNews_Click(object sender, EventArgs e)
		{
			if (MessageBox.Show("Jste si jist?",
				"Odstranit novinku",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				this.Cursor = Cursors.WaitCursor;
				try
				{
					GAGNews news = GetCurrentNews();
					// GetCurrentNews has shown its error when it gives null.
					if (news != null)
					{
						news.Delete();
						// The grid row goes only after Delete succeeds; if Delete throws, the row
						// stays.
						lisItems.RemoveSelectedRows();
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message,
						"Odstranit novinku",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
				this.Cursor = Cursors.Default;
			}
		}



		private void butEditNews_Click(object sender, EventArgs e)
		{
			CurrentItemClick();
		}



		private void butAddNews_Click(object sender, EventArgs e)
		{
			EditNews(_Application.GetNewNews(), false);
		}



		private void lisItems_DoubleClick(object sender, EventArgs e)
		{
			CurrentItemClick();
		}



		private void frmNewsList_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				this.Close();
			}
		}



		private void lisItems_AfterRowColChange(object sender, RangeEventArgs e)
		{
			if (_IsNewsWriter)
			{
				Row row = lisItems.GetCurrentRow();
				if (row == null)
				{
					butEditNews.Enabled = false;
					butEditNews.Visible = false;
					butViewNews.Visible = true;
					butViewNews.Enabled = false;
					butRemoveNews.Enabled = false;
				}
				else
				{
					int idUser = Convert.ToInt32(row["id_user"]);

					// Own rows show an enabled Edit and Remove and hide View; other authors' rows
					// show View instead and disable Remove.
					butEditNews.Enabled = idUser == _Application.CurrentUser.Id;
					butEditNews.Visible = idUser == _Application.CurrentUser.Id;
					butViewNews.Visible = idUser != _Application.CurrentUser.Id;
					butViewNews.Enabled = idUser != _Application.CurrentUser.Id;
					butRemoveNews.Enabled = idUser == _Application.CurrentUser.Id;
				}
			}
			else
			{
				// Non-writers always get an enabled View; CurrentItemClick does nothing when no
				// item is found.
				butViewNews.Visible = true;
				butViewNews.Enabled = true;
			}
		}



		private void lisItems_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				CurrentItemClick();
			}
		}



		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewsList));
			this.panel1 = new System.Windows.Forms.Panel();
			this.butViewNews = new System.Windows.Forms.Button();
			this.butEditNews = new System.Windows.Forms.Button();
			this.butAddNews = new System.Windows.Forms.Button();
			this.butRemoveNews = new System.Windows.Forms.Button();
			this.butSettings = new System.Windows.Forms.Button();
			this.lisItems = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.realPosition1 = new GALMEZA.Forms.RealPosition(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.lisItems)).BeginInit();
			this.SuspendLayout();

			this.panel1.Controls.Add(this.butViewNews);
			this.panel1.Controls.Add(this.butEditNews);
			this.panel1.Controls.Add(this.butAddNews);
			this.panel1.Controls.Add(this.butRemoveNews);
			this.panel1.Controls.Add(this.butSettings);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 152);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(637, 45);
			this.panel1.TabIndex = 0;

			this.butViewNews.Image = global::GAG.Properties.Resources.news_view_24x24;
			this.butViewNews.Location = new System.Drawing.Point(292, 6);
			this.butViewNews.Name = "butViewNews";
			this.butViewNews.Size = new System.Drawing.Size(83, 32);
			this.butViewNews.TabIndex = 6;
			this.butViewNews.Text = "&Detail…";
			this.butViewNews.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.butViewNews.UseVisualStyleBackColor = true;
			this.butViewNews.Click += new System.EventHandler(this.butViewNews_Click);

			this.butEditNews.Image = global::GAG.Properties.Resources.news_edit_24x24;
			this.butEditNews.Location = new System.Drawing.Point(101, 6);
			this.butEditNews.Name = "butEditNews";
			this.butEditNews.Size = new System.Drawing.Size(83, 32);
			this.butEditNews.TabIndex = 5;
			this.butEditNews.Text = "&Upravit…";
			this.butEditNews.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.butEditNews.UseVisualStyleBackColor = true;
			this.butEditNews.Click += new System.EventHandler(this.butEditNews_Click);

			this.butAddNews.Image = global::GAG.Properties.Resources.news_add_24x24;
			this.butAddNews.Location = new System.Drawing.Point(12, 6);
			this.butAddNews.Name = "butAddNews";
			this.butAddNews.Size = new System.Drawing.Size(83, 32);
			this.butAddNews.TabIndex = 4;
			this.butAddNews.Text = "&Nová…";
			this.butAddNews.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.butAddNews.UseVisualStyleBackColor = true;
			this.butAddNews.Click += new System.EventHandler(this.butAddNews_Click);

			this.butRemoveNews.Image = global::GAG.Properties.Resources.Delete_24x24;
			this.butRemoveNews.Location = new System.Drawing.Point(190, 6);
			this.butRemoveNews.Name = "butRemoveNews";
			this.butRemoveNews.Size = new System.Drawing.Size(96, 32);
			this.butRemoveNews.TabIndex = 3;
			this.butRemoveNews.Text = "&Odstranit";
			this.butRemoveNews.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.butRemoveNews.UseVisualStyleBackColor = true;
			this.butRemoveNews.Click += new System.EventHandler(this.butRemoveNews_Click);

			this.butSettings.Image = global::GAG.Properties.Resources.Control_Panel_24x24;
			this.butSettings.Location = new System.Drawing.Point(381, 6);
			this.butSettings.Name = "butSettings";
			this.butSettings.Size = new System.Drawing.Size(112, 32);
			this.butSettings.TabIndex = 1;
			this.butSettings.Text = "Na&stavení…";
			this.butSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.butSettings.UseVisualStyleBackColor = true;
			this.butSettings.Click += new System.EventHandler(this.butSettings_Click);

			this.lisItems.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			this.lisItems.ColumnInfo = "0,0,0,0,0,85,Columns:";
			this.lisItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lisItems.Location = new System.Drawing.Point(0, 0);
			this.lisItems.Name = "lisItems";
			this.lisItems.Rows.Count = 1;
			this.lisItems.Rows.DefaultSize = 17;
			this.lisItems.Size = new System.Drawing.Size(637, 152);
			this.lisItems.TabIndex = 1;
			this.lisItems.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.lisItems_AfterRowColChange);
			this.lisItems.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lisItems_KeyDown);
			this.lisItems.DoubleClick += new System.EventHandler(this.lisItems_DoubleClick);

			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "user_shadow_16x16.png");
			this.imageList1.Images.SetKeyName(1, "user_green_16x16.png");

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(637, 197);
			this.Controls.Add(this.lisItems);
			this.Controls.Add(this.panel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MinimumSize = new System.Drawing.Size(645, 36);
			this.Name = "frmNewsList";
			this.realPosition1.SetRestoreLocation(this, true);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Novinky";
			this.Load += new System.EventHandler(this.frmNewsList_Load);
			this.Shown += new System.EventHandler(this.frmNewsList_Shown);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmNewsList_KeyDown);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.lisItems)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
