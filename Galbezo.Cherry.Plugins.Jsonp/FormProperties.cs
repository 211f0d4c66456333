/*
 * A modal settings dialog for the plugin's User-Agent and proxy options. The constructor builds
 * the controls, copies each value from the plugin's Parameters into them, and sets which proxy
 * fields are enabled. The two checkbox handlers keep that enabled state in step as the user edits.
 * Clicking OK writes every field back into the same Parameters, while Cancel closes the dialog
 * without writing anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Galbezo.Cherry.Plugins.Jsonp
{
    public class FormProperties : Form
    {
        /// <summary>
        /// The plugin whose Parameters are read when the dialog opens and overwritten on OK.
        /// </summary>
        private PluginMain _pm;

        public FormProperties(PluginMain pm)
        {
            // This must run first, because the controls and the CheckedChanged handlers wired to
            // them exist only after this call.
            InitializeComponent();

            Initialize(pm);
        }

        void Initialize(PluginMain pm)
        {
            _pm = pm;

            TextBoxUserAgent.Text                 = (string)_pm.Parameters["UserAgent"];
            CheckBoxUseProxy.Checked              = (bool)_pm.Parameters["UseProxy"];
            TextBoxProxyHost.Text                 = (string)_pm.Parameters["ProxyHost"];
            NumericTextBoxProxyPort.Text          = ((int)_pm.Parameters["ProxyPort"]).ToString();
            CheckBoxUseProxyAuthentication.Checked = (bool)_pm.Parameters["UseProxyAuth"];
            TextBoxProxyUser.Text                 = (string)_pm.Parameters["ProxyUser"];
            // An unreadable stored password shows as empty.
            TextBoxProxyPassword.Text             = PluginMain.Decrypt((string)_pm.Parameters["ProxyPass"]);

            // 無効化は親から
            OnCheckBoxUseProxyCheckedChanged(this, new EventArgs());
            // Setting Checked above raises CheckedChanged only when the value actually changes, so
            // the proxy handler is called directly just before this. The auth handler runs only
            // with the proxy on, since otherwise it would enable the user and password boxes under
            // a disabled proxy.
            if (CheckBoxUseProxy.Checked)
            {
                OnCheckBoxUseProxyAuthenticationCheckedChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Example: with the proxy off, host, port, the auth checkbox and both credential boxes are
        /// disabled, whatever the auth checkbox holds. With the proxy on and auth off, only host,
        /// port and the auth checkbox are enabled.
        /// </summary>
        void OnCheckBoxUseProxyCheckedChanged(object sender, EventArgs e)
        {
            bool enabled = CheckBoxUseProxy.Checked;
            TextBoxProxyHost.Enabled         = enabled;
            NumericTextBoxProxyPort.Enabled  = enabled;
            CheckBoxUseProxyAuthentication.Enabled = enabled;
            // Auth fields follow their own checkbox only while the proxy is enabled.
            TextBoxProxyUser.Enabled         = enabled ? CheckBoxUseProxyAuthentication.Checked : false;
            TextBoxProxyPassword.Enabled     = enabled ? CheckBoxUseProxyAuthentication.Checked : false;
        }

        /// <summary>
        /// Sets the credential boxes from the auth checkbox alone. The user can toggle that
        /// checkbox only while the proxy is on, because it is disabled otherwise.
        /// </summary>
        void OnCheckBoxUseProxyAuthenticationCheckedChanged(object sender, EventArgs e)
        {
            bool enabled = CheckBoxUseProxyAuthentication.Checked;
            TextBoxProxyUser.Enabled         = enabled;
            TextBoxProxyPassword.Enabled     = enabled;
        }

        /// <summary>
        /// Fields are saved even while disabled, so turning the proxy off still keeps the host,
        /// user and password values in Parameters. ButtonOK's DialogResult closes the dialog after
        /// this handler returns.
        /// </summary>
        private void OnButtonOKClick(object sender, EventArgs e)
        {
            Int32 port;
            _pm.Parameters["UserAgent"]           = TextBoxUserAgent.Text;
            _pm.Parameters["UseProxy"]            = CheckBoxUseProxy.Checked;
            _pm.Parameters["ProxyHost"]           = TextBoxProxyHost.Text;
            // A port that does not parse or is out of range leaves the previous port in place
            // while the other fields are still saved.
            if (Int32.TryParse(NumericTextBoxProxyPort.Text, out port) && 0 < port && port < 65536)
            {
                _pm.Parameters["ProxyPort"]       = port;
            }

            _pm.Parameters["UseProxyAuth"]        = CheckBoxUseProxyAuthentication.Checked;
            _pm.Parameters["ProxyUser"]           = TextBoxProxyUser.Text;
            // Stored encrypted; an empty password is stored as "".
            _pm.Parameters["ProxyPass"]           = PluginMain.Encrypt(TextBoxProxyPassword.Text);
        }

        #region Windows フォーム デザイナで生成されたコード
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label LabelUserAgent;
        private System.Windows.Forms.TextBox TextBoxUserAgent;
        private System.Windows.Forms.GroupBox GroupBoxProxy;
        private System.Windows.Forms.CheckBox CheckBoxUseProxy;
        private System.Windows.Forms.Label LabelProxyHost;
        private System.Windows.Forms.TextBox TextBoxProxyHost;
        private System.Windows.Forms.Label LabelProxyPort;
        private NumericTextBox NumericTextBoxProxyPort;
        private System.Windows.Forms.CheckBox CheckBoxUseProxyAuthentication;
        private System.Windows.Forms.Label LabelProxyUser;
        private System.Windows.Forms.TextBox TextBoxProxyUser;
        private System.Windows.Forms.Label LabelProxyPassword;
        private System.Windows.Forms.TextBox TextBoxProxyPassword;
        private System.Windows.Forms.Button ButtonOK;
        private System.Windows.Forms.Button ButtonCancel;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires the CheckedChanged and Click handlers, and makes ButtonOK and ButtonCancel the
        /// dialog's Enter and Esc buttons.
        /// </summary>
        private void InitializeComponent()
        {
            this.LabelUserAgent = new System.Windows.Forms.Label();
            this.TextBoxUserAgent = new System.Windows.Forms.TextBox();
            this.GroupBoxProxy = new System.Windows.Forms.GroupBox();
            this.CheckBoxUseProxy = new System.Windows.Forms.CheckBox();
            this.LabelProxyHost = new System.Windows.Forms.Label();
            this.TextBoxProxyHost = new System.Windows.Forms.TextBox();
            this.LabelProxyPort = new System.Windows.Forms.Label();
            this.NumericTextBoxProxyPort = new Galbezo.Cherry.Plugins.Jsonp.NumericTextBox();
            this.CheckBoxUseProxyAuthentication = new System.Windows.Forms.CheckBox();
            this.LabelProxyUser = new System.Windows.Forms.Label();
            this.TextBoxProxyUser = new System.Windows.Forms.TextBox();
            this.LabelProxyPassword = new System.Windows.Forms.Label();
            this.TextBoxProxyPassword = new System.Windows.Forms.TextBox();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.GroupBoxProxy.SuspendLayout();
            this.SuspendLayout();
            // 
            // LabelUserAgent
            // 
            this.LabelUserAgent.AutoSize = true;
            this.LabelUserAgent.Location = new System.Drawing.Point(10, 15);
            this.LabelUserAgent.Name = "LabelUserAgent";
            this.LabelUserAgent.Size = new System.Drawing.Size(67, 12);
            this.LabelUserAgent.TabIndex = 0;
            this.LabelUserAgent.Text = "User-Agent:";
            // 
            // TextBoxUserAgent
            // 
            this.TextBoxUserAgent.Location = new System.Drawing.Point(87, 12);
            this.TextBoxUserAgent.Name = "TextBoxUserAgent";
            this.TextBoxUserAgent.Size = new System.Drawing.Size(293, 19);
            this.TextBoxUserAgent.TabIndex = 1;
            // 
            // GroupBoxProxy
            // 
            this.GroupBoxProxy.Controls.Add(this.CheckBoxUseProxy);
            this.GroupBoxProxy.Controls.Add(this.LabelProxyHost);
            this.GroupBoxProxy.Controls.Add(this.TextBoxProxyHost);
            this.GroupBoxProxy.Controls.Add(this.LabelProxyPort);
            this.GroupBoxProxy.Controls.Add(this.NumericTextBoxProxyPort);
            this.GroupBoxProxy.Controls.Add(this.CheckBoxUseProxyAuthentication);
            this.GroupBoxProxy.Controls.Add(this.LabelProxyUser);
            this.GroupBoxProxy.Controls.Add(this.TextBoxProxyUser);
            this.GroupBoxProxy.Controls.Add(this.LabelProxyPassword);
            this.GroupBoxProxy.Controls.Add(this.TextBoxProxyPassword);
            this.GroupBoxProxy.Location = new System.Drawing.Point(12, 37);
            this.GroupBoxProxy.Name = "GroupBoxProxy";
            this.GroupBoxProxy.Size = new System.Drawing.Size(368, 118);
            this.GroupBoxProxy.TabIndex = 2;
            this.GroupBoxProxy.TabStop = false;
            this.GroupBoxProxy.Text = "プロキシ設定";
            // 
            // CheckBoxUseProxy
            // 
            this.CheckBoxUseProxy.AutoSize = true;
            this.CheckBoxUseProxy.Location = new System.Drawing.Point(12, 18);
            this.CheckBoxUseProxy.Name = "CheckBoxUseProxy";
            this.CheckBoxUseProxy.Size = new System.Drawing.Size(158, 16);
            this.CheckBoxUseProxy.TabIndex = 0;
            this.CheckBoxUseProxy.Text = "プロキシ サーバーを使用する";
            this.CheckBoxUseProxy.UseVisualStyleBackColor = true;
            this.CheckBoxUseProxy.CheckedChanged += new System.EventHandler(this.OnCheckBoxUseProxyCheckedChanged);
            // 
            // LabelProxyHost
            // 
            this.LabelProxyHost.AutoSize = true;
            this.LabelProxyHost.Location = new System.Drawing.Point(22, 43);
            this.LabelProxyHost.Name = "LabelProxyHost";
            this.LabelProxyHost.Size = new System.Drawing.Size(43, 12);
            this.LabelProxyHost.TabIndex = 1;
            this.LabelProxyHost.Text = "アドレス:";
            // 
            // TextBoxProxyHost
            // 
            this.TextBoxProxyHost.Location = new System.Drawing.Point(75, 40);
            this.TextBoxProxyHost.Name = "TextBoxProxyHost";
            this.TextBoxProxyHost.Size = new System.Drawing.Size(180, 19);
            this.TextBoxProxyHost.TabIndex = 2;
            // 
            // LabelProxyPort
            // 
            this.LabelProxyPort.AutoSize = true;
            this.LabelProxyPort.Location = new System.Drawing.Point(261, 43);
            this.LabelProxyPort.Name = "LabelProxyPort";
            this.LabelProxyPort.Size = new System.Drawing.Size(35, 12);
            this.LabelProxyPort.TabIndex = 3;
            this.LabelProxyPort.Text = "ポート:";
            // 
            // NumericTextBoxProxyPort
            // 
            this.NumericTextBoxProxyPort.Location = new System.Drawing.Point(302, 40);
            this.NumericTextBoxProxyPort.Name = "NumericTextBoxProxyPort";
            this.NumericTextBoxProxyPort.Size = new System.Drawing.Size(54, 19);
            this.NumericTextBoxProxyPort.TabIndex = 4;
            // 
            // CheckBoxUseProxyAuthentication
            // 
            this.CheckBoxUseProxyAuthentication.AutoSize = true;
            this.CheckBoxUseProxyAuthentication.Location = new System.Drawing.Point(24, 65);
            this.CheckBoxUseProxyAuthentication.Name = "CheckBoxUseProxyAuthentication";
            this.CheckBoxUseProxyAuthentication.Size = new System.Drawing.Size(148, 16);
            this.CheckBoxUseProxyAuthentication.TabIndex = 5;
            this.CheckBoxUseProxyAuthentication.Text = "このプロキシは認証が必要";
            this.CheckBoxUseProxyAuthentication.UseVisualStyleBackColor = true;
            this.CheckBoxUseProxyAuthentication.CheckedChanged += new System.EventHandler(this.OnCheckBoxUseProxyAuthenticationCheckedChanged);
            // 
            // LabelProxyUser
            // 
            this.LabelProxyUser.AutoSize = true;
            this.LabelProxyUser.Location = new System.Drawing.Point(22, 90);
            this.LabelProxyUser.Name = "LabelProxyUser";
            this.LabelProxyUser.Size = new System.Drawing.Size(47, 12);
            this.LabelProxyUser.TabIndex = 6;
            this.LabelProxyUser.Text = "ユーザー:";
            // 
            // TextBoxProxyUser
            // 
            this.TextBoxProxyUser.Location = new System.Drawing.Point(75, 87);
            this.TextBoxProxyUser.Name = "TextBoxProxyUser";
            this.TextBoxProxyUser.Size = new System.Drawing.Size(107, 19);
            this.TextBoxProxyUser.TabIndex = 7;
            // 
            // LabelProxyPassword
            // 
            this.LabelProxyPassword.AutoSize = true;
            this.LabelProxyPassword.Location = new System.Drawing.Point(188, 90);
            this.LabelProxyPassword.Name = "LabelProxyPassword";
            this.LabelProxyPassword.Size = new System.Drawing.Size(54, 12);
            this.LabelProxyPassword.TabIndex = 8;
            this.LabelProxyPassword.Text = "パスワード:";
            // 
            // TextBoxProxyPassword
            // 
            this.TextBoxProxyPassword.Location = new System.Drawing.Point(248, 87);
            this.TextBoxProxyPassword.Name = "TextBoxProxyPassword";
            this.TextBoxProxyPassword.Size = new System.Drawing.Size(108, 19);
            this.TextBoxProxyPassword.TabIndex = 9;
            this.TextBoxProxyPassword.UseSystemPasswordChar = true;
            // 
            // ButtonOK
            // 
            this.ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ButtonOK.Location = new System.Drawing.Point(198, 167);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(88, 23);
            this.ButtonOK.TabIndex = 3;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.OnButtonOKClick);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(292, 167);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(88, 23);
            this.ButtonCancel.TabIndex = 4;
            this.ButtonCancel.Text = "キャンセル";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // FormProperties
            // 
            this.AcceptButton = this.ButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(392, 202);
            this.Controls.Add(this.LabelUserAgent);
            this.Controls.Add(this.TextBoxUserAgent);
            this.Controls.Add(this.GroupBoxProxy);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormProperties";
            this.ShowInTaskbar = false;
            this.Text = "Jsonp プロパティ";
            this.GroupBoxProxy.ResumeLayout(false);
            this.GroupBoxProxy.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
