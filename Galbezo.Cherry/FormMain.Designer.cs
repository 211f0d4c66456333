namespace Galbezo.Cherry
{
	partial class FormMain
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.MenuStripMain = new System.Windows.Forms.MenuStrip();
			this.ToolStripMenuItemMainFunction = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemMainOpenConfig = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparatorMain1 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemMainExit = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemMainHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemMainOnlineHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripMenuItemMainAbout = new System.Windows.Forms.ToolStripMenuItem();
			this.NotifyIconMain = new System.Windows.Forms.NotifyIcon(this.components);
			this.ContextMenuStripMainPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ToolStripMenuItemMainPopupOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparatorMainPopup1 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemMainPopupSync = new System.Windows.Forms.ToolStripMenuItem();
			this.ToolStripSeparatorMainPopup2 = new System.Windows.Forms.ToolStripSeparator();
			this.ToolStripMenuItemMainPopupExit = new System.Windows.Forms.ToolStripMenuItem();
			this.ContextMenuStripLogPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ToolStripMenuItemLogPopupCopyToClipboard = new System.Windows.Forms.ToolStripMenuItem();
			this.LabelUris = new System.Windows.Forms.Label();
			this.ComboBoxUris = new System.Windows.Forms.ComboBox();
			this.CheckBoxSyncAtStart = new System.Windows.Forms.CheckBox();
			this.CheckBoxResideAfterSync = new System.Windows.Forms.CheckBox();
			this.NumericUpDownSyncInterval = new System.Windows.Forms.NumericUpDown();
			this.LabelSyncInterval = new System.Windows.Forms.Label();
			this.ButtonServerConfig = new System.Windows.Forms.Button();
			this.NumericUpDownResponseTimeout = new System.Windows.Forms.NumericUpDown();
			this.LabelResponseTimeout = new System.Windows.Forms.Label();
			this.NumericUpDownDelayThreshold = new System.Windows.Forms.NumericUpDown();
			this.LabelDelayThreshold = new System.Windows.Forms.Label();
			this.ListBoxLog = new System.Windows.Forms.ListBox();
			this.ButtonSync = new System.Windows.Forms.Button();
			this.ButtonClose = new System.Windows.Forms.Button();
			this.ButtonExit = new System.Windows.Forms.Button();
			this.MenuStripMain.SuspendLayout();
			this.ContextMenuStripMainPopup.SuspendLayout();
			this.ContextMenuStripLogPopup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownSyncInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownResponseTimeout)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownDelayThreshold)).BeginInit();
			this.SuspendLayout();
			// 
			// MenuStripMain
			// 
			this.MenuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.ToolStripMenuItemMainFunction,
				this.ToolStripMenuItemMainHelp});
			this.MenuStripMain.Location = new System.Drawing.Point(0, 0);
			this.MenuStripMain.Name = "MenuStripMain";
			this.MenuStripMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.MenuStripMain.Size = new System.Drawing.Size(338, 26);
			this.MenuStripMain.TabIndex = 0;
			// 
			// ToolStripMenuItemMainFunction
			// 
			this.ToolStripMenuItemMainFunction.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.ToolStripMenuItemMainOpenConfig,
				this.ToolStripSeparatorMain1,
				this.ToolStripMenuItemMainExit});
			this.ToolStripMenuItemMainFunction.Name = "ToolStripMenuItemMainFunction";
			this.ToolStripMenuItemMainFunction.Size = new System.Drawing.Size(61, 22);
			this.ToolStripMenuItemMainFunction.Text = "機能(&F)";
			// 
			// ToolStripMenuItemMainOpenConfig
			// 
			this.ToolStripMenuItemMainOpenConfig.Name = "ToolStripMenuItemMainOpenConfig";
			this.ToolStripMenuItemMainOpenConfig.Size = new System.Drawing.Size(130, 22);
			this.ToolStripMenuItemMainOpenConfig.Text = "設定(&C)...";
			this.ToolStripMenuItemMainOpenConfig.Click += new System.EventHandler(this.OnToolStripMenuItemMainOpenConfigClick);
			// 
			// ToolStripSeparatorMain1
			// 
			this.ToolStripSeparatorMain1.Name = "ToolStripSeparatorMain1";
			this.ToolStripSeparatorMain1.Size = new System.Drawing.Size(127, 6);
			// 
			// ToolStripMenuItemMainExit
			// 
			this.ToolStripMenuItemMainExit.Name = "ToolStripMenuItemMainExit";
			this.ToolStripMenuItemMainExit.Size = new System.Drawing.Size(130, 22);
			this.ToolStripMenuItemMainExit.Text = "終了(&X)";
			this.ToolStripMenuItemMainExit.Click += new System.EventHandler(this.OnToolStripMenuItemMainExitClick);
			// 
			// ToolStripMenuItemMainHelp
			// 
			this.ToolStripMenuItemMainHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.ToolStripMenuItemMainOnlineHelp,
				this.ToolStripMenuItemMainAbout});
			this.ToolStripMenuItemMainHelp.Name = "ToolStripMenuItemMainHelp";
			this.ToolStripMenuItemMainHelp.Size = new System.Drawing.Size(75, 22);
			this.ToolStripMenuItemMainHelp.Text = "ヘルプ(&H)";
			// 
			// ToolStripMenuItemMainOnlineHelp
			// 
			this.ToolStripMenuItemMainOnlineHelp.Name = "ToolStripMenuItemMainOnlineHelp";
			this.ToolStripMenuItemMainOnlineHelp.Size = new System.Drawing.Size(195, 22);
			this.ToolStripMenuItemMainOnlineHelp.Text = "オンライン ヘルプ(&O)";
			this.ToolStripMenuItemMainOnlineHelp.Click += new System.EventHandler(this.ToolStripMenuItemMainOnlineHelpClick);
			// 
			// ToolStripMenuItemMainAbout
			// 
			this.ToolStripMenuItemMainAbout.Name = "ToolStripMenuItemMainAbout";
			this.ToolStripMenuItemMainAbout.Size = new System.Drawing.Size(195, 22);
			this.ToolStripMenuItemMainAbout.Text = "バージョン情報(&A)...";
			this.ToolStripMenuItemMainAbout.Click += new System.EventHandler(this.OnToolStripMenuItemMainAboutClick);
			// 
			// NotifyIconMain
			// 
			this.NotifyIconMain.ContextMenuStrip = this.ContextMenuStripMainPopup;
			this.NotifyIconMain.Icon = ((System.Drawing.Icon)(resources.GetObject("NotifyIconMain.Icon")));
			this.NotifyIconMain.Text = "Cherry - オフライン";
			this.NotifyIconMain.Visible = true;
			this.NotifyIconMain.DoubleClick += new System.EventHandler(this.OnNotifyIconMainDoubleClick);
			// 
			// ContextMenuStripMainPopup
			// 
			this.ContextMenuStripMainPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.ToolStripMenuItemMainPopupOpen,
				this.ToolStripSeparatorMainPopup1,
				this.ToolStripMenuItemMainPopupSync,
				this.ToolStripSeparatorMainPopup2,
				this.ToolStripMenuItemMainPopupExit});
			this.ContextMenuStripMainPopup.Name = "ContextMenuStripMainPopup";
			this.ContextMenuStripMainPopup.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.ContextMenuStripMainPopup.ShowCheckMargin = true;
			this.ContextMenuStripMainPopup.ShowImageMargin = false;
			this.ContextMenuStripMainPopup.Size = new System.Drawing.Size(156, 82);
			// 
			// ToolStripMenuItemMainPopupOpen
			// 
			this.ToolStripMenuItemMainPopupOpen.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold);
			this.ToolStripMenuItemMainPopupOpen.Name = "ToolStripMenuItemMainPopupOpen";
			this.ToolStripMenuItemMainPopupOpen.Size = new System.Drawing.Size(155, 22);
			this.ToolStripMenuItemMainPopupOpen.Text = "開く(&O)";
			this.ToolStripMenuItemMainPopupOpen.Click += new System.EventHandler(this.OnToolStripMenuItemMainPopupOpenClick);
			// 
			// ToolStripSeparatorMainPopup1
			// 
			this.ToolStripSeparatorMainPopup1.Name = "ToolStripSeparatorMainPopup1";
			this.ToolStripSeparatorMainPopup1.Size = new System.Drawing.Size(152, 6);
			// 
			// ToolStripMenuItemMainPopupSync
			// 
			this.ToolStripMenuItemMainPopupSync.CheckOnClick = true;
			this.ToolStripMenuItemMainPopupSync.Name = "ToolStripMenuItemMainPopupSync";
			this.ToolStripMenuItemMainPopupSync.Size = new System.Drawing.Size(155, 22);
			this.ToolStripMenuItemMainPopupSync.Text = "オンライン(&O)";
			this.ToolStripMenuItemMainPopupSync.Click += new System.EventHandler(this.OnToolStripMenuItemMainPopupSyncClick);
			// 
			// ToolStripSeparatorMainPopup2
			// 
			this.ToolStripSeparatorMainPopup2.Name = "ToolStripSeparatorMainPopup2";
			this.ToolStripSeparatorMainPopup2.Size = new System.Drawing.Size(152, 6);
			// 
			// ToolStripMenuItemMainPopupExit
			// 
			this.ToolStripMenuItemMainPopupExit.Name = "ToolStripMenuItemMainPopupExit";
			this.ToolStripMenuItemMainPopupExit.Size = new System.Drawing.Size(155, 22);
			this.ToolStripMenuItemMainPopupExit.Text = "終了(&X)";
			this.ToolStripMenuItemMainPopupExit.Click += new System.EventHandler(this.OnToolStripMenuItemMainPopupExitClick);
			// 
			// ContextMenuStripLogPopup
			// 
			this.ContextMenuStripLogPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.ToolStripMenuItemLogPopupCopyToClipboard});
			this.ContextMenuStripLogPopup.Name = "ContextMenuStripListBoxLogPopup";
			this.ContextMenuStripLogPopup.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.ContextMenuStripLogPopup.ShowImageMargin = false;
			this.ContextMenuStripLogPopup.Size = new System.Drawing.Size(249, 26);
			// 
			// ToolStripMenuItemLogPopupCopyToClipboard
			// 
			this.ToolStripMenuItemLogPopupCopyToClipboard.Name = "ToolStripMenuItemLogPopupCopyToClipboard";
			this.ToolStripMenuItemLogPopupCopyToClipboard.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
			this.ToolStripMenuItemLogPopupCopyToClipboard.Size = new System.Drawing.Size(248, 22);
			this.ToolStripMenuItemLogPopupCopyToClipboard.Text = "クリップボードへコピー(&C)";
			this.ToolStripMenuItemLogPopupCopyToClipboard.Click += new System.EventHandler(this.OnToolStripMenuItemLogPopupCopyToClipboardClick);
			// 
			// LabelUris
			// 
			this.LabelUris.AutoSize = true;
			this.LabelUris.Location = new System.Drawing.Point(10, 36);
			this.LabelUris.Name = "LabelUris";
			this.LabelUris.Size = new System.Drawing.Size(24, 12);
			this.LabelUris.TabIndex = 1;
			this.LabelUris.Text = "URI";
			// 
			// ComboBoxUris
			// 
			this.ComboBoxUris.FormattingEnabled = true;
			this.ComboBoxUris.Items.AddRange(new object[] {
				"https://ntp-a1.nict.go.jp/cgi-bin/jsont",
				"http://ntp-a1.nict.go.jp/cgi-bin/jsont",
				"http://ntp-b1.nict.go.jp/cgi-bin/jsont",
				"ntp://ntp.nict.jp"});
			this.ComboBoxUris.Location = new System.Drawing.Point(12, 51);
			this.ComboBoxUris.Name = "ComboBoxUris";
			this.ComboBoxUris.Size = new System.Drawing.Size(314, 20);
			this.ComboBoxUris.TabIndex = 2;
			this.ComboBoxUris.Text = "http://ntp-a1.nict.go.jp/cgi-bin/jsont";
			// 
			// CheckBoxSyncAtStart
			// 
			this.CheckBoxSyncAtStart.AutoSize = true;
			this.CheckBoxSyncAtStart.Location = new System.Drawing.Point(12, 77);
			this.CheckBoxSyncAtStart.Name = "CheckBoxSyncAtStart";
			this.CheckBoxSyncAtStart.Size = new System.Drawing.Size(141, 16);
			this.CheckBoxSyncAtStart.TabIndex = 3;
			this.CheckBoxSyncAtStart.Text = "起動時にオンラインにする";
			this.CheckBoxSyncAtStart.UseVisualStyleBackColor = true;
			// 
			// CheckBoxResideAfterSync
			// 
			this.CheckBoxResideAfterSync.AutoSize = true;
			this.CheckBoxResideAfterSync.Checked = true;
			this.CheckBoxResideAfterSync.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CheckBoxResideAfterSync.Location = new System.Drawing.Point(12, 99);
			this.CheckBoxResideAfterSync.Name = "CheckBoxResideAfterSync";
			this.CheckBoxResideAfterSync.Size = new System.Drawing.Size(67, 16);
			this.CheckBoxResideAfterSync.TabIndex = 4;
			this.CheckBoxResideAfterSync.Text = "常駐する";
			this.CheckBoxResideAfterSync.UseVisualStyleBackColor = true;
			this.CheckBoxResideAfterSync.CheckedChanged += new System.EventHandler(this.OnCheckBoxResideAfterSyncCheckedChanged);
			// 
			// NumericUpDownSyncInterval
			// 
			this.NumericUpDownSyncInterval.Location = new System.Drawing.Point(170, 98);
			this.NumericUpDownSyncInterval.Maximum = new decimal(new int[] {
				999,
				0,
				0,
				0});
			this.NumericUpDownSyncInterval.Minimum = new decimal(new int[] {
				3,
				0,
				0,
				0});
			this.NumericUpDownSyncInterval.Name = "NumericUpDownSyncInterval";
			this.NumericUpDownSyncInterval.Size = new System.Drawing.Size(60, 19);
			this.NumericUpDownSyncInterval.TabIndex = 5;
			this.NumericUpDownSyncInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.NumericUpDownSyncInterval.Value = new decimal(new int[] {
				10,
				0,
				0,
				0});
			this.NumericUpDownSyncInterval.ValueChanged += new System.EventHandler(this.OnNumericUpDownSyncIntervalValueChanged);
			// 
			// LabelSyncInterval
			// 
			this.LabelSyncInterval.AutoSize = true;
			this.LabelSyncInterval.Location = new System.Drawing.Point(236, 100);
			this.LabelSyncInterval.Name = "LabelSyncInterval";
			this.LabelSyncInterval.Size = new System.Drawing.Size(90, 12);
			this.LabelSyncInterval.TabIndex = 6;
			this.LabelSyncInterval.Text = "分毎に調整を行う";
			// 
			// ButtonServerConfig
			// 
			this.ButtonServerConfig.Enabled = false;
			this.ButtonServerConfig.Location = new System.Drawing.Point(170, 123);
			this.ButtonServerConfig.Name = "ButtonServerConfig";
			this.ButtonServerConfig.Size = new System.Drawing.Size(156, 23);
			this.ButtonServerConfig.TabIndex = 7;
			this.ButtonServerConfig.Text = "サーバー設定(&S)...";
			this.ButtonServerConfig.UseVisualStyleBackColor = true;
			// 
			// NumericUpDownResponseTimeout
			// 
			this.NumericUpDownResponseTimeout.Location = new System.Drawing.Point(12, 152);
			this.NumericUpDownResponseTimeout.Maximum = new decimal(new int[] {
				9999,
				0,
				0,
				0});
			this.NumericUpDownResponseTimeout.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.NumericUpDownResponseTimeout.Name = "NumericUpDownResponseTimeout";
			this.NumericUpDownResponseTimeout.Size = new System.Drawing.Size(60, 19);
			this.NumericUpDownResponseTimeout.TabIndex = 8;
			this.NumericUpDownResponseTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.NumericUpDownResponseTimeout.Value = new decimal(new int[] {
				600,
				0,
				0,
				0});
			// 
			// LabelResponseTimeout
			// 
			this.LabelResponseTimeout.AutoSize = true;
			this.LabelResponseTimeout.Location = new System.Drawing.Point(78, 154);
			this.LabelResponseTimeout.Name = "LabelResponseTimeout";
			this.LabelResponseTimeout.Size = new System.Drawing.Size(167, 12);
			this.LabelResponseTimeout.TabIndex = 9;
			this.LabelResponseTimeout.Text = "ミリ秒以内に応答がなかったら無視";
			// 
			// NumericUpDownDelayThreshold
			// 
			this.NumericUpDownDelayThreshold.Location = new System.Drawing.Point(12, 177);
			this.NumericUpDownDelayThreshold.Maximum = new decimal(new int[] {
				999,
				0,
				0,
				0});
			this.NumericUpDownDelayThreshold.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.NumericUpDownDelayThreshold.Name = "NumericUpDownDelayThreshold";
			this.NumericUpDownDelayThreshold.Size = new System.Drawing.Size(60, 19);
			this.NumericUpDownDelayThreshold.TabIndex = 10;
			this.NumericUpDownDelayThreshold.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.NumericUpDownDelayThreshold.Value = new decimal(new int[] {
				200,
				0,
				0,
				0});
			// 
			// LabelDelayThreshold
			// 
			this.LabelDelayThreshold.AutoSize = true;
			this.LabelDelayThreshold.Location = new System.Drawing.Point(78, 179);
			this.LabelDelayThreshold.Name = "LabelDelayThreshold";
			this.LabelDelayThreshold.Size = new System.Drawing.Size(152, 12);
			this.LabelDelayThreshold.TabIndex = 11;
			this.LabelDelayThreshold.Text = "ミリ秒以下の誤差は修正しない";
			// 
			// ListBoxLog
			// 
			this.ListBoxLog.ContextMenuStrip = this.ContextMenuStripLogPopup;
			this.ListBoxLog.FormattingEnabled = true;
			this.ListBoxLog.HorizontalScrollbar = true;
			this.ListBoxLog.ItemHeight = 12;
			this.ListBoxLog.Location = new System.Drawing.Point(12, 202);
			this.ListBoxLog.Name = "ListBoxLog";
			this.ListBoxLog.Size = new System.Drawing.Size(314, 124);
			this.ListBoxLog.TabIndex = 12;
			// 
			// ButtonSync
			// 
			this.ButtonSync.Location = new System.Drawing.Point(12, 338);
			this.ButtonSync.Name = "ButtonSync";
			this.ButtonSync.Size = new System.Drawing.Size(88, 23);
			this.ButtonSync.TabIndex = 13;
			this.ButtonSync.Text = "オンライン(&O)";
			this.ButtonSync.UseVisualStyleBackColor = true;
			this.ButtonSync.Click += new System.EventHandler(this.OnButtonSyncClick);
			// 
			// ButtonClose
			// 
			this.ButtonClose.Location = new System.Drawing.Point(144, 338);
			this.ButtonClose.Name = "ButtonClose";
			this.ButtonClose.Size = new System.Drawing.Size(88, 23);
			this.ButtonClose.TabIndex = 14;
			this.ButtonClose.Text = "閉じる(&C)";
			this.ButtonClose.UseVisualStyleBackColor = true;
			this.ButtonClose.Click += new System.EventHandler(this.OnButtonCloseClick);
			// 
			// ButtonExit
			// 
			this.ButtonExit.Location = new System.Drawing.Point(238, 338);
			this.ButtonExit.Name = "ButtonExit";
			this.ButtonExit.Size = new System.Drawing.Size(88, 23);
			this.ButtonExit.TabIndex = 15;
			this.ButtonExit.Text = "終了(&X)";
			this.ButtonExit.UseVisualStyleBackColor = true;
			this.ButtonExit.Click += new System.EventHandler(this.OnButtonExitClick);
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(338, 373);
			this.Controls.Add(this.MenuStripMain);
			this.Controls.Add(this.LabelUris);
			this.Controls.Add(this.ComboBoxUris);
			this.Controls.Add(this.ButtonClose);
			this.Controls.Add(this.CheckBoxSyncAtStart);
			this.Controls.Add(this.ButtonExit);
			this.Controls.Add(this.CheckBoxResideAfterSync);
			this.Controls.Add(this.ButtonSync);
			this.Controls.Add(this.LabelSyncInterval);
			this.Controls.Add(this.NumericUpDownSyncInterval);
			this.Controls.Add(this.ButtonServerConfig);
			this.Controls.Add(this.NumericUpDownResponseTimeout);
			this.Controls.Add(this.LabelResponseTimeout);
			this.Controls.Add(this.LabelDelayThreshold);
			this.Controls.Add(this.NumericUpDownDelayThreshold);
			this.Controls.Add(this.ListBoxLog);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MainMenuStrip = this.MenuStripMain;
			this.MaximizeBox = false;
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Cherry";
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.MenuStripMain.ResumeLayout(false);
			this.MenuStripMain.PerformLayout();
			this.ContextMenuStripMainPopup.ResumeLayout(false);
			this.ContextMenuStripLogPopup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownSyncInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownResponseTimeout)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumericUpDownDelayThreshold)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
