using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using Galbezo.Cherry.Plugins;
using Timer = System.Threading.Timer;

namespace Galbezo.Cherry
{
	/// <summary>
	/// メインフォーム
	/// </summary>
	public partial class FormMain : Form
	{


		/// <summary>
		/// SetLocalTime API
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "SetLocalTime", SetLastError = true)]
		private static extern bool _SetLocalTime(ref _SYSTEMTIME lpSystemTime);


		/// <summary>
		/// SYSTEMTIME 構造体
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 2)]
		private struct _SYSTEMTIME
		{
			/// <summary>
			/// 年
			/// </summary>
			public ushort wYear;
			/// <summary>
			/// 月
			/// </summary>
			public ushort wMonth;
			/// <summary>
			/// 曜日
			/// </summary>
			public ushort wDayOfWeek;
			/// <summary>
			/// 日
			/// </summary>
			public ushort wDay;
			/// <summary>
			/// 時
			/// </summary>
			public ushort wHour;
			/// <summary>
			/// 分
			/// </summary>
			public ushort wMinute;
			/// <summary>
			/// 秒
			/// </summary>
			public ushort wSecond;
			/// <summary>
			/// ミリ秒
			/// </summary>
			public ushort wMilliseconds;
		}


		/// <summary>
		/// 同期待機中テキスト
		/// </summary>
		private static readonly string _online = "オンライン(&O)";


		/// <summary>
		/// 同期実行中テキスト
		/// </summary>
		private static readonly string _offline = "オフライン(&O)";


		/// <summary>
		/// 同期待機中アイコン
		/// </summary>
		private static readonly Icon _icon_offline = new Icon(typeof(FormMain), "Icons.offline.ico");


		/// <summary>
		/// 同期実行中アイコン
		/// </summary>
		private static readonly Icon _icon_online = new Icon(typeof(FormMain), "Icons.online.ico");


		/// <summary>
		/// 同期間隔タイマー
		/// </summary>
		private Timer _timer_sync;


		/// <summary>
		/// 終了タイマー
		/// </summary>
		private Timer _timer_exit;


		/// <summary>
		/// プラグインのリスト
		/// </summary>
		private List<IPlugin> _plugins;


		/// <summary>
		/// メインフォームを構築する
		/// </summary>
		public FormMain()
		{
			InitializeComponent();

			Initialize();
		}

