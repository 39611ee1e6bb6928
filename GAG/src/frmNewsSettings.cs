/*
 * Lets the user tick which news groups to follow, starting from each group's Subscribe flag, and
 * shows the selected group's description. OK stays disabled until a box changes (but for the first-time
 * settings); it then rewrites every group's flag, saves, and returns OK so the caller reloads.
 */
namespace GAG
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using GALMEZA.GAG.GAGLibrary;

	public class frmNewsSettings : C1.Win.C1Ribbon.C1RibbonForm
	{
		public frmNewsSettings()
		{
			InitializeComponent();
		}




		/// <summary>
		/// Supplies the group list and the first-time flag; only the internal constructor sets it,
		/// and ShowItems and butOk_Click both need it.
		/// </summary>
		private AGAG _Application;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckedListBox lisItems;
		private System.Windows.Forms.TextBox texGroupDescription;
		private System.Windows.Forms.Button butCancel;
		private System.Windows.Forms.Button butOk;
		private System.Windows.Forms.Label label2;


		internal frmNewsSettings(AGAG application)
			: this()
		{
			_Application = application;
		}


		private void ShowItems()
		{
			foreach (GAGNewsGroup group in _Application.NewsGroupList)
			{
				// The items are the shared group objects, so butOk_Click changes their Subscribe
				// flags directly.
				lisItems.Items.Add(group, group.Subscribe);
			}
			// Selecting index 0 raises SelectedIndexChanged, so the first group's description
			// shows at once; with no groups the box stays empty.
			if (lisItems.Items.Count > 0)
			{
				lisItems.SelectedIndex = 0;
			}
			// Adding a ticked item raised ItemCheck: OK waits for the user's own change, but for the
			// first-time settings, whose ticks are not saved yet.
			butOk.Enabled = !_Application.WasSubscribeSet;
		}



		private void lisItems_SelectedIndexChanged(object sender, EventArgs e)
		{
			GAGNewsGroup group = lisItems.SelectedItem as GAGNewsGroup;

			texGroupDescription.Text = group == null ? string.Empty : group.Description;
		}



		private void lisItems_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// Any check change enables OK, even toggling a box back.
			butOk.Enabled = true;
		}



		/// <summary>
		/// Ticks reach the shared groups only here, after ClearSubscribe, so one click rewrites
		/// every group's flag before saving.
		/// </summary>
		private void butOk_Click(object sender, EventArgs e)
		{
			// Clearing first leaves unticked groups unsubscribed.
			_Application.NewsGroupList.ClearSubscribe();
			foreach (GAGNewsGroup group in lisItems.CheckedItems)
			{
				group.Subscribe = true;
			}
			GAGNewsGroupList.SaveSubscribedIds(_Application.NewsGroupList);
			// DialogResult OK is what makes frmNewsList.butSettings_Click call RefreshData.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}



		/// <summary>
		/// butCancel carries DialogResult Cancel from InitializeComponent, so the caller skips
		/// reloading, and group flags stay as they were because only butOk_Click writes them.
		/// </summary>
		private void butCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Items are loaded on Shown rather than in the constructor, after _Application is set;
		/// each show adds the groups again.
		/// </summary>
		private void frmNewsSettings_Shown(object sender, EventArgs e)
		{
			ShowItems();
		}



		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// butOk starts disabled here, and CheckOnClick lets one click toggle a box and raise
		/// ItemCheck.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNewsSettings));
			this.label1 = new System.Windows.Forms.Label();
			this.lisItems = new System.Windows.Forms.CheckedListBox();
			this.texGroupDescription = new System.Windows.Forms.TextBox();
			this.butCancel = new System.Windows.Forms.Button();
			this.butOk = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();

			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(140, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Odebírat novinky ze skupin:";

			this.lisItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lisItems.CheckOnClick = true;
			this.lisItems.FormattingEnabled = true;
			this.lisItems.IntegralHeight = false;
			this.lisItems.Location = new System.Drawing.Point(12, 25);
			this.lisItems.Name = "lisItems";
			this.lisItems.Size = new System.Drawing.Size(286, 162);
			this.lisItems.TabIndex = 1;
			this.lisItems.SelectedIndexChanged += new System.EventHandler(this.lisItems_SelectedIndexChanged);
			this.lisItems.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lisItems_ItemCheck);

			this.texGroupDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.texGroupDescription.BackColor = System.Drawing.SystemColors.Info;
			this.texGroupDescription.ForeColor = System.Drawing.SystemColors.InfoText;
			this.texGroupDescription.Location = new System.Drawing.Point(12, 210);
			this.texGroupDescription.Multiline = true;
			this.texGroupDescription.Name = "texGroupDescription";
			this.texGroupDescription.ReadOnly = true;
			this.texGroupDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.texGroupDescription.Size = new System.Drawing.Size(286, 86);
			this.texGroupDescription.TabIndex = 14;
			this.texGroupDescription.TabStop = false;

			this.butCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.butCancel.Image = global::GAG.Properties.Resources.cancel_24x24;
			this.butCancel.Location = new System.Drawing.Point(223, 302);
			this.butCancel.Name = "butCancel";
			this.butCancel.Size = new System.Drawing.Size(75, 32);
			this.butCancel.TabIndex = 16;
			this.butCancel.Text = "&Storno";
			this.butCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.butCancel.UseVisualStyleBackColor = true;
			this.butCancel.Click += new System.EventHandler(this.butCancel_Click);

			this.butOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butOk.Enabled = false;
			this.butOk.Image = global::GAG.Properties.Resources.ok_24x24;
			this.butOk.Location = new System.Drawing.Point(142, 302);
			this.butOk.Name = "butOk";
			this.butOk.Size = new System.Drawing.Size(75, 32);
			this.butOk.TabIndex = 15;
			this.butOk.Text = "&OK";
			this.butOk.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.butOk.UseVisualStyleBackColor = true;
			this.butOk.Click += new System.EventHandler(this.butOk_Click);

			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 194);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(75, 13);
			this.label2.TabIndex = 17;
			this.label2.Text = "Popis skupiny:";

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(310, 346);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.texGroupDescription);
			this.Controls.Add(this.butCancel);
			this.Controls.Add(this.butOk);
			this.Controls.Add(this.lisItems);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(306, 254);
			this.Name = "frmNewsSettings";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Nastavení Novinek";
			this.Shown += new System.EventHandler(this.frmNewsSettings_Shown);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
