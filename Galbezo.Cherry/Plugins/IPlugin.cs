using System;
using System.Collections.Generic;

namespace Galbezo.Cherry.Plugins
{
    public delegate void LogEventHandler(object sender, LogEventArgs e);

    /// <summary>
    /// Contract every add-in class must implement to be found by FindPlugins and listed in the
    /// settings dialog.
    /// </summary>
    public interface IPlugin
    {
        /// <summary>
        /// プラグイン名を取得します。
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// プラグインのバージョンを取得します。
        /// </summary>
        Version Version
        {
            get;
        }

        /// <summary>
        /// プラグインの説明を取得します。
        /// </summary>
        string Description
        {
            get;
        }

        /// <summary>
        /// プラグインの各種パラメータを取得します。
        /// </summary>
        Dictionary<string, object> Parameters
        {
            get;
        }

        /// <summary>
        /// プロパティ ダイアログ ボックスを開き、パラメータの編集画面を表示します。
        /// </summary>
        void OpenProperties();

        /// <summary>
        /// ログ情報が出力されたとき発生するイベントです。
        /// </summary>
        event LogEventHandler Log;
    }
}
