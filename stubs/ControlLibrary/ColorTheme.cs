// Stand-in for the maker's ControlLibrary, which no package registry serves:
// a plain theme stand-in that keeps the Windows colours and only spots a theme change.
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace ControlLibrary
{
    public class ColorTheme
    {
        private const int WM_SETTINGCHANGE = 0x001A;

        public static void DllHook(bool enable)
        {
        }

        public void Setup(Window window, bool dark)
        {
        }

        /// <summary>
        /// テーマ変更通知か
        /// </summary>
        public bool CheckTheme(Window window, int msg, IntPtr lParam, bool update)
        {
            return WM_SETTINGCHANGE == msg && IntPtr.Zero != lParam && "ImmersiveColorSet" == Marshal.PtrToStringUni(lParam);
        }
    }
}
