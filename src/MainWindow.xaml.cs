/*
 * Shows the rows of a chosen Excel or CSV file in a ListView, using GridView columns built from
 * saved header settings. _vColmn keeps every built column in setting order, and _gridColumns is
 * the displayed subset in display order. Saved order and width strings are indexes into _vColmn,
 * so SetHeadData must run before SetListColumn or SaveColumn. Sorting is held in _CurSortCol,
 * _CurSortType and _CurAdorner: it is written when the window closes and restored after the first
 * load. A message hook and Alt+Space open a custom system menu with MRU entries, while Ctrl+C, the
 * context menu and dragging export selected rows as comma-joined text.
 */
using ControlLibrary;
using Emoji.Wpf;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using static ControlLibrary.Win32API;

namespace Extraction
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>
	public partial class MainWindow:Window
	{
		ColorTheme _Theme = new();
		/// <summary>
		/// One loader instance serves both Excel reads and Excel header checks, whereas a new
		/// CsvLoad is created for each CSV call.
		/// </summary>
		ExcelLoad _excelLoad = new();

		/// <summary>
		/// The three states match the ",0", ",1" and ",2" suffixes that the Closing handler writes
		/// to ColumnSort and SetSortColumn reads back.
		/// </summary>
		private enum SortType
		{
			Ascending = 0,
			Descending = 1,
			Orignal = 2,
		};

		/// <summary>
		/// Header currently carrying the sort. Null means no sort, and removing the adorner needs
		/// this header to find its adorner layer.
		/// </summary>
		private GridViewColumnHeader _CurSortCol = null;
		private SortType _CurSortType = SortType.Orignal;
		private SortAdorner _CurAdorner = null;

		/// <summary>
		/// Tag of the header under the mouse when a context menu last opened. Shift-copy uses it to
		/// pick one column, and SelectHead_Click uses it to decide where to insert a column. Ctrl+C
		/// empties it.
		/// </summary>
		private string _HeaderTag = string.Empty;

		/// <summary>
		/// The index of a column in this array is the number that ColumnOrder stores, and hidden
		/// columns stay here so they can be shown again.
		/// </summary>
		private GridViewColumn[] _vColmn = null;					// 格納データテーブル
		/// <summary>
		/// The GridView's live Columns collection: adding, removing or reordering entries changes
		/// what is shown at once.
		/// </summary>
		private GridViewColumnCollection _gridColumns = null;		// 表示リストコレクション

		/// <summary>
		/// Being static, this one collection is shared by every instance. SetHeadData clears it,
		/// HeadCheck adds one blank row, and the title after a load shows its count.
		/// </summary>
		public static ObservableCollection<ColumData> vListData { get; private set; } = new ObservableCollection<ColumData>();

		/// <summary>
		/// Path last loaded or header-checked. Load_Click compares it case-insensitively with the
		/// combo text to decide whether to offer the settings dialog first.
		/// </summary>
		private string _LoadFile = string.Empty;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();

			Loaded += MainWindow_Loaded;

			listView.ItemsSource = vListData;

			cmbFile.Watermark = Properties.Resources.M_PROMPT;
			cmbFile.ItemsSource = Properties.Settings.Default.MRUList;

			GridView gview = this.listView.View as GridView;							// GirdView取得
			// The reference to the live collection lets later code reorder or hide columns without
			// touching the view. The constructor then builds every column from the saved header
			// list.
			_gridColumns = gview.Columns;												// 表示コレクション参照

			// 表示リスト設定
			SetHeadData(Properties.Settings.Default.vColumData);

			// The handler saves the window position and the file name with quotes trimmed, then
			// column order and width, then the sort. It saves the settings last so that all of
			// these are included.
			Closing += (s, e) =>
			{
				Properties.Settings.Default.MainWindow = Win32API.GetWindowPosition(this, "");     // ウィンドウ位置保存
				Properties.Settings.Default.FileName = cmbFile.Text.Trim('"');

				SaveColumn();

				// 項目ソート
				string curSort = string.Empty;
				if (null != _CurSortCol)
				{
					curSort = _CurSortCol.Tag as string;
					// For example, a descending sort on the header tagged "DIM[3]" is stored as
					// "DIM[3],1".
					curSort += SortType.Ascending == _CurSortType ? ",0" : (SortType.Descending == _CurSortType ? ",1" : ",2");
				}
				// Left empty when no column is sorted, which SetSortColumn treats as nothing to
				// restore.
				Properties.Settings.Default.ColumnSort = curSort;
				Properties.Settings.Default.SaveSetting();
			};

			Title = Properties.Resources.AppName;

			// MRU
			App.MRUManage.ClickEvent += new RoutedEventHandler(MRUFile_Click);                  // MRUサブメニュークリックイベントセット
			// Removes the first MRU entry whose path matches, ignoring case. Returning right after
			// RemoveAt ends the enumeration as soon as the list has changed.
			App.MRUManage.DeleteEvent += (s, file) =>                                           // MRUメニューで削除発生
			{
				int cnt = 0;
				foreach(MRUItem item in Properties.Settings.Default.MRUList)
				{
					if (item.FilePath.Equals(file, StringComparison.OrdinalIgnoreCase))
					{
						Properties.Settings.Default.MRUList.RemoveAt(cnt);
						return;
					}
					cnt++;
				}
			};

			// システムメニューのMRU項目セット
			App.MRUManage.SetMenu((SystemMenu.Items[7] as MenuItem).Items);
		}

		/// <summary>
		/// ウィンドウハンドル
		/// </summary>
		private IntPtr Handle => new WindowInteropHelper(this).Handle;

		/// <summary>
		/// Menu items are reached by fixed position: 0, 1, 2 and 4 are enabled by window state, and
		/// 7 holds the MRU submenu.
		/// </summary>
		private ContextMenu SystemMenu => Resources["systemMenu"] as ContextMenu;

		/// <summary>
		/// ウィンドウロード完了
		/// </summary>
		private void MainWindow_Loaded(object sender, RoutedEventArgs e)
		{
			_Theme.Setup(this, false);

			// The saved file name goes into both _LoadFile and the combo. A command-line file
			// replaces only the combo text, so Load_Click sees a different path and asks whether
			// to open the settings.
			_LoadFile = cmbFile.Text = Properties.Settings.Default.FileName;
			if (!string.IsNullOrEmpty(App.ArgsFile))
			{
				cmbFile.Text = App.ArgsFile;
			}

			// 表示リスト設定
			SetListColumn();

			// Subscribed only after the saved column layout is applied, then run once directly to
			// size the last column.
			listView.SizeChanged += new SizeChangedEventHandler(listView_SizeChanged);
			AdjustColumn();

			if (string.IsNullOrEmpty(cmbFile.Text))
			{
				_ = cmbFile.Focus();
			}
			else
			{
				// The initial load runs here, once the saved column order is set and the headers
				// are laid out, so the sort restored afterwards applies to the rows just read.
				Load_Click(this, new());
				// This runs even when the load was rejected, because Load_Click reports nothing
				// back.
				SetSortColumn();							// ソート設定
			}
		}

		/// <summary>
		/// ウィンドウ表示前処理
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			// The window handle exists at this point, which the position restore and the hook
			// registration both need.
			base.OnSourceInitialized(e);

			// ウィンドウ位置復元
			Win32API.SetWindowPosition(Properties.Settings.Default.MainWindow, this, true, false);
			// Every window message now passes through WndProc, which handles the system-menu
			// trigger and theme changes.
			HwndSource.FromHwnd(this.Handle).AddHook(new HwndSourceHook(WndProc));			// フック登録
		}

		#region ウィンドウ状態、位置保存
		/// <summary>
		/// 表示リスト、該当幅 保存
		/// </summary>
		private void SaveColumn()
		{
			// For each displayed column, Array.IndexOf gives its position in _vColmn. For example,
			// showing _vColmn[2] at 120.4 wide and then _vColmn[0] at 80 stores order "2,0" and
			// width "120,80", since widths are truncated to int.
			string order = string.Empty;
			string width = string.Empty;
			foreach (var col in _gridColumns)
			{
				int index = Array.IndexOf(_vColmn, col);
				int colw = (int)col.ActualWidth;

				order += $"{index},";
				width += $"{colw},";

				// Writing the width back into the header settings keeps it when the columns are
				// rebuilt later by SetHeadData.
				Properties.Settings.Default.vColumData[index].Width = colw;
			}
			Properties.Settings.Default.ColumnOrder = order.TrimEnd(',');							// 表示リスト保存
			Properties.Settings.Default.ColumnWidth = width.TrimEnd(',');							// 該当幅保存
		}

		/// <summary>
		/// 表示リスト、該当幅セット
		/// </summary>
		private bool SetListColumn()
		{
			// Restores the saved order and widths over the full column set that SetHeadData built.
			int cnt = _gridColumns.Count;
			int[] cols = new int[cnt];
			double[] wids = new double[cnt];

			char[] delimiterChars = { ',' };

			string[] corder = Properties.Settings.Default.ColumnOrder.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
			string[] cwidth = Properties.Settings.Default.ColumnWidth.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
			// The restore is rejected, leaving every column shown, when there is no saved order,
			// when it lists more entries than there are columns, or when the order and width
			// counts differ.
			if (corder.Length < 1 || cnt < corder.Length || corder.Length != cwidth.Length)
			{
				return false;
			}

			for (int i = 0; i < corder.Length; i++)
			{
				// Every entry is parsed before the collection is cleared, so a malformed number
				// never leaves the view empty.
				if (false == int.TryParse(corder[i], out cols[i]) || false == double.TryParse(cwidth[i], out wids[i]))
				{
					return false;
				}
			}

			_gridColumns.Clear();
			for (int i = 0; i < corder.Length; i++)
			{
				_gridColumns.Add(_vColmn[cols[i]]);
				_gridColumns[i].Width = wids[i];
			}
			return true;
		}

		/// <summary>
		///  ソート指定
		/// </summary>
		private bool SetSortColumn()
		{
			// Parses "tag,code" from ColumnSort, where code 0 means ascending, 1 descending and 2
			// original order.
			if (string.IsNullOrEmpty(Properties.Settings.Default.ColumnSort))
			{
				return false;
			}

			string[] sort = Properties.Settings.Default.ColumnSort.Split(',');
			if (2 != sort.Length)
			{
				return false;
			}

			string headTag = sort[0];
			// For the original order only the state is set; _CurSortCol stays null, so no adorner
			// or sort description is added.
			if ("2" == sort[1])
			{
				_CurSortType = SortType.Orignal;
				return true;
			}

			ListSortDirection orderBy = "0" == sort[1] ? ListSortDirection.Ascending : ListSortDirection.Descending;

			GridViewColumnHeader headSort = null;
			// Only displayed columns are searched, so a sort on a column that is now hidden is
			// dropped.
			foreach (var gridColumn in _gridColumns)
			{
				GridViewColumnHeader gridColumnHeader = gridColumn.Header as GridViewColumnHeader;
				string headKey = gridColumnHeader.Tag as string;
				if (headTag == headKey)
				{
					headSort = gridColumnHeader;
					break;
				}
			}
			if (null == headSort)
			{
				return false;
			}

			_CurSortType = orderBy == ListSortDirection.Ascending ? SortType.Ascending : SortType.Descending;
			_CurSortCol = headSort;


			// ソートアドーナーの追加
			_CurAdorner = new SortAdorner(_CurSortCol, orderBy);
			// The sort description added next uses the header tag, such as "DIM[3]", as its
			// property path, which is the same path the column's cells bind to.
			AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);

			// ソート情報設定
			listView.Items.SortDescriptions.Add(new SortDescription(headTag, orderBy));

			return true;
		}

		#endregion

		#region ウィンドウ制御メニュー処理
		/// <summary>
		/// These handlers send WM_SYSCOMMAND to this window, so the custom menu restores, moves,
		/// sizes, minimizes and maximizes as the standard system menu would.
		/// </summary>
		private void Restores_Click(object sender, RoutedEventArgs e)
		{
			Win32API.SendMessage(this.Handle, Win32API.WM_SYSCOMMAND, (IntPtr)Win32API.SC_RESTORE, IntPtr.Zero);
		}

		private void Move_Click(object sender, RoutedEventArgs e)
		{
			Win32API.SendMessage(this.Handle, Win32API.WM_SYSCOMMAND, (IntPtr)Win32API.SC_MOVE, IntPtr.Zero);
		}

		private void Size_Click(object sender, RoutedEventArgs e)
		{
			Win32API.SendMessage(this.Handle, Win32API.WM_SYSCOMMAND, (IntPtr)Win32API.SC_SIZE, IntPtr.Zero);
		}

		private void Minimum_Click(object sender, RoutedEventArgs e)
		{
			Win32API.SendMessage(this.Handle, Win32API.WM_SYSCOMMAND, (IntPtr)Win32API.SC_MINIMIZE, IntPtr.Zero);
		}

		private void Maximum_Click(object sender, RoutedEventArgs e)
		{
			Win32API.SendMessage(this.Handle, Win32API.WM_SYSCOMMAND, (IntPtr)Win32API.SC_MAXIMIZE, IntPtr.Zero);
		}

		/// <summary>
		/// The columns are saved first, so widths are kept in the header settings that the dialog
		/// may rebuild from. The dialog is told whether the file is CSV.
		/// </summary>
		private void Config_Click(object sender, RoutedEventArgs e)
		{
			string filePath = cmbFile.Text.Trim('"');
			if (!File.Exists(filePath))
			{
				MsgBox.Show(this, Properties.Resources.E_FILE, Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			// ヘッダ一時保存
			SaveColumn();

			SettingDlg dlg = new(Path.GetExtension(filePath).Equals(".csv", StringComparison.OrdinalIgnoreCase));
			dlg.Owner = this;

			// The sort, its adorner and the sort column reference are cleared because the dialog
			// may rebuild the columns, which leaves the old header object unused.
			if (null != _CurSortCol)
			{
				if (null != _CurAdorner)
				{
					AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
				}
				listView.Items.SortDescriptions.Clear();
			}
			_CurSortCol = null;
			// The columns are rebuilt from the settings only when ShowDialog returns false and
			// HeadUpdate is set; the sort has already been cleared either way.
			if (false == dlg.ShowDialog() && dlg.HeadUpdate)
			{
				SetHeadData(Properties.Settings.Default.vColumData);
			}
		}
		#endregion

		#region 項目選択
		/// <summary>
		/// 項目設定
		/// </summary>
		private void Setting_Click(object sender, RoutedEventArgs e)
		{
			// The dialog receives the displayed columns and the full set, and its position is
			// stored whether or not it is accepted.
			HeadListDlg dlg = new(this, _gridColumns, _vColmn, Properties.Settings.Default.HeadListDlg);
			if (false == dlg.ShowDialog())
			{
				Properties.Settings.Default.HeadListDlg = dlg.DlgPosition;
				return;
			}
			Properties.Settings.Default.HeadListDlg = dlg.DlgPosition;

			//項目設定
			_gridColumns.Clear();
			bool clearSort = true;
			string checkTag = _CurSortCol?.Tag as string;

			foreach(var item in dlg.ListData.Items)
			{
				CheckedListBoxItem lbItem = item as CheckedListBoxItem;
				if (lbItem.IsChecked)
				{
					string tag = lbItem.ValueMember as string;
					var find = Array.Find(_vColmn, x => (string)(x.Header as GridViewColumnHeader).Tag == tag);
					_gridColumns.Add(find);
					if (checkTag == tag)
					{
						clearSort = false;
					}
				}
			}
			// The sort is kept only when the sorted column is still checked; with no sort column,
			// the clearing still runs and changes nothing.
			if (clearSort)
			{
				// ソートクリア
				listView.Items.SortDescriptions.Clear();
				_CurSortCol = null;
			}
		}
		#endregion

		private void Version_Click(object sender, RoutedEventArgs e)
		{
			App.AboutDlg(Handle);
		}

		private void Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
		/// <summary>
		/// Places the popup at the target's top-left corner with a vertical primary axis, whatever
		/// sizes are passed.
		/// </summary>
		public CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
		{
			CustomPopupPlacement placement = new(new Point(0, 0), PopupPrimaryAxis.Vertical);
			return new CustomPopupPlacement[] { placement };
		}

		#region システムメニュー表示
		private void ShowContextMenu()
		{
			if( null == SystemMenu)
			{
				return;
			}

			SystemMenu.PlacementTarget = this;
			// Item 0 is enabled only when maximized, and items 1, 2 and 4 only when not maximized.
			bool isMaximized = WindowState.Maximized == WindowState;
			(SystemMenu.Items[0] as MenuItem).IsEnabled = isMaximized;
			(SystemMenu.Items[1] as MenuItem).IsEnabled = !isMaximized;
			(SystemMenu.Items[2] as MenuItem).IsEnabled = !isMaximized;
			(SystemMenu.Items[4] as MenuItem).IsEnabled = !isMaximized;


			// MRU項目をクリア
			MenuItem mruItem = SystemMenu.Items[7] as MenuItem;
			// The MRU submenu is disabled when the list is empty and is rebuilt from scratch each
			// time the menu opens.
			mruItem.IsEnabled = 0 < Properties.Settings.Default.MRUList.Count;
			mruItem.Items.Clear();

			// MRU項目追加
			App.UpdateMRU(mruItem.Items, false);

			// メニュー表示
			SystemMenu.IsOpen = true;
		}
		#endregion

		#region MRU処理
		/// <summary>
		/// MRU１項目クリックイベント
		/// </summary>
		private void MRUFile_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem item))
			{
				return;
			}
			// The text after the first colon, skipping two characters, is taken as the path. For
			// example, "1: C:\a.xlsx" has its colon at 1, which gives "C:\a.xlsx". Only the combo
			// text is set; nothing is loaded.
			string path = (string)item.Header;
			int sepa = path.IndexOf(':');
			if (0 < sepa)
			{
				// 該当ファイル指定
				cmbFile.Text = path.Substring(sepa + 2);
			}
		}

		/// <summary>
		/// MRU 個別削除
		/// </summary>
		private void PopupDel_Click(object sender, RoutedEventArgs e)
		{
			// The menu's owning combo item gives the MRUItem, which is removed from the saved list
			// and from the system menu.
			ComboBoxItem cbitem = Libs.GetOwnerControlFromMenuItem((MenuItem)sender, typeof(ComboBoxItem)) as ComboBoxItem;
			MRUItem mruItem = (MRUItem)cbitem.Content;
			int index = Properties.Settings.Default.MRUList.IndexOf(mruItem);
			Properties.Settings.Default.MRUList.RemoveAt(index);

			// システムメニューの削除
			App.MRUManage.Remove(mruItem.FilePath);
		}
		#endregion

		#region キー、フック処理
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Alt+Space arrives as a system key, so SystemKey is checked instead of Key.
			if (Keyboard.Modifiers == ModifierKeys.Alt && Key.Space == e.SystemKey)
			{
				ShowContextMenu();
				e.Handled = true;
				return;
			}
			else if (Keyboard.Modifiers == ModifierKeys.Control && Key.C == e.Key)
			{
				// コピー
				_HeaderTag = string.Empty;
				Clipboard.SetText(GetSelectData());
				e.Handled = true;
				return;
			}
			base.OnKeyDown(e);
		}

		/// <summary>
		/// フック登録
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			// The helper is given ShowContextMenu as a callback for the system-menu messages. The
			// hook always returns zero.
			Win32API.SystemMenu(() => ShowContextMenu(), msg, wParam, ref handled);

			// テーマ変更
			if (_Theme.CheckTheme(this, msg, lParam, true))
			{
				cmbFile.ChangeTheme();
				handled = true;
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// コントロールキーダウンイベント
		/// </summary>
		private void OnKeyDownHandler(object sender, KeyEventArgs e)
		{
			// Enter with an empty combo opens the file picker, and with text it loads. Other keys
			// pass on untouched.
			if (Key.Enter == e.Key)
			{
				e.Handled = true;
				if (string.IsNullOrEmpty(cmbFile.Text))
				{
					Brows_Click(this, new());
				}
				else
				{
					Load_Click(this, new());
				}
				return;
			}
		}
		#endregion

		#region Excel読み込み
		/// <summary>
		/// 読み込み開始
		/// </summary>
		private void Load_Click(object sender, RoutedEventArgs e)
		{
			// Checks run in order: the file exists, at least one column is displayed, and a
			// changed file is confirmed.
			string filePath = cmbFile.Text.Trim('"');
			if (!File.Exists(filePath))
			{
				MsgBox.Show(this, Properties.Resources.E_FILE, Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			// 表示項目チェック
			if (0 == _gridColumns.Count)
			{
				MsgBox.Show(this, Properties.Resources.E_HEAD, Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			// ファイル変更チェック
			if (0 != string.Compare(_LoadFile, filePath, true))
			{
				if (MessageBoxResult.Yes == MsgBox.Show(this, Properties.Resources.W_CHANGE, Properties.Resources.AppName, MessageBoxButton.YesNo, MessageBoxImage.Information))
				{
					Config_Click(this, new ());
					return;
				}
			}

			// 読み込みチェック
			SheetData sheet = new();

			// Only a ".csv" extension, in any case, uses the CSV reader; every other extension
			// goes to the Excel reader.
			if (Path.GetExtension(filePath).Equals(".csv", StringComparison.OrdinalIgnoreCase))
			{
				if (!LoadCSV(filePath, sheet))
				{
					return;
				}
			}
			else
			{
				if (!LoadExcel(filePath, sheet))
				{
					return;
				}
			}

			// _LoadFile and the MRU list are updated only after a successful read.
			_LoadFile = filePath;
			Properties.Settings.Default.UpdateMRU(_LoadFile, cmbFile);

			// 項目カラム調整
			AdjustColumn();

			// Focuses the list and selects and shows the first row so that keyboard navigation
			// starts there.
			listView.Focus();
			listView.SelectedIndex = 0;
			listView.ScrollIntoView(listView.SelectedItem);
		}

		/// <summary>
		/// Excel処理
		/// </summary>
		private bool LoadExcel(string file, SheetData sheet)
		{
			// An empty return string means success. Any other text is shown as a warning and the
			// title drops its count.
			string err = _excelLoad.GetExcelData(file, sheet);
			if (!string.IsNullOrEmpty(err))
			{
				// エラー表示
				Title = Properties.Resources.AppName;
				MsgBox.Show(this, err, Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}

			Title = string.Format(Properties.Resources.M_Count, vListData.Count);
			return true;
		}

		/// <summary>
		/// CSV処理
		/// </summary>
		private bool LoadCSV(string file, SheetData sheet)
		{
			// Same contract as LoadExcel, but with a new CsvLoad for each call.
			CsvLoad csv = new();
			string err = csv.GetExcelData(file, sheet);
			if (!string.IsNullOrEmpty(err))
			{
				// エラー表示
				Title = Properties.Resources.AppName;
				MsgBox.Show(this, err, Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
				return false;
			}

			Title = string.Format(Properties.Resources.M_Count, vListData.Count);
			return true;
		}
		#endregion

		private GridViewColumn SetColumHead(int order, HeadData data, int height = 26)
		{
			// For order 3 the path is "DIM[3]". It serves as the cell text and tooltip binding,
			// the converter parameter and the header Tag, which sorting and copying later parse.
			string bindText = $"DIM[{order}]";

			var Ghead = new GridViewColumn()
			{
				Width = data.Width,
			};

			// Textブロック
			var textFactory = new FrameworkElementFactory(typeof(Emoji.Wpf.TextBlock));
			var textBinding = new Binding(bindText);
			textFactory.SetBinding(Emoji.Wpf.TextBlock.TextProperty, textBinding);
			textFactory.SetBinding(FrameworkElement.ToolTipProperty, textBinding);

			textFactory.SetValue(HorizontalAlignmentProperty, HorizontalAlignment.Left);
			textFactory.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
			textFactory.SetValue(MarginProperty, new Thickness(6, 0, 7, 0));

			// 表示コントロール
			var colorBinding = new Binding()
			{
				Converter = _ColmColor,
				ConverterParameter = bindText,
			};
			var factory = new FrameworkElementFactory(typeof(Grid));
			factory.SetBinding(Grid.BackgroundProperty, colorBinding);
			// Negative margins stretch the grid over the cell's padding, so the background fills
			// the cell.
			factory.SetValue(FrameworkElement.MarginProperty, new Thickness(-3, -13, -8, -12));
			factory.AppendChild(textFactory);

			// 表示項目
			Ghead.CellTemplate = new DataTemplate { VisualTree = factory };

			// ヘッダー項目
			var gridheader = new GridViewColumnHeader
			{
				Tag = bindText,
				Content = data.Content,
				Height = height,
				ContextMenu = this.FindResource("popHead") as ContextMenu,
			};
			Ghead.Header = gridheader;

			return Ghead;
		}

		/// <summary>
		/// 見出し表示列をセット
		/// </summary>
		public void SetHeadData(List<HeadData> list)
		{
			//errorチェック
			if(0 == list.Count)
			{
				return;
			}

			vListData.Clear();
			_gridColumns.Clear();

			int order = 0;
			foreach (var item in list)
			{
				var ghead = SetColumHead(order, item);
				_gridColumns.Add(ghead);
				order++;
			}
			// The snapshot keeps every column reachable after some are hidden or reordered in
			// _gridColumns.
			_vColmn = new GridViewColumn[_gridColumns.Count];
			_gridColumns.CopyTo(_vColmn, 0);
		}

		/// <summary>
		/// 見出し列のデータチェック
		/// </summary>
		public string HeadCheck(List<HeadData> list, SheetData sheet)
		{
			// The file's headers are checked against the list using the CSV or Excel reader,
			// chosen by extension. The first error text is returned.
			string filePath = cmbFile.Text.Trim('"');
			if (Path.GetExtension(filePath).Equals(".csv", StringComparison.OrdinalIgnoreCase))
			{
				CsvLoad csv = new();
				string csvChk = csv.GetHeadData(list, filePath, sheet);
				if (!string.IsNullOrEmpty(csvChk))
				{
					// チェックエラー
					return csvChk;
				}
			}
			else
			{
				string err = _excelLoad.GetHeadData(list, filePath, sheet);
				if (!string.IsNullOrEmpty(err))
				{
					// チェックエラー
					return err;
				}
			}

			// 列更新
			SetHeadData(list);

			// After the columns are rebuilt, one blank row sized to the header count is added.
			// Setting _LoadFile stops the next load from prompting again.
			vListData.Add(new ColumData(list.Count));
			_LoadFile = filePath;

			Title = Properties.Resources.AppName;
			return string.Empty;
		}

		/// <summary>
		/// One converter instance is shared by every cell template built in SetColumHead.
		/// </summary>
		private static ColmColor _ColmColor = new();				// 見出し列カラー多重変換

		#region ファイル、フォルダ選択
		/// <summary>
		/// ファイル選択
		/// </summary>
		private void Brows_Click(object sender, RoutedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog
			{
				Filter = Properties.Resources.M_FileEXT,
				Title = Properties.Resources.M_FileRead,
			};
			if (true == dlg.ShowDialog())
			{       // ファイル指定ダイアログ表示
				FileInfo fileInfo = new(dlg.FileName);
				// The chosen file is checked again before it is added to the MRU list.
				if (!fileInfo.Exists)
				{
					MsgBox.Show(this, Properties.Resources.E_FILE, Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
					return;
				}
				Properties.Settings.Default.UpdateMRU(dlg.FileName, cmbFile);
			}
		}
		#endregion
		#region 項目選択
		/// <summary>
		/// コレクションサイズ変更イベント
		/// </summary>
		private void listView_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			AdjustColumn();
		}

		/// <summary>
		/// 最終項目にオフセットを加えるカラム調整処理
		/// </summary>
		private void AdjustColumn()
		{
			// Returns the list width left after the other columns. When more rows exist than fit
			// at 24 pixels each, 17 more is taken off. For example, at 800 wide with 500 used, 240
			// high and 15 rows, 10 is less than 15, so the result is 283.
			double GetColumOffset(double width)
			{
				// 列の実効幅取得
				width = listView.ActualWidth - width;
				if (0 == listView.Items.Count)
				{
					return width;
				}

				// オフセット調整
				if (listView.ActualHeight / 24 < listView.Items.Count)
				{
					return width - 17;
				}
				return width;
			}

			// カラム幅調整
			GridViewColumn gCol = null;
			double otherWidth = 0;
			int cnt = 1;
			// Counting finds the last displayed column and sums the actual widths of all the
			// others.
			foreach (var col in _gridColumns)
			{
				if (cnt == _gridColumns.Count)
				{
					gCol = col;             // 最終項目
				}
				else
				{
					otherWidth += col.ActualWidth;
				}
				cnt++;
			}
			if (null == gCol)
			{
				return;
			}

			// 最終項目を伸長
			otherWidth = GetColumOffset(otherWidth);
			// A remaining width of 40 or less leaves the last column's width unchanged.
			if (40 < otherWidth)
			{
				gCol.Width = otherWidth;
			}
		}
		/// <summary>
		/// 項目領域コンテキストメニュー表示前処理
		/// </summary>
		private void ContextMenu_Opened(object sender, RoutedEventArgs e)
		{
			// マウス位置取得
			Point MousePoint = System.Windows.Input.Mouse.GetPosition(this);
			// The mouse X is kept but Y is moved 2 pixels below the list's top, so the hit test
			// lands in the header row over the column where the menu opened.
			MousePoint.Y = listView.TranslatePoint(new Point(0, 2), this).Y;
			var hitres = VisualTreeHelper.HitTest(this, MousePoint);

			var header = GetVisualParent<GridViewColumnHeader>(hitres.VisualHit);
			_HeaderTag = (null == header) ? string.Empty : header.Tag as string;

			if (!(sender is ContextMenu cm))
			{
				return;
			}

			// 選択項目の有効化
			int selCnt = listView.SelectedItems.Count;
			foreach (var obj in cm.Items)
			{
				if (obj is MenuItem item)
				{
					switch (item.Name)
					{
						case "copy":
							// Copy needs a selection, and select-all is disabled once every row is
							// selected.
							item.IsEnabled = (0 < selCnt);
							break;
						case "allsel":
							item.IsEnabled = (selCnt != listView.Items.Count);  // 全選択以外
							break;
					}
				}
			}
			listView.ContextMenu = cm;
		}

		/// <summary>
		/// 全選択
		/// </summary>
		private void Allselect_Click(object sender, RoutedEventArgs e)
		{
			listView.SelectAll();
		}

		/// <summary>
		/// 選択して項目コピー
		/// </summary>
		private void CopyItem_Click(object sender, RoutedEventArgs e)
		{
			Clipboard.SetText(GetSelectData());
		}
		#endregion

		#region 見出し表示操作
		private void ContextHead_Opened(object sender, RoutedEventArgs e)
		{
			if(!(sender is ContextMenu popEx))
			{
				return;
			}

			// Finds the header under the mouse. Without one, the menu keeps its previous items.
			Point MousePoint = System.Windows.Input.Mouse.GetPosition(this);
			var hitres = VisualTreeHelper.HitTest(this, MousePoint);
			var header = GetVisualParent<GridViewColumnHeader>(hitres.VisualHit);
			_HeaderTag = (null == header) ? string.Empty : header.Tag as string;
			if (null == header)
			{
				return;
			}

			// 項目構築
			popEx.Items.Clear();

			// 有効以外からカラムを削除して追加
			var list = new List<GridViewColumn>(_vColmn);
			// Displayed columns come first as checked items in display order, and are removed from
			// the copy of _vColmn so that only hidden columns remain.
			foreach (var col in _gridColumns)
			{
				var curHead = col.Header as GridViewColumnHeader;
				var item = new MenuItem
				{
					Header = curHead.Content,
					Tag = curHead.Tag,
					IsCheckable = true,
					IsChecked = true,
				};
				item.Click += SelectHead_Click;
				popEx.Items.Add(item);

				// 有効以外からカラムを削除
				list.RemoveAll(x => (x.Header as GridViewColumnHeader).Tag == curHead.Tag);
			}

			// 無効項目の追加
			foreach (var col in list)
			{
				var curHead = col.Header as GridViewColumnHeader;
				var item = new MenuItem
				{
					Header = curHead.Content,
					Tag = curHead.Tag,
					IsCheckable = true,
					IsChecked = false,
				};
				item.Click += SelectHead_Click;
				popEx.Items.Add(item);
			}

			// 設定画面項目
			var setting = new MenuItem()
			{
				Header = Properties.Resources.M_Setting,
			};
			setting.Click += Setting_Click;

			var icon = new System.Windows.Controls.Image();
			icon.Source = new BitmapImage(new Uri("pack://application:,,,/Resources/Head.png"));
			icon.Width = icon.Height = 16;
			setting.Icon = icon;

			popEx.Items.Add(setting);

			// 見出しにコンテキスト登録
			header.ContextMenu = popEx;
		}

		/// <summary>
		/// メニュー項目選択イベント
		/// </summary>
		private void SelectHead_Click(object sender, RoutedEventArgs e)
		{
			if (!(sender is MenuItem item))
			{
				return;
			}

			// Because the items are checkable, IsChecked already shows the new state when Click
			// runs.
			if (item.IsChecked)
			{
				// 表示：有効列追加
				int cnt = 0;
				foreach (var gcol in _gridColumns)
				{
					var gColmnHead = gcol.Header as GridViewColumnHeader;
					if (_HeaderTag == (string)gColmnHead.Tag)
					{
						// 見つけた場所へチェック項目挿入
						foreach (var col in _vColmn)
						{
							var vHead = col.Header as GridViewColumnHeader;
							if ((string)item.Tag == (string)vHead.Tag)
							{
								// The column is inserted just right of the header the menu opened
								// on. For example, with A, B, C shown and the menu opened on B,
								// checking D gives A, B, D, C.
								_gridColumns.Insert(cnt + 1, col);
							}
						}
						return;
					}
					cnt++;
				}
			}
			else
			{
				foreach (var col in _gridColumns)
				{
					// 項目削除
					var head = col.Header as GridViewColumnHeader;
					if ((string)item.Tag == (string)head.Tag)
					{
						// Returning right after Remove ends the enumeration as soon as the
						// collection has changed.
						_gridColumns.Remove(col);
						return;
					}
				}
			}
		}

		private void listView_SortClick(object sender, RoutedEventArgs e)
		{
			if (!(e.OriginalSource is GridViewColumnHeader column))
			{
				return;
			}

			string header = column.Tag as string;

			try
			{
				// The old adorner and sort description are removed before any new one is added.
				if (null != _CurSortCol)
				{
					if (null != _CurAdorner)
					{
						AdornerLayer.GetAdornerLayer(_CurSortCol).Remove(_CurAdorner);
					}
					listView.Items.SortDescriptions.Clear();
				}
				SortType newSortType = SortType.Ascending;
				// Repeated clicks on one header cycle ascending, descending, original, and back to
				// ascending. A different header always starts ascending.
				if (_CurSortCol == column)
				{
					if (_CurSortType == SortType.Ascending)
					{
						newSortType = SortType.Descending;
					}
					else if (_CurSortType == SortType.Descending)
					{
						newSortType = SortType.Orignal;
					}
				}
				// In the original state the header stays current but has no sort description, so
				// its next click sorts ascending.
				_CurSortCol = column;
				_CurSortType = newSortType;

				if (newSortType != SortType.Orignal)
				{
					ListSortDirection newDir = newSortType == SortType.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending;

					// ソートアドーナの設定
					_CurAdorner = new SortAdorner(_CurSortCol, newDir);
					AdornerLayer.GetAdornerLayer(_CurSortCol).Add(_CurAdorner);

					// ソート項目設定
					listView.Items.SortDescriptions.Add(new SortDescription(header, newDir));
				}
				// 表示更新
				listView.Items.Refresh();
			}
			catch
			{
			}
			if (null != listView.SelectedItem)
			{
				listView.ScrollIntoView(listView.SelectedItem);
			}
		}

		/// <summary>
		/// 項目名によるソート判定
		/// </summary>
		public bool SortColumn(string key)
		{
			// True only when the key is the sorted column's tag and the state is ascending or
			// descending.
			if (null == _CurSortCol || key != (string)_CurSortCol.Tag)
			{
				return false;
			}
			return !(SortType.Orignal == _CurSortType);
		}
		#endregion

		/// <summary>
		/// 項目選択データ取得
		/// </summary>
		public string GetSelectData()
		{
			StringBuilder sb = new();
			foreach (var item in listView.SelectedItems)
			{
				ColumData cData = item as ColumData;
				// With Shift held and a header tag remembered, each row gives only that column's
				// value. Otherwise it gives the displayed columns in display order, joined by
				// commas, and each row ends with "\n".
				if (Keyboard.Modifiers == ModifierKeys.Shift && false == string.IsNullOrEmpty(_HeaderTag))
				{
					// Shift現在の見出しのみ
					sb.Append(columData(_HeaderTag, cData) + "\n");
				}
				else
				{
					string line = string.Empty;
					foreach (var col in _gridColumns)
					{
						string tag = (col.Header as GridViewColumnHeader).Tag as string;
						line += columData(tag, cData) + ",";
					}
					sb.Append(line.TrimEnd(',') + "\n");
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// 見出しタグに対応した文字データ取得
		/// </summary>
		private string columData(string tag, ColumData item)
		{
			// Reads the index between the first '[' and ']'. For example, "DIM[12]" gives s=4 and
			// e=6, so the substring is "12". Missing brackets or a non-number give an empty
			// string.
			int s = tag.IndexOf('[');
			int e = tag.IndexOf(']');
			if (s < 0 || e < 0)
			{
				return string.Empty;
			}
			s++;

			int index;
			if (!int.TryParse(tag.Substring(s, (e - s)), out index))
			{
				return string.Empty;
			}
			return item.DIM[index];
		}

		/// <summary>
		/// 下線文字クリック
		/// </summary>
		private void listView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			var dep = e.OriginalSource as DependencyObject;
			var listViewItem = GetVisualParent<ListViewItem>(dep);

			// 選択クリックデータ取得
			var item = (null == listViewItem) ? null : listView.ItemContainerGenerator.ItemFromContainer(listViewItem);

			// Only a press on a row that is already selected starts a drag. Presses on other rows
			// fall through to normal selection.
			if (item != null && listView.SelectedItems.Contains(item))
			{
				
				// When every row is selected, the selection is narrowed to the clicked row before
				// dragging.
				if ( listView.SelectedItems.Count == listView.Items.Count )
				{
					listView.SelectedItem = item;				// 全選択時はクリック項目のみ
				}
				if (!IsFocused)
				{
					Focus();
				}

				// ドラッグ開始
				DragDrop.DoDragDrop(this, GetSelectData(), System.Windows.DragDropEffects.Copy);
				// Marking the press handled stops the ListView from changing the selection during
				// the drag.
				e.Handled = true;
				return;
			}
		}
	}
}
