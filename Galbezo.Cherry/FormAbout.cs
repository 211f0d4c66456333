using System;
using System.Drawing;
using System.Reflection;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Galbezo.Cherry.Plugins;

namespace Galbezo.Cherry
{
    /// <summary>
    /// バージョン情報ダイアログ。
    /// </summary>
    public class FormAbout : Form
    {
        #region メンバ変数

        /// <summary>
        /// プラグイン一覧。
        /// </summary>
        List<IPlugin> _plugins;

        /// <summary>
        /// コンポーネントリスト。
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// アイコンを表示するためのピクチャボックス。
        /// </summary>
        private PictureBox PictureBoxIcon;

        /// <summary>
        /// 製品名を表示するラベル。
        /// </summary>
        private Label LabelProduct;

        /// <summary>
        /// 著作権情報を表示するラベル。
        /// </summary>
        private Label LabelCopyright;

        /// <summary>
        /// Windows のバージョンを表示するラベル。
        /// </summary>
        private Label LabelWindows;

        /// <summary>
        /// .NET Framework のバージョンを表示するラベル。
        /// </summary>
        private Label LabelDotNet;

        /// <summary>
        /// プラグイン一覧のラベル。
        /// </summary>
        private Label LabelPlugins;

        /// <summary>
        /// プラグイン一覧のリスト。
        /// </summary>
        private ListView ListViewPlugins;

        /// <summary>
        /// プラグイン名のカラムヘッダ。
        /// </summary>
        private ColumnHeader ColumnHeaderName;

        /// <summary>
        /// バージョンのカラムヘッダ。
        /// </summary>
        private ColumnHeader ColumnHeaderVersion;

        /// <summary>
        /// 説明のカラムヘッダ。
        /// </summary>
        private ColumnHeader ColumnHeaderDescription;

        /// <summary>
        /// [OK] ボタン。
        /// </summary>
        private Button ButtonOK;
        #endregion


        #region 定数

        /// <summary>
        /// SHGetFileInfo() で使用するコード（ファイル・アイコンを取得する）。
        /// </summary>
        static readonly uint _SHGFI_ICON = 0x000000100;

        /// <summary>
        /// SHGetFileInfo() で使用するコード（大入りサイズのアイコンを取得する）。
        /// </summary>
        static readonly uint _SHGFI_LARGEICON = 0x000000000;
        #endregion


        #region クラス定義

        /// <summary>
        /// SHGetFileInfo() に渡す構造体。ファイルに関する情報を格納する。
        /// </summary>
        private struct _SHFILEINFO
        {
            /// <summary>
            /// Receives the icon handle when SHGFI_ICON is set; the caller owns it and must destroy
            /// it.
            /// </summary>
            public IntPtr hIcon;

            public IntPtr iIcon;

            public uint dwAttributes;

            /// <summary>
            /// ByValTStr with SizeConst makes each string an inline fixed buffer, so Marshal.SizeOf
            /// counts 260 and 80 characters and the size passed as cbSizeFileInfo covers the whole
            /// native layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        } // 構造体の定義
        #endregion


        #region Win32 DLL インポート