#region アプリケーションの初期化
		/// <summary>
		/// アプリケーションを初期化する
		/// </summary>
		private void Initialize()
		{
			_plugins = new List<IPlugin>();
			_timer_sync = new Timer(OnTimerSyncTick);
			_timer_exit = null;

			Hello();

			FindPlugins();

			LoadConfig();
		}


		/// <summary>
		/// アプリケーションを紹介する
		/// </summary>
		private void Hello()
		{
			FileVersionInfo info;

			info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);

			AddLog(string.Format("{0} v{1}", Application.ProductName, Application.ProductVersion));
			AddLog(info.LegalCopyright);
		}


		/// <summary>
		/// プラグインを見つける
		/// </summary>
		private void FindPlugins()
		{
			try
			{
				List<PluginInfo> pis;

				pis = PluginInfo.FindPlugins("Plugins");
				if(pis.Count == 0)
				{
					AddLog("プラグインは見つかりませんでした。");
				}

				foreach(PluginInfo i in pis)
				{
					// A plugin that fails here is logged, and the others are still loaded.
					try
					{
						IPlugin plugin;

						plugin = (IPlugin)i.CreateInstance();
						plugin.Log += OnPluginLog;

						_plugins.Add(plugin);

						AddLog(string.Format("{0} プラグインが見つかりました。[{1}]", plugin.Name, plugin.Version));
					}
					catch(Exception e)
					{
						AddLog(string.Format("Error: {0}", e.Message));
					}
				}
			}
			catch(Exception)
			{
				AddLog("プラグインは見つかりませんでした。");
			}
		}


		/// <summary>
		/// アプリケーションの設定を読み込む
		/// </summary>
		private void LoadConfig()
		{
			string key_format;
			string key;
			string uri;
			int sync_interval;
			int response_timeout;
			int delay_threshold;

			SuspendLayout();

			if(AppSettings.Default["Uri"] != null)
			{
				uri = (string)AppSettings.Default["Uri"];
				ComboBoxUris.Text = uri;
				if(!ComboBoxUris.Items.Contains(uri))
				{
					// A saved URI that is not among the presets is appended, so it can be selected
					// again.
					ComboBoxUris.SelectedIndex = ComboBoxUris.Items.Add(uri);
				}
			}
			if(AppSettings.Default["SyncAtStart"] != null)
			{
				CheckBoxSyncAtStart.Checked = (bool)AppSettings.Default["SyncAtStart"];
			}
			if(AppSettings.Default["ResideAfterSync"] != null)
			{
				CheckBoxResideAfterSync.Checked = (bool)AppSettings.Default["ResideAfterSync"];
			}
			if(AppSettings.Default["SyncInterval"] != null)
			{
				sync_interval = (int)AppSettings.Default["SyncInterval"];
				// Out-of-range stored values are ignored, because assigning them to
				// NumericUpDown.Value would throw. The designer default stays in that case.
				if(sync_interval >= NumericUpDownSyncInterval.Minimum && sync_interval <= NumericUpDownSyncInterval.Maximum)
				{
					NumericUpDownSyncInterval.Value = sync_interval;
				}
			}
			if(AppSettings.Default["ResponseTimeout"] != null)
			{
				response_timeout = (int)AppSettings.Default["ResponseTimeout"];
				if(response_timeout >= NumericUpDownResponseTimeout.Minimum && response_timeout <= NumericUpDownResponseTimeout.Maximum)
				{
					NumericUpDownResponseTimeout.Value = response_timeout;
				}
			}
			if(AppSettings.Default["DelayThreshold"] != null)
			{
				delay_threshold = (int)AppSettings.Default["DelayThreshold"];
				if(delay_threshold >= NumericUpDownDelayThreshold.Minimum && delay_threshold <= NumericUpDownDelayThreshold.Maximum)
				{
					NumericUpDownDelayThreshold.Value = delay_threshold;
				}
			}
			foreach(IPlugin i in _plugins)
			{
				key_format = string.Format("{0}.", i.Name);
				foreach(KeyValuePair<string, object> j in AppSettings.Default.Items)
				{
					// Settings saved as "<plugin name>.<key>" are handed back to that plugin under
					// <key>. A bare "<plugin name>." key with nothing after the dot is skipped.
					if(j.Key.StartsWith(key_format) && j.Key.Length > key_format.Length)
					{
						key = j.Key.Substring(key_format.Length);
						i.Parameters[key] = j.Value;
					}
				}
			}

			ResumeLayout(false);

			// This runs after all settings and plugin parameters are loaded, so the first sync
			// uses the restored URI and limits.
			if(CheckBoxSyncAtStart.Checked)
			{
				OnButtonSyncClick(this, EventArgs.Empty);
			}
		}
#endregion

