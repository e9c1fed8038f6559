    /*
     * Settings dialog for the sheet name, column range and header and data row range, bound to a
     * SheetData built from the current saved settings. In CSV mode it shows the columns as numbers
     * and disables the sheet field. It converts the columns to letters around each call into
     * MainWindow.HeadCheck and again before saving. Load and OK both read the header list. OK
     * writes the settings only if that read succeeds, then stores the header list and closes with
     * a true result. The window has its own chrome: its position is restored and saved with the
     * settings, and a message hook plus Alt+Space open a themed system menu.
     */
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using static ControlLibrary.Win32API;
    using System.Windows.Interop;
    using System.Windows.Controls.Primitives;
    using ControlLibrary;

    namespace Extraction
    {

        /// <summary>
        /// 設定画面
        /// </summary>
        public partial class SettingDlg : Window
        {
            #region プロパティ
            /// <summary>
            /// This is valid only once the window has a native handle, which is why it is first
            /// used in Loaded rather than the constructor.
            /// </summary>
            private IntPtr Handle => new WindowInteropHelper(this).Handle;
            private ContextMenu SystemMenu => Resources["systemMenu"] as ContextMenu;
            /// <summary>
            /// Set to true once a header read succeeds; nothing in this class resets it to false,
            /// even when a later check fails.
            /// </summary>
            public bool HeadUpdate { get; private set; }
            #endregion

            #region field
            private bool _csvMode;
            private ColorTheme _Theme = new ColorTheme();
            /// <summary>
            /// Filled by MainWindow.HeadCheck and cleared before each check. On OK this same list
            /// object becomes the stored header data.
            /// </summary>
            private List<HeadData> _headList = new List<HeadData>();
            #endregion

            /// <summary>
            /// コンストラクタ
            /// </summary>
            public SettingDlg(bool csv)
            {
                _csvMode = csv;
                InitializeComponent();
                Loaded += SettingDlg_Loaded;
                Title = Properties.Resources.M_Setting;
                // Edits go into this copy, not into the settings. Closing without OK changes only
                // the saved window position.
                DataContext = new SheetData();
                SourceInitialized += (s, e) => SetWindowPosition(Properties.Settings.Default.SettingDlg, this);
                Closing += (s, e) => Properties.Settings.Default.SettingDlg = GetWindowPosition(this);
                if (_csvMode)
                {
                    (DataContext as SheetData).ConvColum(true);
                    LSheet.IsEnabled = TSheet.IsEnabled = false;
                    // Both attached properties share one change callback, which detaches the key
                    // and text handlers whenever one is switched off. Turning IsAlpha off first
                    // and IsNumeric on afterwards leaves the numeric handlers attached.
                    TextBoxBehaviors.SetIsAlpha(TMinColum, false);
                    TextBoxBehaviors.SetIsAlpha(TMaxColum, false);
                    TextBoxBehaviors.SetIsNumeric(TMinColum, true);
                    TextBoxBehaviors.SetIsNumeric(TMaxColum, true);
                }
            }

            /// <summary>
            /// ダイアログ内容作成
            /// </summary>
            private void SettingDlg_Loaded(object sender, RoutedEventArgs e)
            {
                _Theme.Setup(this, false);
                // The hook needs the native handle, which exists by Loaded.
                HwndSource.FromHwnd(Handle).AddHook(WndProc);
            }

            /// <summary>
            /// ドラッグ移動
            /// </summary>
            private void Move_Click(object sender, RoutedEventArgs e)
            {
                SendMessage(Handle, WM_SYSCOMMAND, SC_MOVE, IntPtr.Zero);
            }

            /// <summary>
            /// ダイアログを閉じる
            /// </summary>
            private void Close_Click(object sender, RoutedEventArgs e)
            {
                Close();
            }

            /// <summary>
            /// カスタムポップアップ位置合わせ(マークの右端を起点とした場合のマークの右端を起点としたポップアップの相対座標)
            /// </summary>
            public CustomPopupPlacement[] placePopup(Size popupSize, Size targetSize, Point offset)
            {
                // A single placement at offset (0,0) puts the popup's top-left corner at the
                // target's top-left corner.
                CustomPopupPlacement place = new CustomPopupPlacement(new Point(0, 0), PopupPrimaryAxis.Vertical);
                return new CustomPopupPlacement[] { place };
            }

            /// <summary>
            /// コンテキストメニュー表示
            /// </summary>
            private void ShowContextMenu()
            {
                if (SystemMenu == null)
                    return;

                SystemMenu.PlacementTarget = this;
                SystemMenu.IsOpen = true;
            }

            /// <summary>
            /// キーを押した時の処理
            /// </summary>
            protected override void OnKeyDown(KeyEventArgs e)
            {
                // While Alt is held, WPF reports the key as Key.System and puts the real key in
                // SystemKey, so Space has to be tested there.
                if (Keyboard.Modifiers == ModifierKeys.Alt && e.SystemKey == Key.Space)
                {
                    ShowContextMenu();
                    e.Handled = true;
                }
                else
                {
                    base.OnKeyDown(e);
                }
            }

            /// <summary>
            /// フックメッセージハンドラ
            /// </summary>
            private nint WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
            {
                Win32API.SystemMenu(() => ShowContextMenu(), msg, wParam, ref handled);

                // The theme handler gets each message, and any message it reports as consumed is
                // marked handled.
                if (_Theme.CheckTheme(this, msg, lParam, true))
                    handled = true;
                return IntPtr.Zero;
            }

            /// <summary>
            /// ヘッダ項目の読み込み
            /// </summary>
            private void Load_Click(object sender, RoutedEventArgs e)
            {
                HeadCheck();
            }

            /// <summary>
            /// ヘッダ項目の取得確認
            /// </summary>
            private bool HeadCheck()
            {
                _headList.Clear();
                SheetData sheetData = DataContext as SheetData;
                // The check is called with letter columns and then switched back to numbers, so
                // the dialog keeps showing digits.
                if (_csvMode)
                    sheetData.ConvColum(false);
                string message = (Application.Current.MainWindow as MainWindow).HeadCheck(_headList, sheetData);
                if (_csvMode)
                    sheetData.ConvColum(true);

                // A null or empty message means the header read succeeded.
                if (!string.IsNullOrEmpty(message))
                {
                    // Excel読み込み中にエラー
                    MsgBox.Show(this, message, Properties.Resources.AppName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                HeadUpdate = true;
                return true;
            }

            /// <summary>
            /// ダイアログOK
            /// </summary>
            private void OK_Click(object sender, RoutedEventArgs e)
            {
                // The header list is read again here, so it matches the current fields even if
                // Load was never pressed.
                if (!HeadCheck())
                    return;
                SheetData sheetData = DataContext as SheetData;
                // The columns are converted to letters before Save so the settings always hold
                // letter columns; they are not switched back because the dialog closes.
                if (_csvMode)
                    sheetData.ConvColum(false);
                sheetData.Save();
                // This replaces the stored header list with the reference to _headList, not a copy
                // of its items.
                Properties.Settings.Default.vColumData = _headList;
                DialogResult = true;
            }
        }
    }