#endregion

		private System.Windows.Forms.MenuStrip MenuStripMain;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainFunction;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainOpenConfig;
		private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorMain1;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainExit;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainHelp;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainOnlineHelp;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainAbout;
		private System.Windows.Forms.NotifyIcon NotifyIconMain;
		private System.Windows.Forms.ContextMenuStrip ContextMenuStripMainPopup;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainPopupOpen;
		private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorMainPopup1;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainPopupSync;
		private System.Windows.Forms.ToolStripSeparator ToolStripSeparatorMainPopup2;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemMainPopupExit;
		private System.Windows.Forms.ContextMenuStrip ContextMenuStripLogPopup;
		private System.Windows.Forms.ToolStripMenuItem ToolStripMenuItemLogPopupCopyToClipboard;
		private System.Windows.Forms.Label LabelUris;
		private System.Windows.Forms.ComboBox ComboBoxUris;
		private System.Windows.Forms.CheckBox CheckBoxSyncAtStart;
		private System.Windows.Forms.CheckBox CheckBoxResideAfterSync;
		private System.Windows.Forms.NumericUpDown NumericUpDownSyncInterval;
		private System.Windows.Forms.Label LabelSyncInterval;
		private System.Windows.Forms.Button ButtonServerConfig;
		private System.Windows.Forms.NumericUpDown NumericUpDownResponseTimeout;
		private System.Windows.Forms.Label LabelResponseTimeout;
		private System.Windows.Forms.NumericUpDown NumericUpDownDelayThreshold;
		private System.Windows.Forms.Label LabelDelayThreshold;
		private System.Windows.Forms.ListBox ListBoxLog;
		private System.Windows.Forms.Button ButtonSync;
		private System.Windows.Forms.Button ButtonClose;
		private System.Windows.Forms.Button ButtonExit;
	}
}
