/*
 * Three WPF value converters for one-way bindings. ColmColor shades a header list column when the
 * main window reports it as the sort column. ItemColor greys recent-file entries whose path no
 * longer exists, and ItemIcon supplies a 16-pixel icon for a recent file's path. Each builds its
 * result afresh on every Convert call, and none of them can write a value back.
 */
using Microsoft.Office.Core;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using static ControlLibrary.Win32API;

namespace Extraction
{
    /// <summary>
    /// ヘッダリストのソート対象列背景色
    /// </summary>
    public class ColmColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is ignored, the converter parameter must be a column name string,
            // and the main window must be a MainWindow. A match gives grey 224 at alpha 111 of
            // 255, about 44 percent opaque, so the cell content still shows through.
            Color color = (Application.Current.MainWindow as MainWindow).SortColumn((string)parameter) ? Color.FromArgb(111, 224, 224, 224) : Colors.Transparent;
            return new SolidColorBrush(color);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // These converters are one-way, so a binding that writes back reaches this throw.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// TextBlockのボーダーに一致させる
    /// </summary>
    public class ItemColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A recent file that no longer exists is greyed, the same test as MRUItem.Tip.
            return value is MRUItem item && !System.IO.Path.Exists(item.FilePath) ? SystemColors.GrayTextBrush : SystemColors.ControlTextBrush;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// ファイル名からアイコンを取得
    /// </summary>
    public class ItemIcon : IValueConverter
    {
        /// <summary>
        /// アイコン取得
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value is expected to be an MRUItem; the icon is requested at 16 pixels and
            // only its image source is returned.
            return ControlLibrary.MruManage.IconImage((value as MRUItem).FilePath, 16).Source;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
