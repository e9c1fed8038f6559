// Stand-in for the maker's ControlLibrary, which no package registry serves:
// only the members Extraction calls, written from those callers.
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace ControlLibrary
{
    /// <summary>
    /// Windows API とウィンドウ位置
    /// </summary>
    public static class Win32API
    {
        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_SIZE = 0xF000;
        public const int SC_MOVE = 0xF010;
        public const int SC_MINIMIZE = 0xF020;
        public const int SC_MAXIMIZE = 0xF030;
        public const int SC_RESTORE = 0xF120;
        private const int SC_MOUSEMENU = 0xF090;
        private const int SC_KEYMENU = 0xF100;
        private const int WM_NCRBUTTONUP = 0x00A5;
        private const int HTCAPTION = 2;

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// ウィンドウ位置 "left,top,width,height,state"
        /// </summary>
        public static string GetWindowPosition(Window window, string name = "")
        {
            Rect rc = WindowState.Normal == window.WindowState
                ? new Rect(window.Left, window.Top, window.ActualWidth, window.ActualHeight) : window.RestoreBounds;
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4}", rc.Left, rc.Top, rc.Width, rc.Height, window.WindowState);
        }

        /// <summary>
        /// ウィンドウ位置復元 (読めない時はそのまま)
        /// </summary>
        public static void SetWindowPosition(string text, Window window, bool size = false, bool state = false)
        {
            string[] v = (text ?? string.Empty).Split(',');
            var rc = new double[4];
            for (int i = 0; i < rc.Length; i++)
            {
                if (v.Length != 5 || !double.TryParse(v[i], NumberStyles.Float, CultureInfo.InvariantCulture, out rc[i]))
                {
                    return;
                }
            }
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            window.Left = rc[0];
            window.Top = rc[1];
            if (size)
            {
                window.Width = rc[2];
                window.Height = rc[3];
            }
            if (state && nameof(WindowState.Maximized) == v[4])
            {
                window.WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// Windows のシステムメニューを開くメッセージなら show を呼ぶ
        /// </summary>
        public static void SystemMenu(Action show, int msg, IntPtr wParam, ref bool handled)
        {
            int cmd = (int)wParam & 0xFFF0;
            if ((WM_NCRBUTTONUP == msg && HTCAPTION == (int)wParam) ||
                (WM_SYSCOMMAND == msg && (SC_KEYMENU == cmd || SC_MOUSEMENU == cmd)))
            {
                show();
                handled = true;
            }
        }

        /// <summary>
        /// 最も近い T 型の親
        /// </summary>
        public static T GetVisualParent<T>(DependencyObject obj) where T : DependencyObject
        {
            while (null != obj && !(obj is T))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }
            return obj as T;
        }
    }
}