        /// <summary>
        /// ファイル・フォルダに関する情報を取得する。
        /// </summary>
        /// <param name="pszPath">ファイル・フォルダのパス。</param>
        /// <param name="dwFileAttributes">情報の取得に関するフラグ。</param>
        /// <param name="psfi">ファイル・フォルダに関する情報が格納される。</param>
        /// <param name="cbSizeFileInfo">第 3 引数の psfi のサイズ。</param>
        /// <param name="uFlags">情報の取得に関するフラグ。</param>
        /// <returns>返し値。ハンドル値。</returns>
        [DllImport("shell32.dll", EntryPoint = "SHGetFileInfo")]
        private static extern IntPtr _SHGetFileInfo(string pszPath, uint dwFileAttributes, ref _SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        /// <summary>
        /// アイコンを破棄する。
        /// </summary>
        /// <param name="hIcon">アイコンのハンドル。</param>
        /// <returns>返し値。成功した場合は true。</returns>
        [DllImport("user32.dll", EntryPoint = "DestroyIcon")]
        private static extern bool _DestroyIcon(IntPtr hIcon);
        #endregion


        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="plugins">プラグイン一覧。</param>
        public FormAbout(List<IPlugin> plugins)
        {
            // コンポーネントを初期化する。
            InitializeComponent();

            // ダイアログを初期化する。
            Initialize(plugins);
        } // FormAbout()
        #endregion


        #region サービス

        /// <summary>
        /// ダイアログを初期化する。
        /// </summary>
        /// <param name="plugins">プラグイン一覧。</param>
        private void Initialize(List<IPlugin> plugins)
        {
            // Kept in a field and read once below; a null list makes the foreach throw, while an
            // empty one just leaves the list view empty.
            _plugins = plugins;

            // レイアウトを中断する。
            this.SuspendLayout();

            // 自分自身のアイコンからビットマップを生成して表示する。
            _SHFILEINFO shfi = new _SHFILEINFO();
            // Flags combine to 0x100 | 0 = 0x100: the large-icon flag is zero, so large size is
            // what SHGFI_ICON returns by default.
            IntPtr hi = _SHGetFileInfo(
                Assembly.GetExecutingAssembly().Location,
                0,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                _SHGFI_ICON | _SHGFI_LARGEICON
                // ファイルアイコンを取得する。
                );
            // A zero return means hIcon was not filled in, so the shell handle must not be used or
            // destroyed.
            if (hi != IntPtr.Zero)
            {
                // ToBitmap copies the icon image into a Bitmap, which the picture box keeps.
                // Icon.FromHandle does not take ownership of hIcon, so the wrapping icon is
                // disposed and the shell handle destroyed here.
                using (Icon icon = Icon.FromHandle(shfi.hIcon))
                {
                    PictureBoxIcon.Image = icon.ToBitmap();
                } // using
                // Destroyed only after the using block, so the handle stays valid while ToBitmap
                // copies the image.
                _DestroyIcon(shfi.hIcon);
            }
            else
            {
                // Fallback keeps the picture box from staying blank when the shell gives no icon.
                PictureBoxIcon.Image = SystemIcons.Application.ToBitmap();
            }

            // 本プログラムの製品名／バージョン情報を表示する。
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            LabelProduct.Text = string.Format("{0} {1} v{2}",
                Application.CompanyName,
                Application.ProductName,
                Application.ProductVersion);
            LabelCopyright.Text = info.LegalCopyright;

            // OS のバージョン情報を表示する。
            LabelWindows.Text = Environment.OSVersion.VersionString;

            // .NET Framework のバージョン情報を表示する。
            LabelDotNet.Text = string.Format("Microsoft .NET CLR {0}", Environment.Version);

            // プラグイン一覧を表示する。
            ListViewPlugins.BeginUpdate();
            foreach (IPlugin plugin in _plugins)
            {
                // Subitems are added in header order, so name, version and description land in the
                // three designer columns.
                ListViewItem lvi = new ListViewItem(plugin.Name);
                lvi.SubItems.Add(plugin.Version.ToString());
                lvi.SubItems.Add(plugin.Description);
                ListViewPlugins.Items.Add(lvi);
            }
            // Paired with BeginUpdate so the list view redraws once after all rows are in, not
            // once per plugin.
            ListViewPlugins.EndUpdate();

            // レイアウトを再開する。
            this.ResumeLayout(false);
        } // Initialize(List<IPlugin>)

        /// <summary>
        /// フォームの描画要求を受けた時に呼び出される。
        /// </summary>
        /// <param name="sender">イベントの発信者。</param>
        /// <param name="e">イベントのパラメータ。</param>
        private void OnPaint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // 間に仕切りを表示する。
            using (Pen pen = new Pen(SystemColors.ControlDark))
            {
                // Dark line one pixel above a light one gives an etched rule. With the designer's
                // LabelCopyright at y 30 and height 12, Bottom is 42, so lines sit at 48 and 49.
                // This one starts at x 58 to stay clear of the icon column.
                g.DrawLine(pen, 58, LabelCopyright.Bottom + 6, ClientSize.Width - 12, LabelCopyright.Bottom + 6); // ①
                // The lower rule spans from x 12 because the plugin section below uses the full
                // width.
                g.DrawLine(pen, 12, LabelDotNet.Bottom + 6, ClientSize.Width - 12, LabelDotNet.Bottom + 6); // ②
            } // using

            // Same coordinates shifted down one pixel in the highlight color to complete the
            // etched pair.
            using (Pen pen = new Pen(SystemColors.ControlLightLight))
            {
                g.DrawLine(pen, 58, LabelCopyright.Bottom + 7, ClientSize.Width - 12, LabelCopyright.Bottom + 7); // ①
                g.DrawLine(pen, 12, LabelDotNet.Bottom + 7, ClientSize.Width - 12, LabelDotNet.Bottom + 7); // ②
            } // using
        } // OnPaint(object, PaintEventArgs)
        #endregion


        #region オーバーライド

        /// <summary>
        /// 使用しているすべてのリソースをクリーンアップする。
        /// </summary>
        /// <param name="disposing">リソースが破棄される場合は、true。リソースが破棄されない場合は、false。</param>
        protected override void Dispose(bool disposing)
        {
            // Only on explicit disposal are managed components released; on the finalizer path
            // they may already be gone.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base call disposes the form and its child controls.
            base.Dispose(disposing);
        } // Dispose(bool)
        #endregion


        #region InitializeComponent()