#region イベントハンドラ
		/// <summary>
		/// 設定ダイアログを開く
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnToolStripMenuItemMainOpenConfigClick(object sender, EventArgs e)
		{
			Form f;

			f = new FormConfig(_plugins);
			f.ShowDialog(this);
			f.Dispose();
		}


		/// <summary>
		/// アプリケーションを終了する
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnToolStripMenuItemMainExitClick(object sender, EventArgs e)
		{
			Exit();
		}


		/// <summary>
		/// オンラインヘルプを表示する
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void ToolStripMenuItemMainOnlineHelpClick(object sender, EventArgs e)
		{
			string[] version;

			// This assumes ProductVersion has at least two dot-separated parts, such as "1.2.x",
			// which map to the manual path "1.2".
			version = Application.ProductVersion.Split('.');

			Process.Start(string.Format("http://www.vendor.example/products/cherry/manual/{0}.{1}/", version[0], version[1]));
		}


		/// <summary>
		/// バージョン情報を開く
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnToolStripMenuItemMainAboutClick(object sender, EventArgs e)
		{
			Form f;

			f = new FormAbout(_plugins);
			f.ShowDialog(this);
		}


		/// <summary>
		/// メインウィンドウを開く
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnNotifyIconMainDoubleClick(object sender, EventArgs e)
		{
			Open();
		}


		/// <summary>
		/// メインウィンドウを開く
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnToolStripMenuItemMainPopupOpenClick(object sender, EventArgs e)
		{
			Open();
		}


		/// <summary>
		/// 同期実行を開始する
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnToolStripMenuItemMainPopupSyncClick(object sender, EventArgs e)
		{
			OnButtonSyncClick(this, EventArgs.Empty);
		}


		/// <summary>
		/// アプリケーションを終了する
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnToolStripMenuItemMainPopupExitClick(object sender, EventArgs e)
		{
			Exit();
		}


		/// <summary>
		/// ログをクリップボードへコピーする
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnToolStripMenuItemLogPopupCopyToClipboardClick(object sender, EventArgs e)
		{
			StringBuilder sb;

			sb = new StringBuilder();
			for(int i = 0; i < ListBoxLog.Items.Count; i++)
			{
				sb.Append(ListBoxLog.Items[i]);
				sb.Append("\n");
			}

			Clipboard.SetText(sb.ToString());
		}


		/// <summary>
		/// 同期タイマー Tick イベント
		/// </summary>
		/// <param name="state">状態</param>
		private void OnTimerSyncTick(object state)
		{
			// メインスレッドで実行
			ControlInvoke(this, new MethodInvoker(delegate()
			{
				Sync();
			}));
		}


		/// <summary>
		/// 終了タイマー Tick イベント
		/// </summary>
		/// <param name="state">状態</param>
		private void OnTimerExitTick(object state)
		{
			// The timer disposes itself first, so the one-shot timer is released whichever branch
			// runs below.
			_timer_exit.Dispose();

			if(!CheckBoxResideAfterSync.Checked)
			{
				ControlInvoke(this, new MethodInvoker(delegate()
				{
					Exit();
				}));
			}
			else
			{
				AddLog("終了をキャンセルしました。");

				int i;

				i = SyncInterval;
				// When the user chose to stay resident during the countdown, interval syncing
				// restarts here, with the first tick one full interval from now.
				_timer_sync.Change(i, i);
			}
		}


		/// <summary>
		/// 同期実行後に常駐動作するオプションのチェックボックス Checked 変更時イベント
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnCheckBoxResideAfterSyncCheckedChanged(object sender, EventArgs e)
		{
			bool checked_state;

			checked_state = CheckBoxResideAfterSync.Checked;

			NumericUpDownSyncInterval.Enabled = checked_state;
			LabelSyncInterval.Enabled = checked_state;
		}


		/// <summary>
		/// 何分毎に同期実行するかのアップダウンコントロール Value 変更時イベント
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnNumericUpDownSyncIntervalValueChanged(object sender, EventArgs e)
		{
			if(IsOnline && CheckBoxResideAfterSync.Checked)
			{
				int i;

				i = SyncInterval;
				_timer_sync.Change(i, i);
			}
		}


		/// <summary>
		/// オンライン/オフラインボタン Click イベント
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnButtonSyncClick(object sender, EventArgs e)
		{
			if(!IsOnline)
			{
				int i;

				AddLog("時刻調整を開始します。");

				i = CheckBoxResideAfterSync.Checked ? SyncInterval : Timeout.Infinite;
				// A due time of 0 syncs right away. An infinite period means one sync only when not
				// resident; otherwise it repeats every SyncInterval milliseconds.
				_timer_sync.Change(0, i);
			}
			else
			{
				Thread t;

				// Sync stores the worker thread in ButtonSync.Tag, and this is the only way to
				// reach it for aborting. PluginSync swallows ThreadAbortException, so the abort
				// ends it quietly.
				t = ButtonSync.Tag as Thread;
				if(t != null && t.IsAlive)
				{
					t.Abort();
				}

				AddLog("時刻調整を終了しました。");
				ButtonSync.Text = _online;
				ToolStripMenuItemMainPopupSync.Checked = false;
				NotifyIconMain.Icon = _icon_offline;
				NotifyIconMain.Text = string.Format("{0} - オフライン", Application.ProductName);
				// Both values are infinite, which stops further ticks. A callback that is already
				// running still finishes.
				_timer_sync.Change(Timeout.Infinite, Timeout.Infinite);
			}
		}


		/// <summary>
		/// プラグインのログメッセージハンドラ
		/// </summary>
		/// <param name="sender">送信元</param>
		/// <param name="e">ログ引数</param>
		private void OnPluginLog(object sender, LogEventArgs e)
		{
			IPlugin plugin;
			string[] messages;

			plugin = (IPlugin)sender;
			// Trailing whitespace is trimmed first, so a message that ends with a newline does not
			// log an empty line. Each remaining line is prefixed with the plugin name.
			messages = e.Message.TrimEnd().Split('\n');
			for(int i = 0; i < messages.Length; i++)
			{
				AddLog(string.Format("[{0}] {1}", plugin.Name, messages[i]));
			}
		}


		/// <summary>
		/// メインウィンドウを閉じる
		/// フォームを閉じずに実行中を最小化するために、最小化されている時に閉じるだけ
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnButtonCloseClick(object sender, EventArgs e)
		{
			WindowState = FormWindowState.Minimized;
		}


		/// <summary>
		/// アプリケーションを終了する
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnButtonExitClick(object sender, EventArgs e)
		{
			Exit();
		}


		/// <summary>
		/// 実行中でも終了できるようにフォームを閉じる時に FormClosing イベントハンドラをフックしておく
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// A close from Application.Exit already came through Exit. Skipping it here avoids
			// saving the settings a second time.
			if(e.CloseReason != CloseReason.ApplicationExitCall)
			{
				Exit();
			}
		}


		/// <summary>
		/// 最小化されるとき隠す
		/// </summary>
		/// <param name="sender">自身</param>
		/// <param name="e">イベント引数</param>
		private void OnSizeChanged(object sender, EventArgs e)
		{
			if(WindowState == FormWindowState.Minimized)
			{
				Hide();
			}
		}
