/*
 * Settings dialog with two tabs: one switches starting the application at Windows logon, the other
 * lists the plugins handed to the constructor and opens a chosen plugin's own property dialog. The
 * constructor builds the controls and then loads the current logon-start state from the system
 * into the check box. A change stays pending, with Apply enabled, until Apply or OK writes it
 * back. The logon-start state lives outside the application: a Startup-folder shortcut when the OS
 * reports version 5.1, or a Task Scheduler task named by _task_name when the major version is 6.
 * The query, create and delete methods all branch the same way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Galbezo.Cherry.Plugins;

namespace Galbezo.Cherry
{
    public class FormConfig : Form
    {
        public FormConfig(List<IPlugin> plugins)
        {
            InitializeComponent();

            // Must run after InitializeComponent, because Initialize reads and writes controls
            // that only exist once it has created them.
            Initialize(plugins);
        }

        /// <summary>
        /// アプリケーションの環境を初期化します。
        /// </summary>
        /// <param name="plugins">プラグインのリスト。</param>
        private void Initialize(List<IPlugin> plugins)
        {
            // Setting Checked to true raises CheckedChanged, which enables Apply, so disabling
            // Apply has to come after this line for the dialog to open with nothing pending.
            // QueryStartupTask throws ApplicationException for OS versions other than 5.1 and 6.x,
            // and that exception leaves the constructor.
            CheckBoxRunStartup.Checked = QueryStartupTask();

            // 適用ボタンを無効化。
            ButtonApply.Enabled = false;

            // プラグイン リストを設定し、リスト ビューに追加する。
            _plugins = plugins;
            // BeginUpdate and EndUpdate stop the list view redrawing for each added row.
            ListViewPlugins.BeginUpdate();
            foreach (IPlugin plugin in _plugins)
            {
                // Each row fills the name, version and description columns in header order. Tag
                // keeps the plugin object so that OpenProperties can get it back from the selected
                // row.
                ListViewItem item = new ListViewItem(plugin.Name);
                item.SubItems.Add(plugin.Version.ToString());
                item.SubItems.Add(plugin.Description);
                item.Tag = plugin;
                ListViewPlugins.Items.Add(item);
            }
            ListViewPlugins.EndUpdate();
        }

        /// <summary>
        /// Run at Startup チェック ボックスのチェック状態が変化したときに発生します。
        /// このイベントは、適用ボタンを有効にします。
        /// </summary>
        /// <param name="sender">イベントの送信先。</param>
        /// <param name="e">イベント データを含む System.EventArgs。</param>
        private void OnCheckBoxRunStartupCheckedChanged(
            object sender,
            EventArgs e)
        {
            // Any toggle enables Apply, even one back to the value that was loaded.
            ButtonApply.Enabled = true;
        }

        /// <summary>
        /// プラグイン一覧のアイテムがダブルクリックされたときに発生します。
        /// </summary>
        /// <param name="sender">イベントの送信先。</param>
        /// <param name="e">イベント データを含む System.EventArgs。</param>
        private void OnListViewPluginsDoubleClick(object sender, EventArgs e)
        {
            OpenProperties();
        }

        /// <summary>
        /// プラグイン一覧の選択アイテムが変更されたときに発生します。
        /// このイベントは、プロパティ ボタンの状態を更新します。
        /// </summary>
        /// <param name="sender">イベントの送信先。</param>
        /// <param name="e">イベント データを含む System.EventArgs。</param>
        private void OnListViewPluginsSelectedIndexChanged(
            object sender,
            EventArgs e)
        {
            // MultiSelect is false, so the count is 0 or 1, and the button is enabled exactly
            // while a row is selected.
            ButtonOpenProperties.Enabled = (0 < ListViewPlugins.SelectedIndices.Count);
        }

        /// <summary>
        /// プロパティ ボタンがクリックされたときに発生します。
        /// このイベントは、選択されたプラグインのプロパティ ダイアログ ボックスを表示します。
        /// </summary>
        /// <param name="sender">イベントの送信先。</param>
        /// <param name="e">イベント データを含む System.EventArgs。</param>
        private void OnButtonOpenPropertiesClick(object sender, EventArgs e)
        {
            OpenProperties();
        }

        /// <summary>
        /// 適用ボタンがクリックされたときに発生します。
        /// </summary>
        /// <param name="sender">イベントの送信先。</param>
        /// <param name="e">イベント データを含む System.EventArgs。</param>
        private void OnButtonApplyClick(
            object sender,
            EventArgs e)
        {
            // Writes the check box state to the system. On version 6, creation uses
            // create-or-update, so applying repeatedly replaces the task instead of failing.
            if (CheckBoxRunStartup.Checked)
            {
                CreateStartupTask();
            }
            else
            {
                DeleteStartupTask();
            }

            // 適用ボタンを無効化。
            ButtonApply.Enabled = false;
        }

        /// <summary>
        /// プラグインのプロパティ ダイアログ ボックスを開きます。
        /// </summary>
        private void OpenProperties()
        {
            // Double-clicking empty space leaves nothing selected, so nothing happens.
            if (0 < ListViewPlugins.SelectedItems.Count)
            {
                IPlugin plugin = ListViewPlugins.SelectedItems[0].Tag as IPlugin;
                try
                {
                    // A plugin without a property dialog signals this by throwing
                    // NotImplementedException, which is shown as an information message. Any other
                    // exception propagates.
                    plugin.OpenProperties();
                }
                catch (NotImplementedException)
                {
                    MessageBox.Show(
                        "このプラグインには、プロパティ ダイアログ ボックスはありません。",
                        Application.ProductName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// ログオン時にアプリケーションを起動する設定が有効になっているか調べます。
        /// </summary>
        /// <returns>ログオン時にアプリケーションを起動する設定が有効の場合、true。それ以外の場合、false。</returns>
        private bool QueryStartupTask()
        {
            OperatingSystem os = Environment.OSVersion;
            
            // The Startup-folder shortcut is used only for major 5 with minor 1; any other version
            // 5 falls through to the final throw.
            if (os.Version.Major == 5 && os.Version.Minor == 1)
            {
                // Windows XP
                // スタートアップ フォルダーにショートカットが存在するか調べて返す。
                string startup_link = Path.Combine(
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.Startup),
                            string.Format(
                                "{0}.lnk",
                                    Application.ProductName));

                // The setting counts as enabled when the ProductName.lnk file exists in the
                // current user's Startup folder; its target is not checked.
                return File.Exists(startup_link);
            }
            else if (os.Version.Major == 6)
            {
                // Windows Vista 以降
                // タスク スケジューラー サービスで設定されているか直接問い合わせて返す。
                TaskScheduler.ITaskService service =
                    new TaskScheduler.TaskSchedulerClass();
                // Connect with all-null arguments connects to the local Task Scheduler as the
                // current user.
                service.Connect(null, null, null, null);
                try
                {
                    // The leading backslash makes the path absolute from the scheduler root. It
                    // names the same folder that CreateStartupTask builds relative to the root
                    // folder object.
                    string folder_name = string.Format(
                        "\\{0}\\{1}",
                        Application.CompanyName,
                        Application.ProductName);

                    TaskScheduler.ITaskFolder folder = service.GetFolder(folder_name);
                    TaskScheduler.IRegisteredTask task = folder.GetTask(_task_name);
                    // Returns the task's Enabled flag, so a task that is registered but disabled
                    // reads as off.
                    return task.Enabled;
                }
                catch (DirectoryNotFoundException)
                {
                    // Missing folders and missing tasks both reach here as one of these two
                    // exceptions, and both are treated as not registered.
                    return false;
                }
                catch (FileNotFoundException)
                {
                    return false;
                }
            }
            else
            {
                // Any OS version outside the two supported branches ends here.
                throw new ApplicationException();
            }
        }

        /// <summary>
        /// ログオン時にアプリケーションを起動する設定を有効にします。
        /// </summary>
        private void CreateStartupTask()
        {
            OperatingSystem os = Environment.OSVersion;

            if (os.Version.Major == 5 && os.Version.Minor == 1)
            {
                // Windows XP
                // スタートアップ フォルダーに実行ファイルのショートカットを作成する。
                string startup_link = Path.Combine(
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.Startup),
                            string.Format(
                                "{0}.lnk",
                                    Application.ProductName));

                // The WSH shell object builds the shortcut in memory; the .lnk file is written
                // only when Save is called.
                IWshRuntimeLibrary.IWshShell shell =
                    new IWshRuntimeLibrary.WshShellClass();

                IWshRuntimeLibrary.IWshShortcut shortcut =
                    shell.CreateShortcut(startup_link) as IWshRuntimeLibrary.IWshShortcut;

                // The shortcut points at the executable path of the running process.
                shortcut.TargetPath = Application.ExecutablePath;
                shortcut.Save();
            }
            else if (os.Version.Major == 6)
            {
                // Windows Vista 以降
                // タスク スケジューラー サービスにタスクを登録する。
                TaskScheduler.ITaskService service = new TaskScheduler.TaskSchedulerClass();
                service.Connect(null, null, null, null);
                // The folder is looked up relative to the root folder here, so the name below has
                // no leading backslash.
                TaskScheduler.ITaskFolder root = service.GetFolder("\\");
                string folder_name = string.Format(
                        "{0}\\{1}",
                        Application.CompanyName,
                        Application.ProductName);

                TaskScheduler.ITaskFolder folder;
                try
                {
                    // Either exception means the folder is missing, and the folder is then created
                    // with the security descriptor shown. An existing folder keeps the permissions
                    // it already has.
                    folder = root.GetFolder(folder_name);
                }
                catch (DirectoryNotFoundException)
                {
                    // フォルダが存在しない場合は作成。
                    // フォルダアクセス権 : システム, Administrators
                    const string folder_sddl = "D:(A;;FA;;;BA)(A;;FA;;;SY)";
                    folder = root.CreateFolder(folder_name, folder_sddl);
                }
                catch (FileNotFoundException)
                {
                    // フォルダが存在しない場合は作成。
                    // フォルダアクセス権 : システム, Administrators
                    const string folder_sddl = "D:(A;;FA;;;BA)(A;;FA;;;SY)";
                    folder = root.CreateFolder(folder_name, folder_sddl);
                }

                // Flags for NewTask must be 0.
                TaskScheduler.ITaskDefinition task_def = service.NewTask(0);
                task_def.RegistrationInfo.Author = Application.CompanyName;
                // The escaped T appears as a literal separator between the date and the time in
                // the registration date.
                task_def.RegistrationInfo.Date = DateTime.Now.ToString("yyyy-MM-dd\\THH:mm:ss.fffffff");
                // The task runs the program with the highest privileges available to the logged-on
                // user.
                task_def.Principal.RunLevel = TaskScheduler._TASK_RUNLEVEL.TASK_RUNLEVEL_HIGHEST;
                // The program may start on battery power, and the scheduler will not force-kill
                // it.
                task_def.Settings.DisallowStartIfOnBatteries = false;
                task_def.Settings.AllowHardTerminate = false;
                // A logon start that was missed runs as soon as the scheduler can run it.
                task_def.Settings.StartWhenAvailable = true;
                // A zero-length ISO 8601 duration means the task has no execution time limit.
                task_def.Settings.ExecutionTimeLimit = "PT0S";

                // ログオン時にトリガー。
                task_def.Triggers.Create(TaskScheduler._TASK_TRIGGER_TYPE2.TASK_TRIGGER_LOGON);

                // 実行ファイルを実行。
                TaskScheduler.IExecAction action =
                    (TaskScheduler.IExecAction)task_def.Actions.Create(TaskScheduler._TASK_ACTION_TYPE.TASK_ACTION_EXEC);
                // The action launches the executable path of the running process.
                action.Path = Application.ExecutablePath;

                // With TASK_CREATE_OR_UPDATE, a task of the same name is replaced. The null user
                // and password together with the interactive-token logon type run the task in the
                // logged-on user's session.
                folder.RegisterTaskDefinition(
                    _task_name,
                    task_def,
                    (int)TaskScheduler._TASK_CREATION.TASK_CREATE_OR_UPDATE,
                    null,
                    null,
                    TaskScheduler._TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN,
                    null);
            }
        }

        /// <summary>
        /// ログオン時にアプリケーションを起動する設定を無効にします。
        /// </summary>
        private void DeleteStartupTask()
        {
            OperatingSystem os = Environment.OSVersion;

            if (os.Version.Major == 5 && os.Version.Minor == 1)
            {
                // Windows XP
                // スタートアップ フォルダーから実行ファイルのショートカットを削除する。
                string startup_link = Path.Combine(
                    Environment.GetFolderPath(
                        Environment.SpecialFolder.Startup),
                            string.Format(
                                "{0}.lnk",
                                    Application.ProductName));

                // File.Delete does not throw when the file does not exist, so switching off an
                // absent shortcut is a no-op.
                File.Delete(startup_link);
            }
            else if (os.Version.Major == 6)
            {
                // Windows Vista 以降
                // タスク スケジューラー サービスからタスクを削除する。
                TaskScheduler.ITaskService service =
                    new TaskScheduler.TaskSchedulerClass();
                service.Connect(null, null, null, null);
                try
                {
                    string folder_name = string.Format(
                        "\\{0}\\{1}",
                        Application.CompanyName,
                        Application.ProductName);

                    TaskScheduler.ITaskFolder folder = service.GetFolder(folder_name);
                    // If the folder or the task is missing, one of the exceptions below is caught
                    // and ignored, so deleting is a no-op when nothing is registered.
                    folder.DeleteTask(_task_name, 0);
                }
                catch (DirectoryNotFoundException)
                {
                }
                catch (FileNotFoundException)
                {
                }
            }
        }

        /// <summary>
        /// OK ボタンがクリックされたときに発生します。
        /// </summary>
        /// <param name="sender">イベントの送信先。</param>
        /// <param name="e">イベント データを含む System.EventArgs。</param>
        private void OnButtonOKClick(object sender, EventArgs e)
        {
            // Pending changes are applied only if Apply is enabled. The button's DialogResult of
            // OK then closes the dialog after this handler returns.
            if (ButtonApply.Enabled)
            {
                OnButtonApplyClick(sender, e);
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

        /// <summary>
        /// Builds the controls and wires their events. Apply and Properties start disabled.
        /// AcceptButton and CancelButton map Enter to OK and Esc to Cancel, and Cancel closes the
        /// dialog without applying anything.
        /// </summary>
        private void InitializeComponent()
        {
            this.TabControlConfig = new System.Windows.Forms.TabControl();
            this.TabPageGeneral = new System.Windows.Forms.TabPage();
            this.GroupBoxRunStartup = new System.Windows.Forms.GroupBox();
            this.CheckBoxRunStartup = new System.Windows.Forms.CheckBox();
            this.TabPagePlugins = new System.Windows.Forms.TabPage();
            this.ButtonOpenProperties = new System.Windows.Forms.Button();
            this.ListViewPlugins = new System.Windows.Forms.ListView();
            this.ColumnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderVersion = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDescription = new System.Windows.Forms.ColumnHeader();
            this.ButtonOK = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.ButtonApply = new System.Windows.Forms.Button();
            this.TabControlConfig.SuspendLayout();
            this.TabPageGeneral.SuspendLayout();
            this.GroupBoxRunStartup.SuspendLayout();
            this.TabPagePlugins.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabControlConfig
            // 
            this.TabControlConfig.Controls.Add(this.TabPageGeneral);
            this.TabControlConfig.Controls.Add(this.TabPagePlugins);
            this.TabControlConfig.Location = new System.Drawing.Point(6, 6);
            this.TabControlConfig.Name = "TabControlConfig";
            this.TabControlConfig.SelectedIndex = 0;
            this.TabControlConfig.Size = new System.Drawing.Size(380, 325);
            this.TabControlConfig.TabIndex = 0;
            // 
            // TabPageGeneral
            // 
            this.TabPageGeneral.Controls.Add(this.GroupBoxRunStartup);
            this.TabPageGeneral.Location = new System.Drawing.Point(4, 22);
            this.TabPageGeneral.Name = "TabPageGeneral";
            this.TabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.TabPageGeneral.Size = new System.Drawing.Size(372, 299);
            this.TabPageGeneral.TabIndex = 0;
            this.TabPageGeneral.Text = "全般";
            this.TabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // GroupBoxRunStartup
            // 
            this.GroupBoxRunStartup.Controls.Add(this.CheckBoxRunStartup);
            this.GroupBoxRunStartup.Location = new System.Drawing.Point(6, 6);
            this.GroupBoxRunStartup.Name = "GroupBoxRunStartup";
            this.GroupBoxRunStartup.Size = new System.Drawing.Size(360, 44);
            this.GroupBoxRunStartup.TabIndex = 0;
            this.GroupBoxRunStartup.TabStop = false;
            this.GroupBoxRunStartup.Text = "自動起動";
            // 
            // CheckBoxRunStartup
            // 
            this.CheckBoxRunStartup.AutoSize = true;
            this.CheckBoxRunStartup.Location = new System.Drawing.Point(6, 18);
            this.CheckBoxRunStartup.Name = "CheckBoxRunStartup";
            this.CheckBoxRunStartup.Size = new System.Drawing.Size(243, 16);
            this.CheckBoxRunStartup.TabIndex = 0;
            this.CheckBoxRunStartup.Text = "Windows へのログオン時に Cherry を実行する";
            this.CheckBoxRunStartup.UseVisualStyleBackColor = true;
            this.CheckBoxRunStartup.CheckedChanged += new System.EventHandler(this.OnCheckBoxRunStartupCheckedChanged);
            // 
            // TabPagePlugins
            // 
            this.TabPagePlugins.Controls.Add(this.ButtonOpenProperties);
            this.TabPagePlugins.Controls.Add(this.ListViewPlugins);
            this.TabPagePlugins.Location = new System.Drawing.Point(4, 22);
            this.TabPagePlugins.Name = "TabPagePlugins";
            this.TabPagePlugins.Padding = new System.Windows.Forms.Padding(3);
            this.TabPagePlugins.Size = new System.Drawing.Size(372, 299);
            this.TabPagePlugins.TabIndex = 1;
            this.TabPagePlugins.Text = "プラグイン";
            this.TabPagePlugins.UseVisualStyleBackColor = true;
            // 
            // ButtonOpenProperties
            // 
            this.ButtonOpenProperties.Enabled = false;
            this.ButtonOpenProperties.Location = new System.Drawing.Point(278, 271);
            this.ButtonOpenProperties.Name = "ButtonOpenProperties";
            this.ButtonOpenProperties.Size = new System.Drawing.Size(88, 23);
            this.ButtonOpenProperties.TabIndex = 1;
            this.ButtonOpenProperties.Text = "プロパティ(&P)";
            this.ButtonOpenProperties.UseVisualStyleBackColor = true;
            this.ButtonOpenProperties.Click += new System.EventHandler(this.OnButtonOpenPropertiesClick);
            // 
            // ListViewPlugins
            // 
            this.ListViewPlugins.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ColumnHeaderName,
            this.ColumnHeaderVersion,
            this.ColumnHeaderDescription});
            this.ListViewPlugins.FullRowSelect = true;
            this.ListViewPlugins.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.ListViewPlugins.Location = new System.Drawing.Point(6, 6);
            this.ListViewPlugins.MultiSelect = false;
            this.ListViewPlugins.Name = "ListViewPlugins";
            this.ListViewPlugins.Size = new System.Drawing.Size(360, 259);
            this.ListViewPlugins.TabIndex = 0;
            this.ListViewPlugins.UseCompatibleStateImageBehavior = false;
            this.ListViewPlugins.View = System.Windows.Forms.View.Details;
            this.ListViewPlugins.SelectedIndexChanged += new System.EventHandler(this.OnListViewPluginsSelectedIndexChanged);
            this.ListViewPlugins.DoubleClick += new System.EventHandler(this.OnListViewPluginsDoubleClick);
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
            this.ButtonOK.Location = new System.Drawing.Point(110, 337);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Size = new System.Drawing.Size(88, 23);
            this.ButtonOK.TabIndex = 1;
            this.ButtonOK.Text = "OK";
            this.ButtonOK.UseVisualStyleBackColor = true;
            this.ButtonOK.Click += new System.EventHandler(this.OnButtonOKClick);
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(204, 337);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(88, 23);
            this.ButtonCancel.TabIndex = 2;
            this.ButtonCancel.Text = "キャンセル";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // ButtonApply
            // 
            this.ButtonApply.Enabled = false;
            this.ButtonApply.Location = new System.Drawing.Point(298, 337);
            this.ButtonApply.Name = "ButtonApply";
            this.ButtonApply.Size = new System.Drawing.Size(88, 23);
            this.ButtonApply.TabIndex = 3;
            this.ButtonApply.Text = "適用(&A)";
            this.ButtonApply.UseVisualStyleBackColor = true;
            this.ButtonApply.Click += new System.EventHandler(this.OnButtonApplyClick);
            // 
            // FormConfig
            // 
            this.AcceptButton = this.ButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(392, 366);
            this.Controls.Add(this.TabControlConfig);
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.ButtonApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormConfig";
            this.ShowInTaskbar = false;
            this.Text = "設定";
            this.TabControlConfig.ResumeLayout(false);
            this.TabPageGeneral.ResumeLayout(false);
            this.GroupBoxRunStartup.ResumeLayout(false);
            this.GroupBoxRunStartup.PerformLayout();
            this.TabPagePlugins.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private IContainer components;

        private TabControl TabControlConfig;
        private TabPage TabPageGeneral;
        private GroupBox GroupBoxRunStartup;
        private CheckBox CheckBoxRunStartup;
        private TabPage TabPagePlugins;
        private ListView ListViewPlugins;
        private ColumnHeader ColumnHeaderName;
        private ColumnHeader ColumnHeaderVersion;
        private ColumnHeader ColumnHeaderDescription;
        private Button ButtonOpenProperties;

        private Button ButtonOK;
        private Button ButtonCancel;
        private Button ButtonApply;

        /// <summary>
        /// The one task name shared by the query, create and delete paths; all three look in the
        /// same CompanyName\ProductName folder.
        /// </summary>
        private static readonly string _task_name = "Run at Startup";
        /// <summary>
        /// The list passed to the constructor; the Tag of each list view row refers to an object in
        /// it.
        /// </summary>
        private List<IPlugin> _plugins;
    }
}
