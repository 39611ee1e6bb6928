namespace GALMEZA.Forms {
	partial class XPanel {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.picEntityImage = new System.Windows.Forms.PictureBox();
			this.labEntityName = new System.Windows.Forms.Label();
			this.labEntityDescription = new System.Windows.Forms.Label();
			this.labLock = new System.Windows.Forms.Label();
			this.uscInfoText1 = new uscInfoText();
			this.uscInfoText2 = new uscInfoText();
			this.uscInfoText3 = new uscInfoText();
			this.uscInfoText4 = new uscInfoText();
			this.uscInfoText5 = new uscInfoText();
			this.uscInfoText6 = new uscInfoText();
			this.uscInfoText7 = new uscInfoText();
			this.uscInfoText8 = new uscInfoText();
			this.uscInfoText9 = new uscInfoText();
			this.uscInfoText10 = new uscInfoText();
			this.uscInfoText11 = new uscInfoText();
			this.uscInfoText12 = new uscInfoText();
			this.uscInfoText13 = new uscInfoText();
			this.uscInfoText14 = new uscInfoText();
			this.uscInfoText15 = new uscInfoText();
			this.uscInfoText16 = new uscInfoText();
			this.uscInfoText17 = new uscInfoText();
			this.uscInfoText18 = new uscInfoText();
			this.uscInfoText19 = new uscInfoText();
			this.uscInfoText20 = new uscInfoText();
			this.uscInfoText21 = new uscInfoText();
			this.uscInfoText22 = new uscInfoText();
			this.uscInfoText23 = new uscInfoText();
			this.uscInfoText24 = new uscInfoText();
			this.uscInfoText25 = new uscInfoText();
			this.uscInfoText26 = new uscInfoText();
			this.uscInfoText27 = new uscInfoText();
			this.uscInfoText28 = new uscInfoText();
			this.uscInfoText29 = new uscInfoText();
			this.uscInfoText30 = new uscInfoText();
			this.flowLayoutPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picEntityImage)).BeginInit();
			this.SuspendLayout();
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.flowLayoutPanel1.Controls.Add(this.picEntityImage);
			this.flowLayoutPanel1.Controls.Add(this.labEntityName);
			this.flowLayoutPanel1.Controls.Add(this.labEntityDescription);
			this.flowLayoutPanel1.Controls.Add(this.labLock);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText1);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText2);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText3);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText4);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText5);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText6);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText7);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText8);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText9);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText10);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText11);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText12);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText13);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText14);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText15);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText16);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText17);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText18);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText19);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText20);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText21);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText22);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText23);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText24);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText25);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText26);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText27);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText28);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText29);
			this.flowLayoutPanel1.Controls.Add(this.uscInfoText30);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.MinimumSize = new System.Drawing.Size(0, 71);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(5, 5, 0, 0);
			this.flowLayoutPanel1.Size = new System.Drawing.Size(681, 266);
			this.flowLayoutPanel1.TabIndex = 7;
			// 
			// picEntityImage
			// 
			this.flowLayoutPanel1.SetFlowBreak(this.picEntityImage, true);
			this.picEntityImage.Location = new System.Drawing.Point(8, 8);
			this.picEntityImage.Name = "picEntityImage";
			this.picEntityImage.Size = new System.Drawing.Size(55, 55);
			this.picEntityImage.TabIndex = 0;
			this.picEntityImage.TabStop = false;
			// 
			// labEntityName
			// 
			this.labEntityName.AutoSize = true;
			this.labEntityName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.labEntityName.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labEntityName.Location = new System.Drawing.Point(108, 8);
			this.labEntityName.Margin = new System.Windows.Forms.Padding(3);
			this.labEntityName.Name = "labEntityName";
			this.labEntityName.Size = new System.Drawing.Size(94, 16);
			this.labEntityName.TabIndex = 1;
			this.labEntityName.Text = "Název Entity";
			this.labEntityName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labEntityDescription
			// 
			this.labEntityDescription.AutoSize = true;
			this.labEntityDescription.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labEntityDescription.Location = new System.Drawing.Point(108, 27);
			this.labEntityDescription.Name = "labEntityDescription";
			this.labEntityDescription.Size = new System.Drawing.Size(34, 13);
			this.labEntityDescription.TabIndex = 2;
			this.labEntityDescription.Text = "Entita";
			this.labEntityDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labLock
			// 
			this.flowLayoutPanel1.SetFlowBreak(this.labLock, true);
			this.labLock.Location = new System.Drawing.Point(108, 40);
			this.labLock.Name = "labLock";
			this.labLock.Size = new System.Drawing.Size(23, 23);
			this.labLock.TabIndex = 21;
			// 
			// uscInfoText1
			// 
			this.uscInfoText1.AutoSize = true;
			this.uscInfoText1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText1.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText1.Location = new System.Drawing.Point(208, 8);
			this.uscInfoText1.Name = "uscInfoText1";
			this.uscInfoText1.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText1.TabIndex = 6;
			this.uscInfoText1.Text1 = "Text1";
			this.uscInfoText1.Text1Width = 80;
			this.uscInfoText1.Text2 = "Text2";
			// 
			// uscInfoText2
			// 
			this.uscInfoText2.AutoSize = true;
			this.uscInfoText2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText2.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText2.Location = new System.Drawing.Point(208, 30);
			this.uscInfoText2.Name = "uscInfoText2";
			this.uscInfoText2.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText2.TabIndex = 7;
			this.uscInfoText2.Text1 = "Text1";
			this.uscInfoText2.Text1Width = 80;
			this.uscInfoText2.Text2 = "Text2";
			// 
			// uscInfoText3
			// 
			this.uscInfoText3.AutoSize = true;
			this.uscInfoText3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText3.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText3.Location = new System.Drawing.Point(208, 52);
			this.uscInfoText3.Name = "uscInfoText3";
			this.uscInfoText3.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText3.TabIndex = 8;
			this.uscInfoText3.Text1 = "Text1";
			this.uscInfoText3.Text1Width = 80;
			this.uscInfoText3.Text2 = "Text2";
			// 
			// uscInfoText4
			// 
			this.uscInfoText4.AutoSize = true;
			this.uscInfoText4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText4.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText4.Location = new System.Drawing.Point(208, 74);
			this.uscInfoText4.Name = "uscInfoText4";
			this.uscInfoText4.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText4.TabIndex = 9;
			this.uscInfoText4.Text1 = "Text1";
			this.uscInfoText4.Text1Width = 80;
			this.uscInfoText4.Text2 = "Text2";
			// 
			// uscInfoText5
			// 
			this.uscInfoText5.AutoSize = true;
			this.uscInfoText5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText5.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText5.Location = new System.Drawing.Point(208, 96);
			this.uscInfoText5.Name = "uscInfoText5";
			this.uscInfoText5.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText5.TabIndex = 10;
			this.uscInfoText5.Text1 = "Text1";
			this.uscInfoText5.Text1Width = 80;
			this.uscInfoText5.Text2 = "Text2";
			// 
			// uscInfoText6
			// 
			this.uscInfoText6.AutoSize = true;
			this.uscInfoText6.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText6.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText6.Location = new System.Drawing.Point(208, 118);
			this.uscInfoText6.Name = "uscInfoText6";
			this.uscInfoText6.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText6.TabIndex = 11;
			this.uscInfoText6.Text1 = "Text1";
			this.uscInfoText6.Text1Width = 80;
			this.uscInfoText6.Text2 = "Text2";
			// 
			// uscInfoText7
			// 
			this.uscInfoText7.AutoSize = true;
			this.uscInfoText7.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText7.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText7.Location = new System.Drawing.Point(208, 140);
			this.uscInfoText7.Name = "uscInfoText7";
			this.uscInfoText7.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText7.TabIndex = 12;
			this.uscInfoText7.Text1 = "Text1";
			this.uscInfoText7.Text1Width = 80;
			this.uscInfoText7.Text2 = "Text2";
			// 
			// uscInfoText8
			// 
			this.uscInfoText8.AutoSize = true;
			this.uscInfoText8.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText8.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText8.Location = new System.Drawing.Point(208, 162);
			this.uscInfoText8.Name = "uscInfoText8";
			this.uscInfoText8.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText8.TabIndex = 13;
			this.uscInfoText8.Text1 = "Text1";
			this.uscInfoText8.Text1Width = 80;
			this.uscInfoText8.Text2 = "Text2";
			// 
			// uscInfoText9
			// 
			this.uscInfoText9.AutoSize = true;
			this.uscInfoText9.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText9.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText9.Location = new System.Drawing.Point(208, 184);
			this.uscInfoText9.Name = "uscInfoText9";
			this.uscInfoText9.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText9.TabIndex = 14;
			this.uscInfoText9.Text1 = "Text1";
			this.uscInfoText9.Text1Width = 80;
			this.uscInfoText9.Text2 = "Text2";
			// 
			// uscInfoText10
			// 
			this.uscInfoText10.AutoSize = true;
			this.uscInfoText10.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText10.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText10.Location = new System.Drawing.Point(208, 206);
			this.uscInfoText10.Name = "uscInfoText10";
			this.uscInfoText10.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText10.TabIndex = 15;
			this.uscInfoText10.Text1 = "Text1";
			this.uscInfoText10.Text1Width = 80;
			this.uscInfoText10.Text2 = "Text2";
			// 
			// uscInfoText11
			// 
			this.uscInfoText11.AutoSize = true;
			this.uscInfoText11.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText11.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText11.Location = new System.Drawing.Point(208, 228);
			this.uscInfoText11.Name = "uscInfoText11";
			this.uscInfoText11.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText11.TabIndex = 16;
			this.uscInfoText11.Text1 = "Text1";
			this.uscInfoText11.Text1Width = 80;
			this.uscInfoText11.Text2 = "Text2";
			// 
			// uscInfoText12
			// 
			this.uscInfoText12.AutoSize = true;
			this.uscInfoText12.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText12.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText12.Location = new System.Drawing.Point(354, 8);
			this.uscInfoText12.Name = "uscInfoText12";
			this.uscInfoText12.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText12.TabIndex = 17;
			this.uscInfoText12.Text1 = "Text1";
			this.uscInfoText12.Text1Width = 80;
			this.uscInfoText12.Text2 = "Text2";
			// 
			// uscInfoText13
			// 
			this.uscInfoText13.AutoSize = true;
			this.uscInfoText13.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText13.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText13.Location = new System.Drawing.Point(354, 30);
			this.uscInfoText13.Name = "uscInfoText13";
			this.uscInfoText13.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText13.TabIndex = 18;
			this.uscInfoText13.Text1 = "Text1";
			this.uscInfoText13.Text1Width = 80;
			this.uscInfoText13.Text2 = "Text2";
			// 
			// uscInfoText14
			// 
			this.uscInfoText14.AutoSize = true;
			this.uscInfoText14.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText14.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText14.Location = new System.Drawing.Point(354, 52);
			this.uscInfoText14.Name = "uscInfoText14";
			this.uscInfoText14.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText14.TabIndex = 19;
			this.uscInfoText14.Text1 = "Text1";
			this.uscInfoText14.Text1Width = 80;
			this.uscInfoText14.Text2 = "Text2";
			// 
			// uscInfoText15
			// 
			this.uscInfoText15.AutoSize = true;
			this.uscInfoText15.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText15.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText15.Location = new System.Drawing.Point(354, 74);
			this.uscInfoText15.Name = "uscInfoText15";
			this.uscInfoText15.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText15.TabIndex = 20;
			this.uscInfoText15.Text1 = "Text1";
			this.uscInfoText15.Text1Width = 80;
			this.uscInfoText15.Text2 = "Text2";
			// 
			// uscInfoText16
			// 
			this.uscInfoText16.AutoSize = true;
			this.uscInfoText16.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText16.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText16.Location = new System.Drawing.Point(354, 96);
			this.uscInfoText16.Name = "uscInfoText16";
			this.uscInfoText16.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText16.TabIndex = 22;
			this.uscInfoText16.Text1 = "Text1";
			this.uscInfoText16.Text1Width = 80;
			this.uscInfoText16.Text2 = "Text2";
			// 
			// uscInfoText17
			// 
			this.uscInfoText17.AutoSize = true;
			this.uscInfoText17.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText17.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText17.Location = new System.Drawing.Point(354, 118);
			this.uscInfoText17.Name = "uscInfoText17";
			this.uscInfoText17.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText17.TabIndex = 23;
			this.uscInfoText17.Text1 = "Text1";
			this.uscInfoText17.Text1Width = 80;
			this.uscInfoText17.Text2 = "Text2";
			// 
			// uscInfoText18
			// 
			this.uscInfoText18.AutoSize = true;
			this.uscInfoText18.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText18.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText18.Location = new System.Drawing.Point(354, 140);
			this.uscInfoText18.Name = "uscInfoText18";
			this.uscInfoText18.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText18.TabIndex = 24;
			this.uscInfoText18.Text1 = "Text1";
			this.uscInfoText18.Text1Width = 80;
			this.uscInfoText18.Text2 = "Text2";
			// 
			// uscInfoText19
			// 
			this.uscInfoText19.AutoSize = true;
			this.uscInfoText19.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText19.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText19.Location = new System.Drawing.Point(354, 162);
			this.uscInfoText19.Name = "uscInfoText19";
			this.uscInfoText19.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText19.TabIndex = 25;
			this.uscInfoText19.Text1 = "Text1";
			this.uscInfoText19.Text1Width = 80;
			this.uscInfoText19.Text2 = "Text2";
			// 
			// uscInfoText20
			// 
			this.uscInfoText20.AutoSize = true;
			this.uscInfoText20.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText20.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText20.Location = new System.Drawing.Point(354, 184);
			this.uscInfoText20.Name = "uscInfoText20";
			this.uscInfoText20.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText20.TabIndex = 26;
			this.uscInfoText20.Text1 = "Text1";
			this.uscInfoText20.Text1Width = 80;
			this.uscInfoText20.Text2 = "Text2";
			// 
			// uscInfoText21
			// 
			this.uscInfoText21.AutoSize = true;
			this.uscInfoText21.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText21.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText21.Location = new System.Drawing.Point(354, 206);
			this.uscInfoText21.Name = "uscInfoText21";
			this.uscInfoText21.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText21.TabIndex = 27;
			this.uscInfoText21.Text1 = "Text1";
			this.uscInfoText21.Text1Width = 80;
			this.uscInfoText21.Text2 = "Text2";
			// 
			// uscInfoText22
			// 
			this.uscInfoText22.AutoSize = true;
			this.uscInfoText22.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText22.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText22.Location = new System.Drawing.Point(354, 228);
			this.uscInfoText22.Name = "uscInfoText22";
			this.uscInfoText22.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText22.TabIndex = 28;
			this.uscInfoText22.Text1 = "Text1";
			this.uscInfoText22.Text1Width = 80;
			this.uscInfoText22.Text2 = "Text2";
			// 
			// uscInfoText23
			// 
			this.uscInfoText23.AutoSize = true;
			this.uscInfoText23.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText23.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText23.Location = new System.Drawing.Point(500, 8);
			this.uscInfoText23.Name = "uscInfoText23";
			this.uscInfoText23.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText23.TabIndex = 29;
			this.uscInfoText23.Text1 = "Text1";
			this.uscInfoText23.Text1Width = 80;
			this.uscInfoText23.Text2 = "Text2";
			// 
			// uscInfoText24
			// 
			this.uscInfoText24.AutoSize = true;
			this.uscInfoText24.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText24.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText24.Location = new System.Drawing.Point(500, 30);
			this.uscInfoText24.Name = "uscInfoText24";
			this.uscInfoText24.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText24.TabIndex = 30;
			this.uscInfoText24.Text1 = "Text1";
			this.uscInfoText24.Text1Width = 80;
			this.uscInfoText24.Text2 = "Text2";
			// 
			// uscInfoText25
			// 
			this.uscInfoText25.AutoSize = true;
			this.uscInfoText25.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText25.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText25.Location = new System.Drawing.Point(500, 52);
			this.uscInfoText25.Name = "uscInfoText25";
			this.uscInfoText25.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText25.TabIndex = 31;
			this.uscInfoText25.Text1 = "Text1";
			this.uscInfoText25.Text1Width = 80;
			this.uscInfoText25.Text2 = "Text2";
			// 
			// uscInfoText26
			// 
			this.uscInfoText26.AutoSize = true;
			this.uscInfoText26.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText26.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText26.Location = new System.Drawing.Point(500, 74);
			this.uscInfoText26.Name = "uscInfoText26";
			this.uscInfoText26.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText26.TabIndex = 32;
			this.uscInfoText26.Text1 = "Text1";
			this.uscInfoText26.Text1Width = 80;
			this.uscInfoText26.Text2 = "Text2";
			// 
			// uscInfoText27
			// 
			this.uscInfoText27.AutoSize = true;
			this.uscInfoText27.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText27.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText27.Location = new System.Drawing.Point(500, 96);
			this.uscInfoText27.Name = "uscInfoText27";
			this.uscInfoText27.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText27.TabIndex = 33;
			this.uscInfoText27.Text1 = "Text1";
			this.uscInfoText27.Text1Width = 80;
			this.uscInfoText27.Text2 = "Text2";
			// 
			// uscInfoText28
			// 
			this.uscInfoText28.AutoSize = true;
			this.uscInfoText28.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText28.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText28.Location = new System.Drawing.Point(500, 118);
			this.uscInfoText28.Name = "uscInfoText28";
			this.uscInfoText28.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText28.TabIndex = 34;
			this.uscInfoText28.Text1 = "Text1";
			this.uscInfoText28.Text1Width = 80;
			this.uscInfoText28.Text2 = "Text2";
			// 
			// uscInfoText29
			// 
			this.uscInfoText29.AutoSize = true;
			this.uscInfoText29.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText29.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText29.Location = new System.Drawing.Point(500, 140);
			this.uscInfoText29.Name = "uscInfoText29";
			this.uscInfoText29.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText29.TabIndex = 35;
			this.uscInfoText29.Text1 = "Text1";
			this.uscInfoText29.Text1Width = 80;
			this.uscInfoText29.Text2 = "Text2";
			// 
			// uscInfoText30
			// 
			this.uscInfoText30.AutoSize = true;
			this.uscInfoText30.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.uscInfoText30.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
			this.uscInfoText30.Location = new System.Drawing.Point(500, 162);
			this.uscInfoText30.Name = "uscInfoText30";
			this.uscInfoText30.Size = new System.Drawing.Size(140, 16);
			this.uscInfoText30.TabIndex = 36;
			this.uscInfoText30.Text1 = "Text1";
			this.uscInfoText30.Text1Width = 80;
			this.uscInfoText30.Text2 = "Text2";
			// 
			// XPanel
			// 
			this.Controls.Add(this.flowLayoutPanel1);
			this.MinimumSize = new System.Drawing.Size(0, 70);
			this.Name = "XPanel";
			this.Size = new System.Drawing.Size(681, 266);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picEntityImage)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.PictureBox picEntityImage;
		private System.Windows.Forms.Label labEntityName;
		private System.Windows.Forms.Label labEntityDescription;
		private uscInfoText uscInfoText1;
		private uscInfoText uscInfoText2;
		private uscInfoText uscInfoText3;
		private uscInfoText uscInfoText4;
		private uscInfoText uscInfoText5;
		private uscInfoText uscInfoText6;
		private uscInfoText uscInfoText7;
		private uscInfoText uscInfoText8;
		private uscInfoText uscInfoText9;
		private uscInfoText uscInfoText10;
		private uscInfoText uscInfoText11;
		private uscInfoText uscInfoText12;
		private uscInfoText uscInfoText13;
		private uscInfoText uscInfoText14;
		private uscInfoText uscInfoText15;
		private System.Windows.Forms.Label labLock;
		private uscInfoText uscInfoText16;
		private uscInfoText uscInfoText17;
		private uscInfoText uscInfoText18;
		private uscInfoText uscInfoText19;
		private uscInfoText uscInfoText20;
		private uscInfoText uscInfoText21;
		private uscInfoText uscInfoText22;
		private uscInfoText uscInfoText23;
		private uscInfoText uscInfoText24;
		private uscInfoText uscInfoText25;
		private uscInfoText uscInfoText26;
		private uscInfoText uscInfoText27;
		private uscInfoText uscInfoText28;
		private uscInfoText uscInfoText29;
		private uscInfoText uscInfoText30;
	}
}
