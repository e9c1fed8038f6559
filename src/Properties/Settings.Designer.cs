namespace Extraction.Properties {
    using System;
    using ControlLibrary;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using System.Reflection;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows;
    using static ControlLibrary.Libs;

    /// <summary>
    /// 設定情報
    /// ユーザーファイルへの保存を行う
    /// </summary>
    internal sealed class Settings : ViewModelBase
    {
        private static Settings defaultInstance = new Settings();

        #region プロパティ
        public static Settings Default => defaultInstance;

        // 初期起動時パラメータ
        public int Version { get; private set; } = 0;
        private HeadData[] _headData = new HeadData[]
            {
                new HeadData() { Width = 100, Content = "Empty" },
            };
        public List<HeadData> vColumData { get; set; } = new List<HeadData>();

        public string MainWindow { get; set; } = string.Empty;
        public string HeadListDlg { get; set; } = string.Empty;
        public string SettingDlg { get; set; } = string.Empty;
        public string FileName { get; set; } = string.Empty;
        public string ColumnOrder { get; set; } = string.Empty;
        public string ColumnWidth { get; set; } = string.Empty;
        public string ColumnSort { get; set; } = string.Empty;
        public string Sheet { get; set; } = "Sheet1";
        public string MinColum { get; set; } = "A";
        public string MaxColum { get; set; } = "J";
        public int HeadLine { get; set; } = 1;
        public int MinLine { get; set; } = 2;
        public int MaxLine { get; set; } = 100;
        public ObservableCollection<MRUItem> MRUList { get; set; } = new ObservableCollection<MRUItem>();

        #endregion

        #region メソッド
        /// <summary>
        /// ユーザーパラメーター登録
        /// </summary>
        public void SaveSetting()
        {
            const string strFileName = "DefaultData.xml";
            string path = Path.Combine(App.WorkPath, strFileName);

            // バージョン
            Version ver = Assembly.GetExecutingAssembly().GetName().Version;
            int value = ver.Major * 10 + ver.Minor;

            XmlWriterSettings setting = new XmlWriterSettings();
            setting.Indent = true;
            setting.IndentChars = "    ";

            try
            {
                using (XmlWriter writer = XmlWriter.Create(path, setting))
                {
                    writer.WriteStartElement("Settings");
                    writer.WriteElementString("Version", value.ToString());
                    writer.WriteElementString("MainWindow", Default.MainWindow);
                    writer.WriteElementString("HeadListDlg", Default.HeadListDlg);
                    writer.WriteElementString("SettingDlg", Default.SettingDlg);
                    writer.WriteElementString("FileName", Default.FileName);
                    writer.WriteElementString("ColumnOrder", Default.ColumnOrder);
                    writer.WriteElementString("ColumnWidth", Default.ColumnWidth);
                    writer.WriteElementString("ColumnSort", Default.ColumnSort);
                    writer.WriteElementString("Sheet", Default.Sheet);
                    writer.WriteElementString("MinColum", Default.MinColum);
                    writer.WriteElementString("MaxColum", Default.MaxColum);
                    writer.WriteElementString("HeadLine", Default.HeadLine.ToString());
                    writer.WriteElementString("MinLine", Default.MinLine.ToString());
                    writer.WriteElementString("MaxLine", Default.MaxLine.ToString());
                    WriteXmlHead(writer);
                    WriteXmlMRU(writer);
                    writer.WriteEndElement();
                }
            }
            catch 
            { 
                // ノーチェック
            }
        }

        /// <summary>
        /// ユーザーパラメーター取得
        /// </summary>
        public void LoadSetting()
        {
            const string strFileName = "DefaultData.xml";
            string path = Path.Combine(App.WorkPath, strFileName);

            MRUList.Clear();
            vColumData.Clear();
            try
            {
                using (XmlReader reader = XmlReader.Create(path))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            GetSettings(reader);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // ノーチェック
            }

            // 空の時のみ有効
            if (vColumData.Count == 0)
            {
                foreach (var item in _headData)
                { 
                    vColumData.Add(item);  
                }
            }
        }

        /// <summary>
        /// 個別パラメータ取得
        /// </summary>
        /// <param name="reader">xml要素</param>
        private void GetSettings(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Settings")
                    break;
                else if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "Version":
                            Default.Version = CheckValue(reader.ReadString(), Default.Version);
                            break;
                        case "MainWindow":
                            Default.MainWindow = CheckValue(reader.ReadString(), Default.MainWindow);
                            break;
                        case "HeadListDlg":
                            Default.HeadListDlg = CheckValue(reader.ReadString(), Default.HeadListDlg);
                            break;
                        case "SettingDlg":
                            Default.SettingDlg = CheckValue(reader.ReadString(), Default.SettingDlg);
                            break;
                        case "FileName":
                            Default.FileName = CheckValue(reader.ReadString(), Default.FileName);
                            break;
                        case "ColumnOrder":
                            Default.ColumnOrder = CheckValue(reader.ReadString(), Default.ColumnOrder);
                            break;
                        case "ColumnWidth":
                            Default.ColumnWidth = CheckValue(reader.ReadString(), Default.ColumnWidth);
                            break;
                        case "ColumnSort":
                            Default.ColumnSort = CheckValue(reader.ReadString(), Default.ColumnSort);
                            break;
                        case "Sheet":
                            Default.Sheet = CheckValue(reader.ReadString(), Default.Sheet);
                            break;
                        case "MinColum":
                            Default.MinColum = CheckValue(reader.ReadString(), Default.MinColum);
                            break;
                        case "MaxColum":
                            Default.MaxColum = CheckValue(reader.ReadString(), Default.MaxColum);
                            break;
                        case "HeadLine":
                            Default.HeadLine = CheckValue(reader.ReadString(), Default.HeadLine);
                            break;
                        case "MinLine":
                            Default.MinLine = CheckValue(reader.ReadString(), Default.MinLine);
                            break;
                        case "MaxLine":
                            Default.MaxLine = CheckValue(reader.ReadString(), Default.MaxLine);
                            break;
                        case "ColumData":
                            // 空要素か空要素以外か
                            if (reader.IsEmptyElement)
                                break;
                            ReadXmlHead(reader);
                            break;
                        case "MRUFiles":
                            // 空要素か空要素以外か
                            if (!reader.IsEmptyElement)
                                ReadXmlMRU(reader);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// ヘッダ情報セーブ
        /// </summary>
        private void WriteXmlHead(XmlWriter writer)
        {
            writer.WriteStartElement("ColumData");
            foreach (var param in vColumData)
            {
                writer.WriteStartElement("Param");
                writer.WriteElementString("Width", param.Width.ToString());
                writer.WriteElementString("Content", param.Content);
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// ヘッダ情報ロード
        /// </summary>
        private void ReadXmlHead(XmlReader reader)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "ColumData")
                    break;
                else if (reader.NodeType == XmlNodeType.Element)
                {
                    HeadData data = new HeadData();
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "Param")
                        {
                            // 終了
                            vColumData.Add(data);
                            break;
                        }
                        else if (reader.NodeType == XmlNodeType.Element)
                        {
                            switch (reader.Name)
                            {
                                case "Width":
                                    data.Width = CheckValue(reader.ReadString(), 100);
                                    break;
                                case "Content":
                                    data.Content = CheckValue(reader.ReadString(), string.Empty);
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MRUリストセーブ
        /// </summary>
        private void WriteXmlMRU(XmlWriter writer)
        {
            // MRUリスト格納される
            writer.WriteStartElement("MRUFiles");
            int index = 1;
            foreach (var file in MRUList)
            {
                writer.WriteElementString("File", file.FilePath);
                if (App.MRUCount < ++index)
                    break;
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// MRUリストロード
        /// </summary>
        private void ReadXmlMRU(XmlReader reader)
        {
            int index = MRUList.Count + 1;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "MRUFiles")
                    break;
                else if (reader.NodeType == XmlNodeType.Element)
                {
                    string name = $"MRU{index++:00}";
                    if (reader.Name == name)
                    {
                        // version2.0.7.2まで
                        string data = reader.ReadString();
                        if (0 < data.Length)
                       	    MRUList.Add(new MRUItem(data));
                    }
                    else if ("File" == reader.Name)
                    {
                        // Version2.0.8.0以降
                        MRUList.Add(new MRUItem(reader.ReadString()));
                    }
                }
            }
        }

        /// <summary>
        /// MRUリストコンボ更新
        /// </summary>
        public void UpdateMRU(string name, ComboBoxAssist cmbo)
        {
            App.UpdateMRU(name);
            MRUList.Clear();
            foreach (var file in App.MRUManage.List)
            {
                MRUList.Add(new MRUItem(file.file));
            }
            cmbo.Text = name;
        }
        #endregion
    }
}
