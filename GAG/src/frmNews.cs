/*
 * A Windows Forms dialog that shows one news item, either for editing or read-only viewing. The
 * internal constructor stores the application, the item and the mode, then hides either the
 * OK/Cancel pair or the Exit button. On Load, the group combo is filled from the application's
 * subscribed group list and the item's fields are copied into the controls. Each edit of the
 * subject, message or group reruns EnableOk, which flags empty fields through the error provider
 * and turns OK on or off. OK writes the values back into the item and saves it; the dialog closes
 * with OK only if Save does not throw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GALMEZA.Forms;
using GALMEZA.GAG.GAGLibrary;

namespace GAG
{
    public class frmNews : C1.Win.C1Ribbon.C1RibbonForm
    {
        #region Members
        private AGAG _Application;
        private GAGNews _News;
        private bool _ReadOnly;
        #endregion Members

        #region Controls
        private IContainer components;
        private Button butCancel;
        private Button butOk;
        private Label labSubject;
        private TextBox texSubject;
        private Label labMessage;
        private TextBox texMessage;
        private ComboBox lisNewsGroup;
        private Label labGroup;
        private Label labUser;
        private Label label5;
        private Label labId;
        private TextBox texGroupDescription;
        private TextBox texTimeStamp;
        private TextBox texUserName;
        private RealPosition realPosition1;
        private ErrorProvider errorProvider1;
        private Button butExit;
        #endregion Controls

        #region Constructors
        public frmNews()
        {
            InitializeComponent();
            errorProvider1.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            // Exit takes Cancel's place because the constructor shows only one of the two buttons.
            butExit.Location = butCancel.Location;
        }

        internal frmNews(AGAG application, GAGNews news, bool readOnly)
            : this()
        {
            _Application = application;
            _News = news;
            _ReadOnly = readOnly;

            if (_ReadOnly)
            {
                butCancel.Enabled = false;
                butCancel.Visible = false;
                butOk.Enabled = false;
                butOk.Visible = false;
                texSubject.ReadOnly = true;
                texMessage.ReadOnly = true;
                lisNewsGroup.Enabled = false;
                // The designer sets CancelButton to butCancel, which is hidden here, so Escape is
                // moved to Exit.
                this.CancelButton = butExit;
            }
            else
            {
                butExit.Visible = false;
                butExit.Enabled = false;
            }
        }
        #endregion Constructors

        /// <summary>
        /// Reads from the _News field. The group list must already be filled so the selected item
        /// can be matched among the combo's items.
        /// </summary>
        private void ShowEditedItem(GAGNews news)
        {
            if (_News != null)
            {
                labId.Text = _News.IdAsFormatedString;
                texSubject.Text = _News.Subject;
                texMessage.Text = _News.Message;
                lisNewsGroup.SelectedItem = _News.NewsGroup;
                texUserName.Text = _News.User.Name;
                texTimeStamp.Text = _News.LastEdited.ToString();

                // Runs validation against the loaded values so error marks show from the start.
                EnableOk();
            }
        }

        private void ShowNewsGroupList(GAGNewsGroupList newsGroupList)
        {
            lisNewsGroup.Items.Clear();
            foreach (GAGNewsGroup item in newsGroupList)
            {
                lisNewsGroup.Items.Add(item);
            }
        }

        /// <summary>
        /// Trim makes whitespace count as empty, so a subject of "   " is flagged and OK stays
        /// disabled. When the combo has no items, the group message also tells the user to pick
        /// groups in the settings dialog.
        /// </summary>
        private void EnableOk()
        {
            bool isValid = true;

            if (string.IsNullOrEmpty(texSubject.Text.Trim()))
            {
                errorProvider1.SetError(labSubject, "Předmět novinky je povinný.");
                isValid = false;
            }
            else
            {
                errorProvider1.SetError(labSubject, null);
            }

            if (string.IsNullOrEmpty(texMessage.Text.Trim()))
            {
                errorProvider1.SetError(labMessage, "Zpráva novinky je povinná.");
                isValid = false;
            }
            else
            {
                errorProvider1.SetError(labMessage, null);
            }

            if (lisNewsGroup.SelectedItem == null)
            {
                if (lisNewsGroup.Items.Count > 0)
                {                    
                    errorProvider1.SetError(labGroup, "Skupina novinky je povinná.");
                }
                else
                {
                    errorProvider1.SetError(labGroup, "Skupina novinky je povinná. " + 
                                            "Aby seznam obsahoval alespoň jednu skupinu, musite ji zvolit v dialogu Nastavení.");
                }
                isValid = false;
            }
            else
            {
                errorProvider1.SetError(labGroup, null);
            }

            butOk.Enabled = isValid;
        }

        private GAGNewsGroup GetCurrentNewsGroup()
        {
            return lisNewsGroup.SelectedItem as GAGNewsGroup;
        }

        /// <summary>
        /// The edited values are assigned before Save. If Save throws, the item keeps them and the
        /// dialog stays open showing the error. The cursor is reset on both paths.
        /// </summary>
        private void butOk_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            _News.NewsGroup = GetCurrentNewsGroup();
            _News.Subject = texSubject.Text;
            _News.Message = texMessage.Text;
            try
            {
                _News.Save();
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message, "Uložit novinku", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Cursor = Cursors.Default;
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void frmNews_Load(object sender, EventArgs e)
        {
            if (_News != null)
            {
                ShowNewsGroupList(_Application.NewsGroupList.SubscribeList);
                ShowEditedItem(_News);
                // Overrides the result of EnableOk from ShowEditedItem: OK starts enabled only for
                // a new item with a group selected. For an existing item, OK stays off until a
                // text or group change reruns EnableOk.
                butOk.Enabled = _News.IsNew == true && lisNewsGroup.SelectedItem != null;
            }
        }

        private void texSubject_TextChanged(object sender, EventArgs e)
        {
            EnableOk();
        }

        private void texMessage_TextChanged(object sender, EventArgs e)
        {
            EnableOk();
        }

        /// <summary>
        /// A null selection leaves the previous group description in place.
        /// </summary>
        private void lisNewsGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableOk();
            GAGNewsGroup newsGroup = GetCurrentNewsGroup();
            if (newsGroup != null)
            {
                texGroupDescription.Text = newsGroup.Description;
            }
        }

        /// <summary>
        /// Runs after Load, so in edit mode the filled subject is selected for overwriting; in
        /// read-only mode the visible Exit button gets focus.
        /// </summary>
        private void frmNews_Shown(object sender, EventArgs e)
        {
            if (_ReadOnly == false)
            {
                texSubject.SelectAll();
                texSubject.Focus();
            }
            else
            {
                butExit.Focus();
            }
        }

        private void butExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Designer
        /// <summary>
        /// The components container owns realPosition1 and errorProvider1, so disposing it releases
        /// both.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// butCancel also has DialogResult.Cancel, and AcceptButton is butOk, so Enter only saves
        /// while OK is enabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmNews));
            this.labSubject = new Label();
            this.texSubject = new TextBox();
            this.labMessage = new Label();
            this.texMessage = new TextBox();
            this.lisNewsGroup = new ComboBox();
            this.labGroup = new Label();
            this.label5 = new Label();
            this.labId = new Label();
            this.texGroupDescription = new TextBox();
            this.texTimeStamp = new TextBox();
            this.texUserName = new TextBox();
            this.realPosition1 = new RealPosition(this.components);
            this.errorProvider1 = new ErrorProvider(this.components);
            this.butOk = new Button();
            this.butCancel = new Button();
            this.butExit = new Button();
            this.labUser = new Label();
            ((ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // labSubject
            // 
            this.labSubject.AutoSize = true;
            this.labSubject.Location = new Point(12, 9);
            this.labSubject.Name = "labSubject";
            this.labSubject.Size = new Size(81, 13);
            this.labSubject.TabIndex = 0;
            this.labSubject.Text = "&Předmět zprávy";
            // 
            // texSubject
            // 
            this.texSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.texSubject.Location = new Point(12, 25);
            this.texSubject.MaxLength = 100;
            this.texSubject.Multiline = true;
            this.texSubject.Name = "texSubject";
            this.texSubject.Size = new Size(284, 45);
            this.texSubject.TabIndex = 1;
            this.texSubject.TextChanged += new EventHandler(this.texSubject_TextChanged);
            // 
            // labMessage
            // 
            this.labMessage.AutoSize = true;
            this.labMessage.Location = new Point(12, 82);
            this.labMessage.Name = "labMessage";
            this.labMessage.Size = new Size(41, 13);
            this.labMessage.TabIndex = 2;
            this.labMessage.Text = "&Zpráva";
            // 
            // texMessage
            // 
            this.texMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.texMessage.Location = new Point(12, 98);
            this.texMessage.MaxLength = 2000;
            this.texMessage.Multiline = true;
            this.texMessage.Name = "texMessage";
            this.texMessage.Size = new Size(284, 34);
            this.texMessage.TabIndex = 3;
            this.texMessage.TextChanged += new EventHandler(this.texMessage_TextChanged);
            // 
            // lisNewsGroup
            // 
            this.lisNewsGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lisNewsGroup.DropDownStyle = ComboBoxStyle.DropDownList;
            this.lisNewsGroup.FormattingEnabled = true;
            this.lisNewsGroup.Location = new Point(12, 163);
            this.lisNewsGroup.Name = "lisNewsGroup";
            this.lisNewsGroup.Size = new Size(284, 21);
            this.lisNewsGroup.TabIndex = 5;
            this.lisNewsGroup.SelectedIndexChanged += new EventHandler(this.lisNewsGroup_SelectedIndexChanged);
            // 
            // labGroup
            // 
            this.labGroup.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labGroup.AutoSize = true;
            this.labGroup.Location = new Point(12, 147);
            this.labGroup.Name = "labGroup";
            this.labGroup.Size = new Size(46, 13);
            this.labGroup.TabIndex = 4;
            this.labGroup.Text = "S&kupina";
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label5.AutoSize = true;
            this.label5.Location = new Point(12, 297);
            this.label5.Name = "label5";
            this.label5.Size = new Size(77, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "Aktualizováno:";
            // 
            // labId
            // 
            this.labId.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labId.AutoSize = true;
            this.labId.ForeColor = SystemColors.ControlDarkDark;
            this.labId.Location = new Point(12, 337);
            this.labId.Name = "labId";
            this.labId.Size = new Size(14, 13);
            this.labId.TabIndex = 11;
            this.labId.Text = "#";
            // 
            // texGroupDescription
            // 
            this.texGroupDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.texGroupDescription.BackColor = SystemColors.Info;
            this.texGroupDescription.ForeColor = SystemColors.InfoText;
            this.texGroupDescription.Location = new Point(12, 190);
            this.texGroupDescription.Multiline = true;
            this.texGroupDescription.Name = "texGroupDescription";
            this.texGroupDescription.ReadOnly = true;
            this.texGroupDescription.ScrollBars = ScrollBars.Vertical;
            this.texGroupDescription.Size = new Size(284, 65);
            this.texGroupDescription.TabIndex = 6;
            this.texGroupDescription.TabStop = false;
            // 
            // texTimeStamp
            // 
            this.texTimeStamp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.texTimeStamp.Location = new Point(95, 294);
            this.texTimeStamp.MaxLength = 50;
            this.texTimeStamp.Name = "texTimeStamp";
            this.texTimeStamp.ReadOnly = true;
            this.texTimeStamp.Size = new Size(201, 20);
            this.texTimeStamp.TabIndex = 10;
            this.texTimeStamp.TabStop = false;
            // 
            // texUserName
            // 
            this.texUserName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.texUserName.Location = new Point(95, 268);
            this.texUserName.MaxLength = 255;
            this.texUserName.Name = "texUserName";
            this.texUserName.ReadOnly = true;
            this.texUserName.Size = new Size(201, 20);
            this.texUserName.TabIndex = 8;
            this.texUserName.TabStop = false;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // butOk
            // 
            this.butOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butOk.Image = global::GAG.Properties.Resources.ok_24x24;
            this.butOk.Location = new Point(140, 327);
            this.butOk.Name = "butOk";
            this.butOk.Size = new Size(75, 32);
            this.butOk.TabIndex = 12;
            this.butOk.Text = "&OK";
            this.butOk.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.butOk.UseVisualStyleBackColor = true;
            this.butOk.Click += new EventHandler(this.butOk_Click);
            // 
            // butCancel
            // 
            this.butCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butCancel.DialogResult = DialogResult.Cancel;
            this.butCancel.Image = global::GAG.Properties.Resources.cancel_24x24;
            this.butCancel.Location = new Point(221, 327);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new Size(75, 32);
            this.butCancel.TabIndex = 13;
            this.butCancel.Text = "&Storno";
            this.butCancel.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new EventHandler(this.butCancel_Click);
            // 
            // butExit
            // 
            this.butExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.butExit.Image = global::GAG.Properties.Resources.Exit_24x24;
            this.butExit.Location = new Point(59, 327);
            this.butExit.Name = "butExit";
            this.butExit.Size = new Size(75, 32);
            this.butExit.TabIndex = 14;
            this.butExit.Text = "&Zavřít";
            this.butExit.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.butExit.UseVisualStyleBackColor = true;
            this.butExit.Click += new EventHandler(this.butExit_Click);
            // 
            // labUser
            // 
            this.labUser.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labUser.Image = global::GAG.Properties.Resources.user_green_16x16;
            this.labUser.ImageAlign = ContentAlignment.MiddleRight;
            this.labUser.Location = new Point(12, 271);
            this.labUser.Name = "labUser";
            this.labUser.Size = new Size(66, 17);
            this.labUser.TabIndex = 7;
            this.labUser.Text = "Uživatel:      ";
            this.labUser.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // frmNews
            // 
            this.AcceptButton = this.butOk;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.butCancel;
            this.ClientSize = new Size(308, 371);
            this.Controls.Add(this.butExit);
            this.Controls.Add(this.texUserName);
            this.Controls.Add(this.texTimeStamp);
            this.Controls.Add(this.texGroupDescription);
            this.Controls.Add(this.labId);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.labUser);
            this.Controls.Add(this.labGroup);
            this.Controls.Add(this.lisNewsGroup);
            this.Controls.Add(this.texMessage);
            this.Controls.Add(this.labMessage);
            this.Controls.Add(this.texSubject);
            this.Controls.Add(this.labSubject);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOk);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(316, 405);
            this.Name = "frmNews";
            this.realPosition1.SetRestoreLocation(this, true);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Novinka";
            this.Load += new EventHandler(this.frmNews_Load);
            this.Shown += new EventHandler(this.frmNews_Shown);
            ((ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Designer
    }
}
