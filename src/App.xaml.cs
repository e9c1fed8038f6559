/*
 * Starts the WPF application. It reads command-line switches to pick a document file and a UI
 * culture, and it resolves the working path. It then sets the resource culture before any message
 * is shown, warns when Excel is unavailable and loads saved settings. Next it seeds the shared
 * MruManage with the saved recent-file paths and extension icons, and finally opens MainWindow.
 * The static members give the rest of the program the parsed state, recent-list updates and the
 * About dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ControlLibrary;
using static ControlLibrary.Libs;

namespace Extraction
{
    public partial class App : Application
    {
        /// <summary>
        /// True when Libs.GetStoreLocal reports a store-packaged run; set once in OnStartup,
        /// together with WorkPath derived from its out path.
        /// </summary>
        public static bool   StoreApp { get; private set; } = false;
        public static string WorkPath { get; private set; } = string.Empty;
        /// <summary>
        /// Document to open at startup, or empty; both App_Startup and a valid /doc argument can
        /// set it, and the later assignment wins.
        /// </summary>
        public static string ArgsFile { get; private set; } = string.Empty;

        public const int MRUCount = 20;
        private const string ArgsURL = "exceldata-args:";
        /// <summary>
        /// Null until OnStartup creates it, so the UpdateMRU overloads must not be called before
        /// then.
        /// </summary>
        public static MruManage MRUManage { get; private set; }

        private ResourceDictionary _resRoot = null;             // 大画面時アイコン切替用

        /// <summary>
        /// アプリ起動
        /// </summary>
        private void App_Startup(object sender, StartupEventArgs e)
        {
            _resRoot = MergeTheme("themes/generic.xaml");

            // 起動引数からファイル取得
            if (TryGetCmdsParam("F", out string[] param))
            {
                // Only the first value of the F parameter is used.
                ArgsFile = param[0];
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // アプリケーションの稼働パスを取得
            string storeLocal;
            StoreApp = Libs.GetStoreLocal(Environment.GetCommandLineArgs()[0], "YOUR_STORE_PACKAGE_ID", out storeLocal);
            WorkPath = AssemblyData.GetFilePath(System.Reflection.Assembly.GetExecutingAssembly(), storeLocal);

            // コマンドライン引数の解析
            string arg1 = string.Empty;
            string culture = string.Empty;
            // Set by /doc so the next argument that is not a recognized switch is taken as the
            // path; a culture switch in between leaves it set, so /doc /en book.xlsx still picks
            // book.xlsx.
            bool docNext = false;

            foreach( var arg in Libs.ArgumentSplit( e.Args, ArgsURL, ref arg1))
            {
                // Lower-casing makes switches case-insensitive, while the default branch keeps the
                // original spelling of arg for the file path.
                switch( arg.ToLower())
                {
                case "/doc":
                    docNext = true;
                    break;
                // If both "/ja" and "/en" are given, the later one wins; with neither, culture
                // stays empty and culture selection falls to Language.SetCultureInfo.
                case "/ja":
                    culture = "ja-JP";
                    break;
                case "/en":
                    culture = "en-US";
                    break;
                default:
                    if(docNext)
                    {
                        // ドキュメントファイルが存在するか
                        if (File.Exists(arg))
                        {
                            ArgsFile = arg;
                        }
                        // Cleared whether or not the file exists, so a missing path is dropped
                        // rather than retried with a later argument.
                        docNext = false;
                    }
                    break;
                }
            }

            // リソースマネージャーから文字列取得
            Extraction.Properties.Resources.Culture = Language.SetCultureInfo(culture);

            // ダークモードを有効にする (dll hook)
            ColorTheme.DllHook(false);

            // EXCEL の動作保証をする
            if(ExcelUtil.Available()==false)
            {
                // Runs after the resource culture is set, so this warning appears in the chosen
                // language; startup continues even when Excel is unavailable.
                MsgBox.Show(null, Extraction.Properties.Resources.E_EXCEL,
                            Extraction.Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // プロパティの読込み (しないと初期化だめ)
            Extraction.Properties.Settings.Default.LoadSetting();

            // MRUManage を開始
            var mrus = new List<string>();
            // Settings were loaded just above, so MRUList holds the saved entries; only each
            // item's FilePath is passed on.
            foreach (MRUItem it in Extraction.Properties.Settings.Default.MRUList)
            {
                mrus.Add(it.FilePath);
            }

            MRUManage = new MruManage(WorkPath, MRUCount, false );
            MRUManage.Create(mrus);
            // Maps extensions to icons; the three workbook extensions share one image.
            MRUManage.AddIcon(".xls", "pack://application:,,,/Resources/Excel.png");
            MRUManage.AddIcon(".xlsx", "pack://application:,,,/Resources/Excel.png");
            MRUManage.AddIcon(".xlsm", "pack://application:,,,/Resources/Excel.png");
            MRUManage.AddIcon(".csv", "pack://application:,,,/Resources/Csv.png");
            MRUManage.AddIcon(".txt", "pack://application:,,,/Resources/Txt.png");
            MRUManage.AddIcon(".log", "pack://application:,,,/Resources/Log.png");

            // 起動
            (new MainWindow()).Show();
        }

        //------------------------------------------------------------------------
        // name = ファイル名 or URL
        public static void UpdateMRU( string name)
        {
            MRUManage.Update(name);
        }

        // items = 入替 (初回起動以外は変更無し)
        public static void UpdateMRU( ItemCollection items, bool first=false)
        {
            MRUManage.Update(items, first);
        }

        //------------------------------------------------------------------------
        // 情報ダイアログ表示
        public static void AboutDlg( IntPtr hwnd)
        {
            // アセンブリのバージョン情報
            Version ver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // Version packs major and minor into one number, e.g. version 2.3 gives 2 + 3 / 10.0 =
            // 2.3, while Title shows them as text.
            VersionInfo info = new VersionInfo
            {
                Title    = $"{Extraction.Properties.Resources.AppName} Version {ver.Major}.{ver.Minor}",
                Version  = ver.Major + ver.Minor / 10.0,
                VectorUrl= "https://software.example/soft/extraction.html",
                Copyright= "Copyright 2023-2024.",
                IconImage= new BitmapImage(new Uri("pack://application:,,,/Resources/Extraction.ico")),
            };
            (new AboutDialog(info)).Show3( hwnd);
        }
    }
}
