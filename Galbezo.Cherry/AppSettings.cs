using System;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Galbezo.Cherry
{
    /// <summary>
    /// 本アプリケーション独自の汎用設定ファイルを処理する。
    /// </summary>
    public class AppSettings : IXmlSerializable
    {
        #region メンバ変数

        /// <summary>
        /// 設定項目。
        /// </summary>
        private Dictionary<string, object> _items;

        /// <summary>
        /// 設定ファイルやプラグインの格納先。
        /// </summary>
        private string _data_path;
        #endregion


        #region 定数

        /// <summary>
        /// 設定ファイルのファイル名。
        /// </summary>
        private static readonly string _data_file = "user.config";
        #endregion


        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public AppSettings()
        {
            // 自身を初期化する。
            Initialize();
        } // AppSettings()
        #endregion


        #region サービス

        /// <summary>
        /// 自身を初期化する。
        /// </summary>
        private void Initialize()
        {
            // Items must exist before Load runs, because ReadXml clears and fills it.
            _items = new Dictionary<string, object>();
            // null means "not yet computed". DataPath builds the path lazily on first access.
            _data_path = null;

            // 設定項目をファイルから読み込む。
            Load();
        } // Initialize()
        #endregion


        #region プロパティ

        /// <summary>
        /// シングルトン。
        /// </summary>
        private static AppSettings _default = null;

        /// <summary>
        /// シングルトンからインスタンスを取得する。
        /// </summary>
        public static AppSettings Default
        {
            get
            {
                // This lazy creation has no lock, so two threads reading Default at the same time
                // could each build an instance.
                if (_default == null)
                {
                    _default = new AppSettings();
                }
                return _default;
            }
        } // Default

        /// <summary>
        /// 設定項目。
        /// </summary>
        public Dictionary<string, object> Items
        {
            get { return _items; }
        } // Items

        /// <summary>
        /// 添字による設定項目。
        /// </summary>
        /// <param name="key">キー。</param>
        /// <returns>値。</returns>
        public object this[string key]
        {
            get
            {
                object v;
                // A missing key returns null instead of throwing, which is the difference from
                // using Items[key] directly.
                if (Items.TryGetValue(key, out v))
                {
                    return v;
                }
                return null;
            }
            // The setter adds a missing key or overwrites an existing one. WriteXml leaves a null
            // value out, so it reads back as a missing key.
            set { Items[key] = value; }
        } // this

        /// <summary>
        /// 設定ファイルやプラグインの格納先。
        /// </summary>
        public string DataPath
        {
            get
            {
                if (_data_path == null)
                {
                    // For example, LocalApplicationData\Company\Product. The folder is created
                    // here, so Save can open a file inside it.
                    _data_path = Path.Combine(
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                            Application.CompanyName),
                        Application.ProductName);
                    if (Directory.Exists(_data_path) == false)
                    {
                        Directory.CreateDirectory(_data_path);
                    }
                }
                return _data_path;
            }
        } // DataPath
        #endregion


        #region IXmlSerializable メンバ

        /// <summary>
        /// XML データに対応するスキーマ情報を返す。
        /// </summary>
        /// <returns>XML データに対応するスキーマ情報。</returns>
        public XmlSchema GetSchema()
        {
            return null;
        } // GetSchema()

        /// <summary>
        /// XML データを変換して、現在の設定項目に設定する。
        /// </summary>
        /// <param name="xr">XML データ。</param>
        public void ReadXml(XmlReader xr)
        {
            // 設定項目を空にする。
            Items.Clear();

            xr.MoveToContent();
            while (xr.EOF == false)
            {
                // Every element named Setting is accepted at any depth. The root's own name
                // attribute is ignored.
                if (xr.NodeType == XmlNodeType.Element && xr.LocalName == "Setting")
                {
                    string name = "";
                    string type_str = "";
                    if (xr.HasAttributes)
                    {
                        for (int i = 0; i < xr.AttributeCount; i++)
                        {
                            xr.MoveToAttribute(i);
                            switch (xr.Name)
                            {
                                case "name":
                                    name = xr.Value;
                                    break;
                                case "type":
                                    type_str = xr.Value;
                                    break;
                            }
                        }
                        xr.MoveToElement();
                    }
                    // A Setting with no name or no type is skipped, and so is one with an empty
                    // name or type.
                    if (name != "" && type_str != "")
                    {
                        // ReadString moves the reader to the element's end tag, so the xr.Read
                        // below goes past it.
                        string value_str = xr.ReadString();
                        // GetType resolves names written by FullName in WriteXml for mscorlib
                        // types such as Int32 or String and for this assembly's; other names are
                        // looked up in the assemblies already loaded, such as the plug-ins. A type
                        // found nowhere skips this setting.
                        Type t = Type.GetType(type_str);
                        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                        {
                            t = t ?? a.GetType(type_str);
                        }
                        if (t != null && t.GetInterface("System.IConvertible") != null)
                        {
                            try
                            {
                                // For example, "42" with System.Int32 gives the int 42, and an enum
                                // comes back from its name. Conversion uses the invariant culture,
                                // the same as WriteXml. Any exception other than FormatException,
                                // such as OverflowException, falls through to Load and ends the
                                // whole read.
                                Items[name] = t.IsEnum ? Enum.Parse(t, value_str) : Convert.ChangeType(value_str, t, CultureInfo.InvariantCulture);
                            }
                            catch (FormatException)
                            {
                                // 変換に失敗した場合はこの設定項目を無視する。
                            }
                        }
                    }
                }
                xr.Read();
            }
        } // ReadXml(XmlReader)

        /// <summary>
        /// 現在の設定項目を XML データに変換する。
        /// </summary>
        /// <param name="xw">XML データ。</param>
        public void WriteXml(XmlWriter xw)
        {
            xw.WriteStartDocument();
            xw.WriteStartElement("AppSettings");

            // 属性を書き込む。
            xw.WriteStartAttribute("name");
            xw.WriteString(Application.ProductName);
            xw.WriteEndAttribute();

            // Each value is written as its runtime type's full name plus its string in the
            // invariant culture. Only IConvertible types come back on the next load, so other
            // values are silently dropped.
            foreach (KeyValuePair<string, object> kv in Items)
            {
                // A null value has no type to write, so it is left out, the same as a missing key.
                if (kv.Value == null)
                {
                    continue;
                }

                xw.WriteStartElement("Setting");

                // 属性を書き込む。
                xw.WriteStartAttribute("name");
                xw.WriteString(kv.Key);
                xw.WriteEndAttribute();
                xw.WriteStartAttribute("type");
                xw.WriteString(kv.Value.GetType().FullName);
                xw.WriteEndAttribute();

                xw.WriteString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
                xw.WriteEndElement();
            }

            xw.WriteEndElement();
            xw.WriteEndDocument();
        } // WriteXml(XmlWriter)

        /// <summary>
        /// データフォルダにある設定ファイルを読み込み、設定項目を構成する。
        /// </summary>
        private void Load()
        {
            try
            {
                string path = Path.Combine(DataPath, _data_file);
                // If the file is missing, FileMode.Open throws, and the settings stay empty.
                using (Stream stream = new FileStream(path, FileMode.Open))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.ConformanceLevel = ConformanceLevel.Document;
                    using (XmlReader reader = XmlReader.Create(stream, settings))
                    {
                        // Settings read before an error stay in Items, because ReadXml has no
                        // rollback.
                        ReadXml(reader);
                    } // using
                } // using
            }
            catch (Exception)
            {
                // データフォルダに「user.config」がない場合や、
                // 何らかの原因で読み込みに失敗した場合は設定を行わない。
            } // try-catch
        } // Load()

        /// <summary>
        /// 設定項目をデータフォルダに「user.config」として保存する。
        /// </summary>
        public void Save()
        {
            try
            {
                string path = Path.Combine(DataPath, _data_file);
                // FileMode.Create truncates the existing file before writing. If the write then
                // fails, the old settings file is lost.
                using (Stream stream = new FileStream(path, FileMode.Create))
                {
                    XmlWriterSettings settings = new XmlWriterSettings();
                    settings.ConformanceLevel = ConformanceLevel.Document;
                    settings.Indent = true;
                    settings.IndentChars = "    ";
                    using (XmlWriter writer = XmlWriter.Create(stream, settings))
                    {
                        WriteXml(writer);
                        writer.Flush();
                    } // using
                } // using
            }
            catch (Exception)
            {
                // 失敗した場合は保存しない。
            } // try-catch
        } // Save()
        #endregion
    } // class AppSettings
} // Galbezo.Cherry
