namespace WindowsDynamicRegistryTweaker
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tbTweaks = new System.Windows.Forms.TabPage();
            this.picTweaksApplied = new System.Windows.Forms.PictureBox();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.txtdescription = new System.Windows.Forms.RichTextBox();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.tbOptions = new System.Windows.Forms.TabPage();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.cMenuLogStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cMenuLogStripSaveItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cRestorePoint = new System.Windows.Forms.CheckBox();
            this.cAutoUpdate = new System.Windows.Forms.CheckBox();
            this.cbUseColours = new System.Windows.Forms.CheckBox();
            this.tbCleaner = new System.Windows.Forms.TabPage();
            this.lCleanedSpace = new System.Windows.Forms.Label();
            this.lCleanSpace = new System.Windows.Forms.Label();
            this.pbCleaner = new System.Windows.Forms.ProgressBar();
            this.btnExit2 = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.btnClean = new System.Windows.Forms.Button();
            this.btnAnalyze = new System.Windows.Forms.Button();
            this.lCleaner = new System.Windows.Forms.ListView();
            this.imgCleaner = new System.Windows.Forms.ImageList(this.components);
            this.tbProfiles = new System.Windows.Forms.TabPage();
            this.gProfileFiles = new System.Windows.Forms.GroupBox();
            this.btnLoadProfile = new System.Windows.Forms.Button();
            this.btnSaveProfile = new System.Windows.Forms.Button();
            this.gDefaultProfiles = new System.Windows.Forms.GroupBox();
            this.btnLoadDefaultProfile = new System.Windows.Forms.Button();
            this.tbAbout = new System.Windows.Forms.TabPage();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.linkURL = new System.Windows.Forms.LinkLabel();
            this.labelCopyright = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelProductName = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tabControl.SuspendLayout();
            this.tbTweaks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picTweaksApplied)).BeginInit();
            this.tbOptions.SuspendLayout();
            this.cMenuLogStrip.SuspendLayout();
            this.tbCleaner.SuspendLayout();
            this.tbProfiles.SuspendLayout();
            this.gProfileFiles.SuspendLayout();
            this.gDefaultProfiles.SuspendLayout();
            this.tbAbout.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tbTweaks);
            this.tabControl.Controls.Add(this.tbOptions);
            this.tabControl.Controls.Add(this.tbCleaner);
            this.tabControl.Controls.Add(this.tbAbout);
            this.tabControl.Controls.Add(this.tbProfiles);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(610, 420);
            this.tabControl.TabIndex = 0;
            // 
            // tbTweaks
            // 
            this.tbTweaks.Controls.Add(this.picTweaksApplied);
            this.tbTweaks.Controls.Add(this.btnExit);
            this.tbTweaks.Controls.Add(this.btnSave);
            this.tbTweaks.Controls.Add(this.txtdescription);
            this.tbTweaks.Controls.Add(this.treeView1);
            this.tbTweaks.Location = new System.Drawing.Point(4, 22);
            this.tbTweaks.Name = "tbTweaks";
            this.tbTweaks.Padding = new System.Windows.Forms.Padding(3);
            this.tbTweaks.Size = new System.Drawing.Size(602, 394);
            this.tbTweaks.TabIndex = 0;
            this.tbTweaks.Text = "Tweaks";
            this.tbTweaks.UseVisualStyleBackColor = true;
            // 
            // picTweaksApplied
            // 
            this.picTweaksApplied.Location = new System.Drawing.Point(338, 350);
            this.picTweaksApplied.Name = "picTweaksApplied";
            this.picTweaksApplied.Size = new System.Drawing.Size(32, 32);
            this.picTweaksApplied.TabIndex = 4;
            this.picTweaksApplied.TabStop = false;
            this.picTweaksApplied.Visible = false;
            // 
            // btnExit
            // 
            this.btnExit.Location = new System.Drawing.Point(497, 355);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(99, 27);
            this.btnExit.TabIndex = 3;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(392, 355);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(99, 27);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtdescription
            // 
            this.txtdescription.Location = new System.Drawing.Point(338, 6);
            this.txtdescription.Name = "txtdescription";
            this.txtdescription.ReadOnly = true;
            this.txtdescription.Size = new System.Drawing.Size(258, 338);
            this.txtdescription.TabIndex = 1;
            this.txtdescription.Text = "";
            // 
            // treeView1
            // 
            this.treeView1.CheckBoxes = true;
            this.treeView1.Location = new System.Drawing.Point(6, 6);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(326, 376);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterCheck);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ShowDescription);
            // 
            // tbOptions
            // 
            this.tbOptions.Controls.Add(this.rtbLog);
            this.tbOptions.Controls.Add(this.cRestorePoint);
            this.tbOptions.Controls.Add(this.cAutoUpdate);
            this.tbOptions.Controls.Add(this.cbUseColours);
            this.tbOptions.Location = new System.Drawing.Point(4, 22);
            this.tbOptions.Name = "tbOptions";
            this.tbOptions.Padding = new System.Windows.Forms.Padding(3);
            this.tbOptions.Size = new System.Drawing.Size(602, 394);
            this.tbOptions.TabIndex = 1;
            this.tbOptions.Text = "Options";
            this.tbOptions.UseVisualStyleBackColor = true;
            // 
            // rtbLog
            // 
            this.rtbLog.ContextMenuStrip = this.cMenuLogStrip;
            this.rtbLog.Location = new System.Drawing.Point(6, 84);
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.Size = new System.Drawing.Size(590, 304);
            this.rtbLog.TabIndex = 3;
            this.rtbLog.Text = "";
            // 
            // cMenuLogStrip
            // 
            this.cMenuLogStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cMenuLogStripSaveItem});
            this.cMenuLogStrip.Name = "cMenuLogStrip";
            this.cMenuLogStrip.Size = new System.Drawing.Size(99, 26);
            // 
            // cMenuLogStripSaveItem
            // 
            this.cMenuLogStripSaveItem.Name = "cMenuLogStripSaveItem";
            this.cMenuLogStripSaveItem.Size = new System.Drawing.Size(98, 22);
            this.cMenuLogStripSaveItem.Text = "Save";
            this.cMenuLogStripSaveItem.Click += new System.EventHandler(this.cMenuLogStripSaveItem_Click);
            // 
            // cRestorePoint
            // 
            this.cRestorePoint.AutoSize = true;
            this.cRestorePoint.Location = new System.Drawing.Point(6, 56);
            this.cRestorePoint.Name = "cRestorePoint";
            this.cRestorePoint.Size = new System.Drawing.Size(280, 17);
            this.cRestorePoint.TabIndex = 2;
            this.cRestorePoint.Text = "Ask if a Restore Point should be created at start";
            this.cRestorePoint.UseVisualStyleBackColor = true;
            this.cRestorePoint.CheckedChanged += new System.EventHandler(this.cRestorePoint_CheckedChanged);
            // 
            // cAutoUpdate
            // 
            this.cAutoUpdate.AutoSize = true;
            this.cAutoUpdate.Location = new System.Drawing.Point(6, 33);
            this.cAutoUpdate.Name = "cAutoUpdate";
            this.cAutoUpdate.Size = new System.Drawing.Size(240, 17);
            this.cAutoUpdate.TabIndex = 1;
            this.cAutoUpdate.Text = "Automatically check for updates at start";
            this.cAutoUpdate.UseVisualStyleBackColor = true;
            this.cAutoUpdate.CheckedChanged += new System.EventHandler(this.cAutoUpdate_CheckedChanged);
            // 
            // cbUseColours
            // 
            this.cbUseColours.AutoSize = true;
            this.cbUseColours.Location = new System.Drawing.Point(6, 10);
            this.cbUseColours.Name = "cbUseColours";
            this.cbUseColours.Size = new System.Drawing.Size(280, 17);
            this.cbUseColours.TabIndex = 0;
            this.cbUseColours.Text = "Show colours to indicate the recommendations";
            this.cbUseColours.UseVisualStyleBackColor = true;
            this.cbUseColours.CheckedChanged += new System.EventHandler(this.cbUseColours_CheckedChanged);
            // 
            // tbCleaner
            // 
            this.tbCleaner.Controls.Add(this.lCleanedSpace);
            this.tbCleaner.Controls.Add(this.lCleanSpace);
            this.tbCleaner.Controls.Add(this.pbCleaner);
            this.tbCleaner.Controls.Add(this.btnExit2);
            this.tbCleaner.Controls.Add(this.btnSelectAll);
            this.tbCleaner.Controls.Add(this.btnClean);
            this.tbCleaner.Controls.Add(this.btnAnalyze);
            this.tbCleaner.Controls.Add(this.lCleaner);
            this.tbCleaner.Location = new System.Drawing.Point(4, 22);
            this.tbCleaner.Name = "tbCleaner";
            this.tbCleaner.Padding = new System.Windows.Forms.Padding(3);
            this.tbCleaner.Size = new System.Drawing.Size(602, 394);
            this.tbCleaner.TabIndex = 2;
            this.tbCleaner.Text = "Cleaner";
            this.tbCleaner.UseVisualStyleBackColor = true;
            // 
            // lCleanedSpace
            // 
            this.lCleanedSpace.AutoSize = true;
            this.lCleanedSpace.Location = new System.Drawing.Point(338, 306);
            this.lCleanedSpace.Name = "lCleanedSpace";
            this.lCleanedSpace.Size = new System.Drawing.Size(0, 13);
            this.lCleanedSpace.TabIndex = 7;
            // 
            // lCleanSpace
            // 
            this.lCleanSpace.AutoSize = true;
            this.lCleanSpace.Location = new System.Drawing.Point(338, 283);
            this.lCleanSpace.Name = "lCleanSpace";
            this.lCleanSpace.Size = new System.Drawing.Size(0, 13);
            this.lCleanSpace.TabIndex = 6;
            // 
            // pbCleaner
            // 
            this.pbCleaner.Location = new System.Drawing.Point(338, 327);
            this.pbCleaner.Name = "pbCleaner";
            this.pbCleaner.Size = new System.Drawing.Size(258, 20);
            this.pbCleaner.TabIndex = 5;
            // 
            // btnExit2
            // 
            this.btnExit2.Location = new System.Drawing.Point(497, 355);
            this.btnExit2.Name = "btnExit2";
            this.btnExit2.Size = new System.Drawing.Size(99, 27);
            this.btnExit2.TabIndex = 4;
            this.btnExit2.Text = "Exit";
            this.btnExit2.UseVisualStyleBackColor = true;
            this.btnExit2.Click += new System.EventHandler(this.btnExit2_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(338, 72);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(99, 27);
            this.btnSelectAll.TabIndex = 3;
            this.btnSelectAll.Text = "Select all";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnClean
            // 
            this.btnClean.Location = new System.Drawing.Point(338, 39);
            this.btnClean.Name = "btnClean";
            this.btnClean.Size = new System.Drawing.Size(99, 27);
            this.btnClean.TabIndex = 2;
            this.btnClean.Text = "Clean";
            this.btnClean.UseVisualStyleBackColor = true;
            this.btnClean.Click += new System.EventHandler(this.btnClean_Click);
            // 
            // btnAnalyze
            // 
            this.btnAnalyze.Location = new System.Drawing.Point(338, 6);
            this.btnAnalyze.Name = "btnAnalyze";
            this.btnAnalyze.Size = new System.Drawing.Size(99, 27);
            this.btnAnalyze.TabIndex = 1;
            this.btnAnalyze.Text = "Analyze";
            this.btnAnalyze.UseVisualStyleBackColor = true;
            this.btnAnalyze.Click += new System.EventHandler(this.btnAnalyze_Click);
            // 
            // lCleaner
            // 
            this.lCleaner.CheckBoxes = true;
            this.lCleaner.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lCleaner.Location = new System.Drawing.Point(6, 6);
            this.lCleaner.Name = "lCleaner";
            this.lCleaner.Size = new System.Drawing.Size(326, 376);
            this.lCleaner.SmallImageList = this.imgCleaner;
            this.lCleaner.TabIndex = 0;
            this.lCleaner.UseCompatibleStateImageBehavior = false;
            this.lCleaner.View = System.Windows.Forms.View.Details;
            // 
            // imgCleaner
            // 
            this.imgCleaner.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imgCleaner.ImageSize = new System.Drawing.Size(16, 16);
            this.imgCleaner.TransparentColor = System.Drawing.Color.Transparent;
            // The group icons are missing: each stays a blank placeholder, in the order LoadCleaner
            // uses (0 ie, 1 ff, 2 win, 3 apps, 4 var, 5 cr, 6 op, 7 sa, 8 chromium).
            this.imgCleaner.Images.Add("ie", new System.Drawing.Bitmap(16, 16));
            this.imgCleaner.Images.Add("ff", new System.Drawing.Bitmap(16, 16));
            this.imgCleaner.Images.Add("win", new System.Drawing.Bitmap(16, 16));
            this.imgCleaner.Images.Add("apps", new System.Drawing.Bitmap(16, 16));
            this.imgCleaner.Images.Add("var", new System.Drawing.Bitmap(16, 16));
            this.imgCleaner.Images.Add("cr", new System.Drawing.Bitmap(16, 16));
            this.imgCleaner.Images.Add("op", new System.Drawing.Bitmap(16, 16));
            this.imgCleaner.Images.Add("sa", new System.Drawing.Bitmap(16, 16));
            this.imgCleaner.Images.Add("chromium", new System.Drawing.Bitmap(16, 16));
            // 
            // tbProfiles
            // 
            this.tbProfiles.Controls.Add(this.gProfileFiles);
            this.tbProfiles.Controls.Add(this.gDefaultProfiles);
            this.tbProfiles.Location = new System.Drawing.Point(4, 22);
            this.tbProfiles.Name = "tbProfiles";
            this.tbProfiles.Padding = new System.Windows.Forms.Padding(3);
            this.tbProfiles.Size = new System.Drawing.Size(602, 394);
            this.tbProfiles.TabIndex = 4;
            this.tbProfiles.Text = "Profiles";
            this.tbProfiles.UseVisualStyleBackColor = true;
            // 
            // gProfileFiles
            // 
            this.gProfileFiles.Controls.Add(this.btnLoadProfile);
            this.gProfileFiles.Controls.Add(this.btnSaveProfile);
            this.gProfileFiles.Location = new System.Drawing.Point(6, 76);
            this.gProfileFiles.Name = "gProfileFiles";
            this.gProfileFiles.Size = new System.Drawing.Size(590, 64);
            this.gProfileFiles.TabIndex = 1;
            this.gProfileFiles.TabStop = false;
            this.gProfileFiles.Text = "Profile files";
            // 
            // btnLoadProfile
            // 
            this.btnLoadProfile.Location = new System.Drawing.Point(189, 22);
            this.btnLoadProfile.Name = "btnLoadProfile";
            this.btnLoadProfile.Size = new System.Drawing.Size(170, 27);
            this.btnLoadProfile.TabIndex = 1;
            this.btnLoadProfile.Text = "Load";
            this.btnLoadProfile.UseVisualStyleBackColor = true;
            this.btnLoadProfile.Click += new System.EventHandler(this.btnLoadProfile_Click);
            // 
            // btnSaveProfile
            // 
            this.btnSaveProfile.Location = new System.Drawing.Point(13, 22);
            this.btnSaveProfile.Name = "btnSaveProfile";
            this.btnSaveProfile.Size = new System.Drawing.Size(170, 27);
            this.btnSaveProfile.TabIndex = 0;
            this.btnSaveProfile.Text = "Save";
            this.btnSaveProfile.UseVisualStyleBackColor = true;
            this.btnSaveProfile.Click += new System.EventHandler(this.btnSaveProfile_Click);
            // 
            // gDefaultProfiles
            // 
            this.gDefaultProfiles.Controls.Add(this.btnLoadDefaultProfile);
            this.gDefaultProfiles.Location = new System.Drawing.Point(6, 6);
            this.gDefaultProfiles.Name = "gDefaultProfiles";
            this.gDefaultProfiles.Size = new System.Drawing.Size(590, 64);
            this.gDefaultProfiles.TabIndex = 0;
            this.gDefaultProfiles.TabStop = false;
            this.gDefaultProfiles.Text = "Load default profile";
            // 
            // btnLoadDefaultProfile
            // 
            this.btnLoadDefaultProfile.Location = new System.Drawing.Point(13, 22);
            this.btnLoadDefaultProfile.Name = "btnLoadDefaultProfile";
            this.btnLoadDefaultProfile.Size = new System.Drawing.Size(170, 27);
            this.btnLoadDefaultProfile.TabIndex = 0;
            this.btnLoadDefaultProfile.Text = "Load";
            this.btnLoadDefaultProfile.UseVisualStyleBackColor = true;
            this.btnLoadDefaultProfile.Click += new System.EventHandler(this.btnLoadDefaultProfile_Click);
            // 
            // tbAbout
            // 
            this.tbAbout.Controls.Add(this.linkLabel2);
            this.tbAbout.Controls.Add(this.linkURL);
            this.tbAbout.Controls.Add(this.labelCopyright);
            this.tbAbout.Controls.Add(this.labelVersion);
            this.tbAbout.Controls.Add(this.labelProductName);
            this.tbAbout.Location = new System.Drawing.Point(4, 22);
            this.tbAbout.Name = "tbAbout";
            this.tbAbout.Padding = new System.Windows.Forms.Padding(3);
            this.tbAbout.Size = new System.Drawing.Size(602, 394);
            this.tbAbout.TabIndex = 3;
            this.tbAbout.Text = "About";
            this.tbAbout.UseVisualStyleBackColor = true;
            // 
            // linkLabel2
            // 
            this.linkLabel2.AutoSize = true;
            this.linkLabel2.Location = new System.Drawing.Point(16, 118);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(120, 13);
            this.linkLabel2.TabIndex = 4;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "Icons: icon-artist.example";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // linkURL
            // 
            this.linkURL.AutoSize = true;
            this.linkURL.Location = new System.Drawing.Point(16, 92);
            this.linkURL.Name = "linkURL";
            this.linkURL.Size = new System.Drawing.Size(170, 13);
            this.linkURL.TabIndex = 3;
            this.linkURL.TabStop = true;
            this.linkURL.Text = "http://www.tweakvendor.example";
            this.linkURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkURL_LinkClicked);
            // 
            // labelCopyright
            // 
            this.labelCopyright.AutoSize = true;
            this.labelCopyright.Location = new System.Drawing.Point(16, 66);
            this.labelCopyright.Name = "labelCopyright";
            this.labelCopyright.Size = new System.Drawing.Size(51, 13);
            this.labelCopyright.TabIndex = 2;
            this.labelCopyright.Text = "Copyright";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Location = new System.Drawing.Point(16, 42);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(42, 13);
            this.labelVersion.TabIndex = 1;
            this.labelVersion.Text = "Version";
            // 
            // labelProductName
            // 
            this.labelProductName.AutoSize = true;
            this.labelProductName.Location = new System.Drawing.Point(16, 18);
            this.labelProductName.Name = "labelProductName";
            this.labelProductName.Size = new System.Drawing.Size(75, 13);
            this.labelProductName.TabIndex = 0;
            this.labelProductName.Text = "Product Name";
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.toolStripStatusLabel4,
            this.toolStripStatusLabel5});
            this.statusStrip1.Location = new System.Drawing.Point(0, 440);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(634, 22);
            this.statusStrip1.TabIndex = 1;
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(430, 17);
            this.toolStripStatusLabel2.Spring = true;
            this.toolStripStatusLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.IsLink = true;
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(114, 17);
            this.toolStripStatusLabel3.Text = "Check for updates...";
            this.toolStripStatusLabel3.Click += new System.EventHandler(this.toolStripStatusLabel3_Click);
            // 
            // toolStripStatusLabel4
            // 
            this.toolStripStatusLabel4.IsLink = true;
            this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            this.toolStripStatusLabel4.Size = new System.Drawing.Size(45, 17);
            this.toolStripStatusLabel4.Text = "Donate";
            this.toolStripStatusLabel4.Click += new System.EventHandler(this.toolStripStatusLabel4_Click);
            // 
            // toolStripStatusLabel5
            // 
            this.toolStripStatusLabel5.IsLink = true;
            this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
            this.toolStripStatusLabel5.Size = new System.Drawing.Size(65, 17);
            this.toolStripStatusLabel5.Text = "Homepage";
            this.toolStripStatusLabel5.Click += new System.EventHandler(this.toolStripStatusLabel5_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(634, 462);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TweakMe!";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Run);
            this.tabControl.ResumeLayout(false);
            this.tbTweaks.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picTweaksApplied)).EndInit();
            this.tbOptions.ResumeLayout(false);
            this.tbOptions.PerformLayout();
            this.cMenuLogStrip.ResumeLayout(false);
            this.tbCleaner.ResumeLayout(false);
            this.tbCleaner.PerformLayout();
            this.tbProfiles.ResumeLayout(false);
            this.gProfileFiles.ResumeLayout(false);
            this.gDefaultProfiles.ResumeLayout(false);
            this.tbAbout.ResumeLayout(false);
            this.tbAbout.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tbTweaks;
        private System.Windows.Forms.TabPage tbOptions;
        private System.Windows.Forms.TabPage tbCleaner;
        private System.Windows.Forms.TabPage tbProfiles;
        private System.Windows.Forms.TabPage tbAbout;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.RichTextBox txtdescription;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.PictureBox picTweaksApplied;
        private System.Windows.Forms.CheckBox cbUseColours;
        private System.Windows.Forms.CheckBox cAutoUpdate;
        private System.Windows.Forms.CheckBox cRestorePoint;
        private System.Windows.Forms.RichTextBox rtbLog;
        private System.Windows.Forms.ContextMenuStrip cMenuLogStrip;
        private System.Windows.Forms.ToolStripMenuItem cMenuLogStripSaveItem;
        private System.Windows.Forms.ListView lCleaner;
        private System.Windows.Forms.ImageList imgCleaner;
        private System.Windows.Forms.Button btnAnalyze;
        private System.Windows.Forms.Button btnClean;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.Button btnExit2;
        private System.Windows.Forms.ProgressBar pbCleaner;
        private System.Windows.Forms.Label lCleanSpace;
        private System.Windows.Forms.Label lCleanedSpace;
        private System.Windows.Forms.GroupBox gDefaultProfiles;
        private System.Windows.Forms.Button btnLoadDefaultProfile;
        private System.Windows.Forms.GroupBox gProfileFiles;
        private System.Windows.Forms.Button btnSaveProfile;
        private System.Windows.Forms.Button btnLoadProfile;
        private System.Windows.Forms.Label labelProductName;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelCopyright;
        private System.Windows.Forms.LinkLabel linkURL;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel5;
    }
}
