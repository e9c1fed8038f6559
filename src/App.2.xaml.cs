using ControlLibrary;
using System;
using System.Windows;
using static ControlLibrary.Libs;

namespace Extraction
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
	{
		#region MRU関連
		private const int MAX_MRU_ITEMS = 10;                   // MRU最大数

		private ResourceDictionary _resRoot = null;             // 大画面時アイコン切替用
		/// <summary>
		/// Shared by every window so the system menu and the file combo box work from one MRU list
		/// capped at MAX_MRU_ITEMS entries.
		/// </summary>
		public static MruManage MRUManage { get; private set; } = new MruManage(MAX_MRU_ITEMS);

		/// <summary>
		/// Mru更新
		/// </summary>
		public static void UpdateMRU(System.Windows.Controls.ItemCollection Items, bool enable)
		{
			if (enable)
			{
				MRUManage.SetMRUMenu(Items);
				return;
			}
			// A placeholder item is appended before the list is rebuilt, so the collection is
			// never empty while ChangeLarge and SetMRUMenu run.
			System.Windows.Controls.MenuItem dmy = new();
			Items.Add(dmy);
			try
			{
				MRUManage.ChangeLarge(true);
				MRUManage.SetMRUMenu(Items);
			}
			catch (Exception ex)
			{
				// A failure here is shown to the user and not rethrown, so the system menu still
				// opens.
				MsgBox.Show(null, ex.Message, Extraction.Properties.Resources.E_201, MessageBoxButton.OK, MessageBoxImage.Information);
			}
		}
		#endregion

		public static string ArgsFile { get; private set; } = string.Empty;
		/// <summary>
		/// アプリ起動
		/// </summary>
		private void App_Startup(object sender, StartupEventArgs e)
		{
			_resRoot = MergeTheme("themes/generic.xaml");

			// 起動引数からファイル取得
			if (TryGetCmdsParam("F", out string[] param))
			{
				// Only the first value after the F switch is used and any extra values are
				// ignored; MainWindow_Loaded lets this path replace the saved file name.
				ArgsFile = param[0];
			}
		}

		public static void AboutDlg(System.IntPtr handle)
		{
			AboutDlg dlg = new(Application.Current.MainWindow);
			dlg.Setup(DateTime.Now.Year, "Aldedex", "DalvaRex");
			dlg.ShowDialog();

			Win32API.SetForegroundWindow(handle);
		}
	}
}