#endregion

#region ヘルパーメソッド
		/// <summary>
		/// 設定値
		/// </summary>
		private int SyncInterval
		{
			get
			{
				// This converts minutes to milliseconds for Timer.Change. For example, the default
				// of 10 gives 600000, and the maximum of 999 gives 59940000, which fits in an int.
				return (int)NumericUpDownSyncInterval.Value * (60 * 1000);
			}
		}


		/// <summary>
		/// オンラインか (同期実行が実行中か待機中か)
		/// </summary>
		private bool IsOnline
		{
			get
			{
				// The online state lives only in the button caption. Because of that, the text set
				// in Sync and in OnButtonSyncClick must stay equal to _offline and _online.
				return ButtonSync.Text == _offline;
			}
		}


		/// <summary>
		/// 開く
		/// </summary>
		private void Open()
		{
			Show();

			if(WindowState == FormWindowState.Minimized)
			{
				// 最小化状態は解除
				WindowState = FormWindowState.Normal;
			}
			Activate();
		}


		/// <summary>
		/// アプリケーションを終了する
		/// </summary>
		private void Exit()
		{
			SaveConfig();
			// The tray icon is hidden before exiting so it does not linger in the notification
			// area after the process ends.
			NotifyIconMain.Visible = false;
			Application.Exit();
		}


		/// <summary>
		/// アプリケーションの設定を保存する
		/// </summary>
		private void SaveConfig()
		{
			string key;

			AppSettings.Default["Uri"] = ComboBoxUris.Text;
			AppSettings.Default["SyncAtStart"] = CheckBoxSyncAtStart.Checked;
			AppSettings.Default["ResideAfterSync"] = CheckBoxResideAfterSync.Checked;
			AppSettings.Default["SyncInterval"] = (int)NumericUpDownSyncInterval.Value;
			AppSettings.Default["ResponseTimeout"] = (int)NumericUpDownResponseTimeout.Value;
			AppSettings.Default["DelayThreshold"] = (int)NumericUpDownDelayThreshold.Value;
			foreach(IPlugin plugin in _plugins)
			{
				foreach(KeyValuePair<string, object> i in plugin.Parameters)
				{
					// Keys are written as "<plugin name>.<key>", the same form LoadConfig splits
					// back apart.
					key = string.Format("{0}.{1}", plugin.Name, i.Key);
					AppSettings.Default[key] = i.Value;
				}
			}

			AppSettings.Default.Save();
		}


		/// <summary>
		/// ログを追加する
		/// </summary>
		/// <param name="message">メッセージ</param>
		private void AddLog(string message)
		{
			// オペレーションスレッドで実行
			ControlInvoke(ListBoxLog, new MethodInvoker(delegate()
			{
				ListBoxLog.SelectedIndex = ListBoxLog.Items.Add(message);

				// 履歴を上限に留める
				while(ListBoxLog.Items.Count > 256)
				{
					ListBoxLog.Items.RemoveAt(0);
				}
			}));
		}


		/// <summary>
		/// 所有されているスレッドでメソッドを実行する
		/// </summary>
		/// <param name="control">コントロール</param>
		/// <param name="method">メソッド</param>
		/// <param name="args">引数</param>
		private void ControlInvoke(Control control, Delegate method, params object[] args)
		{
			// Invoke blocks the calling thread until the UI thread has run the delegate. When
			// already on the UI thread, the delegate runs directly.
			if(control.InvokeRequired)
			{
				control.Invoke(method, args);
			}
			else
			{
				method.DynamicInvoke(args);
			}
		}


		/// <summary>
		/// 時刻の調整を行う
		/// </summary>
		private void Sync()
		{
			try
			{
				Thread t;
				Uri uri;
				bool matched;

				// An empty or relative URI throws here. The catch below logs the error and leaves
				// the online state unchanged.
				uri = new Uri(ComboBoxUris.Text);
				matched = false;
				foreach(IPlugin plugin in _plugins)
				{
					IClient client;

					client = plugin as IClient;
					if(client != null)
					{
						Regex sr;

						// client.Scheme is used as a regex pattern. IsMatch has no anchors, so it
						// matches any part of the URI scheme. The first matching IClient wins, in
						// the order the plugins were loaded.
						sr = new Regex(client.Scheme);
						if(sr.IsMatch(uri.Scheme))
						{
							matched = true;
							client.Uri = uri;

							// The network call runs on its own thread so the UI thread is not
							// blocked while the plugin waits for the server.
							t = new Thread(PluginSync);
							ButtonSync.Tag = t;
							ButtonSync.Text = _offline;
							ToolStripMenuItemMainPopupSync.Checked = true;
							NotifyIconMain.Icon = _icon_online;
							NotifyIconMain.Text = string.Format("{0} - オンライン", Application.ProductName);

							t.Start(client);
							break;
						}
					}
				}

				if(!matched)
				{
					AddLog(string.Format("不明なスキーム: {0}", uri.Scheme));
				}
			}
			catch(Exception e)
			{
				AddLog(string.Format("Error: {0}", e.Message));
			}
		}


		/// <summary>
		/// プラグインのスレッドメソッド
		/// </summary>
		/// <param name="obj"></param>
		private void PluginSync(object obj)
		{
			IClient client;

			client = obj as IClient;
			if(client != null)
			{
				try
				{
					TimeSpan rtt, diff;

					client.GetDifference(out rtt, out diff);

					AddLog(string.Format("応答に {0:F3} 秒かかっています。", rtt.TotalSeconds));
					// A non-negative diff means the local clock is behind the server. The sign
					// picks the wording, and Duration() gives the magnitude.
					AddLog(string.Format("時刻は {0:F3} 秒{1}います。", diff.Duration().TotalSeconds, (diff.TotalSeconds >= 0.0d) ? "遅れて" : "進んで"));

					// A correction is made only when the round trip took no longer than the
					// response limit and the absolute offset is strictly above the threshold. With
					// the defaults, that means a reply within 600 ms and an offset over 200 ms.
					if(rtt.TotalMilliseconds <= (double)NumericUpDownResponseTimeout.Value)
					{
						if(diff.Duration().TotalMilliseconds > (double)NumericUpDownDelayThreshold.Value)
						{
							// 調整

							SetLocalTime(DateTime.Now + diff);
							AddLog(string.Format("時刻を {0:F3} 秒{1}ました。", diff.Duration().TotalSeconds, (diff.TotalSeconds >= 0.0d) ? "進め" : "遅らせ"));
						}
					}

					if(!CheckBoxResideAfterSync.Checked)
					{
						// 調整後常駐動作しない設定だったら終了タイマーを動かす
						AddLog("5 秒後に終了します。");
						// This one-shot timer fires once after 5000 ms, and the infinite period stops
						// it from repeating. OnTimerExitTick checks the checkbox again, so a user
						// who ticks it within those 5 seconds cancels the exit.
						_timer_exit = new Timer(OnTimerExitTick, null, 5 * 1000, Timeout.Infinite);
					}
				}
				catch(ThreadAbortException)
				{
				}
				catch(Win32Exception e)
				{
					AddLog(string.Format("Error: {0}", e.Message));
				}
				catch(Exception e)
				{
					OnPluginLog(client, new LogEventArgs(string.Format("Error: {0}", e.Message)));
				}
			}
		}


		/// <summary>
		/// ローカルマシン日時をセットします。
		/// </summary>
		/// <param name="dt">ローカルマシンに設定する日時</param>
		/// <exception cref="Win32Exception">設定に失敗した場合</exception>
		private static void SetLocalTime(DateTime dt)
		{
			_SYSTEMTIME stime;

			stime = new _SYSTEMTIME();
			stime.wYear = (ushort)dt.Year;
			// DateTime components always fall within the range of ushort. wDayOfWeek is left at 0.
			stime.wMonth = (ushort)dt.Month;
			stime.wDay = (ushort)dt.Day;
			stime.wHour = (ushort)dt.Hour;
			stime.wMinute = (ushort)dt.Minute;
			stime.wSecond = (ushort)dt.Second;
			stime.wMilliseconds = (ushort)dt.Millisecond;
			if(!_SetLocalTime(ref stime))
			{
				throw new Win32Exception(Marshal.GetLastWin32Error());
			}
		}
#endregion

#region Main
		/// <summary>
		/// アプリケーションのメインエントリです。
		/// </summary>
		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// 複数起動防止
			Mutex mutex;

			// A named mutex keyed on the product name allows only one running instance per
			// session. WaitOne(0) returns at once instead of waiting.
			mutex = new Mutex(false, Application.ProductName);
			if(mutex.WaitOne(0, false))
			{
				// このプロセスではひとつだけ
				using(FormMain f = new FormMain())
				{
					// In resident mode the message loop runs without a main form, so only the tray
					// icon is shown. The form is disposed when the using block ends.
					if(AppSettings.Default["ResideAfterSync"] != null && (bool)AppSettings.Default["ResideAfterSync"])
					{
						// 常駐モードの場合、トレイアイコンだけ表示
						Application.Run();
					}
					else
					{
						Application.Run(f);
					}
				}
				mutex.ReleaseMutex();
			}
			else
			{
				// 2件目以降の起動
				MessageBox.Show("複数起動はできません。", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
#endregion
	}
}
