using System;

namespace Galbezo.Cherry.Plugins
{
    /// <summary>
    /// Contract for a client that talks to a URI and reports timing since its last successful
    /// exchange.
    /// </summary>
    public interface IClient
    {
        /// <summary>
        /// プロトコルスキームを取得します。
        /// </summary>
        string Scheme
        {
            get;
        }

        /// <summary>
        /// URI を取得または設定します。
        /// </summary>
        Uri Uri
        {
            get;
            set;
        }

        /// <summary>
        /// 最終成功通信から現在までのラウンドトリップ時間(RTT)と最終成功通信からの遅延 (Delay) を取得します。
        /// </summary>
        /// <param name="rtt">ラウンドトリップ時間(RTT)。</param>
        /// <param name="delay">最終成功通信からの遅延 (Delay)。</param>
        void GetDifference(out TimeSpan rtt, out TimeSpan delay);
    }
}