        /// <summary>
        /// デザイナサポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.PictureBoxIcon = new System.Windows.Forms.PictureBox();
            this.LabelProduct = new System.Windows.Forms.Label();
            this.LabelCopyright = new System.Windows.Forms.Label();
            this.LabelWindows = new System.Windows.Forms.Label();
            this.LabelDotNet = new System.Windows.Forms.Label();
            this.LabelPlugins = new System.Windows.Forms.Label();
            this.ListViewPlugins = new System.Windows.Forms.ListView();
            this.ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderVersion = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.ButtonOK = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // PictureBoxIcon
            // 
            this.PictureBoxIcon.Location = new System.Drawing.Point(12, 12);
            this.PictureBoxIcon.Name = "PictureBoxIcon";
            this.PictureBoxIcon.Size = new System.Drawing.Size(32, 32);
            this.PictureBoxIcon.TabIndex = 0;
            this.PictureBoxIcon.TabStop = false;
            // 
            // LabelProduct
            // 
            this.LabelProduct.AutoSize = true;
            this.LabelProduct.Location = new System.Drawing.Point(56, 12);
            this.LabelProduct.Name = "LabelProduct";
            this.LabelProduct.Size = new System.Drawing.Size(117, 12);
            this.LabelProduct.TabIndex = 1;
            this.LabelProduct.Text = "Galbezo Cherry ...";
            // 
            // LabelCopyright
            // 
            this.LabelCopyright.AutoSize = true;
            this.LabelCopyright.Location = new System.Drawing.Point(56, 30);
            this.LabelCopyright.Name = "LabelCopyright";
            this.LabelCopyright.Size = new System.Drawing.Size(84, 12);
            this.LabelCopyright.TabIndex = 2;
            this.LabelCopyright.Text = "Copyright (C) ...";
            // 
            // LabelWindows
            // 
            this.LabelWindows.AutoSize = true;
            this.LabelWindows.Location = new System.Drawing.Point(56, 56);
            this.LabelWindows.Name = "LabelWindows";
            this.LabelWindows.Size = new System.Drawing.Size(111, 12);
            this.LabelWindows.TabIndex = 3;
            this.LabelWindows.Text = "Microsoft Windows ...";
            // 
            // LabelDotNet
            // 
            this.LabelDotNet.AutoSize = true;
            this.LabelDotNet.Location = new System.Drawing.Point(56, 74);
            this.LabelDotNet.Name = "LabelDotNet";
            this.LabelDotNet.Size = new System.Drawing.Size(117, 12);
            this.LabelDotNet.TabIndex = 4;
            this.LabelDotNet.Text = "Microsoft .NET CLR ...";
            // 
            // LabelPlugins
            // 
            this.LabelPlugins.AutoSize = true;
            this.LabelPlugins.Location = new System.Drawing.Point(10, 100);
            this.LabelPlugins.Name = "LabelPlugins";
            this.LabelPlugins.Size = new System.Drawing.Size(128, 12);
            this.LabelPlugins.TabIndex = 5;
            this.LabelPlugins.Text = "プラグインのバージョン情報";
            // 
            // ListViewPlugins
            // 
            this.ListViewPlugins.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderName,
            this.ColumnHeaderVersion,
            this.ColumnHeaderDescription});
            this.ListViewPlugins.FullRowSelect = true;
            this.ListViewPlugins.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListViewPlugins.Location = new System.Drawing.Point(12, 115);
            this.ListViewPlugins.MultiSelect = false;
            this.ListViewPlugins.Name = "ListViewPlugins";
            this.ListViewPlugins.Size = new System.Drawing.Size(368, 101);
            this.ListViewPlugins.TabIndex = 6;
            this.ListViewPlugins.UseCompatibleStateImageBehavior = false;
            this.ListViewPlugins.View = System.Windows.Forms.View.Details;
            // 
            // ColumnHeaderName
            // 
            this.ColumnHeaderName.Text = "プラグイン名";
            this.ColumnHeaderName.Width = 78;
            // 
            // ColumnHeaderVersion
            // 
            this.ColumnHeaderVersion.Text = "バージョン";
            this.ColumnHeaderVersion.Width = 84;
            // 
            // ColumnHeaderDescription
            // 
            this.ColumnHeaderDescription.Text = "説明";
            this.ColumnHeaderDescription.Width = 192;
            // 
            // ButtonOK
            // 
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Location = new System.Drawing.Point(292, 228);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(88, 23);
            this.ButtonOK.TabIndex = 7;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            // 
            // FormAbout
            // 
            this.AcceptButton = this.ButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 263);
            this.Controls.Add(this.PictureBoxIcon);
            this.Controls.Add(this.LabelProduct);
            this.Controls.Add(this.LabelCopyright);
            this.Controls.Add(this.LabelWindows);
            this.Controls.Add(this.LabelDotNet);
            this.Controls.Add(this.LabelPlugins);
            this.Controls.Add(this.ListViewPlugins);
            this.Controls.Add(this.ButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbout";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "バージョン情報";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            ((System.ComponentModel.ISupportInitialize)(this.PictureBoxIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        } // InitializeComponent()
        #endregion
    } // class FormAbout
} // Galbezo.Cherry
