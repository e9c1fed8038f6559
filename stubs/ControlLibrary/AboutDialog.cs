// Stand-in for the maker's ControlLibrary, which no package registry serves:
// only the members Extraction calls, written from those callers.
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using System.Windows.Media;

namespace ControlLibrary
{
    public class VersionInfo
    {
        public string Title { get; set; }
        public double Version { get; set; }
        public string VectorUrl { get; set; }
        public string Copyright { get; set; }
        public ImageSource IconImage { get; set; }
    }

    /// <summary>
    /// バージョン情報ダイアログ
    /// </summary>
    public class AboutDialog : Window
    {
        public AboutDialog(VersionInfo info)
        {
            Title = info.Title;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;

            var link = new Hyperlink(new Run(info.VectorUrl)) { NavigateUri = new Uri(info.VectorUrl) };
            link.RequestNavigate += (s, e) => Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            var ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, MinWidth = 70, Margin = new Thickness(0, 8, 0, 0), HorizontalAlignment = HorizontalAlignment.Right };

            var text = new StackPanel { Margin = new Thickness(8, 0, 0, 0) };
            text.Children.Add(new TextBlock { Text = info.Title, FontWeight = FontWeights.Bold });
            text.Children.Add(new TextBlock { Text = $"Version {info.Version:0.0}" });
            text.Children.Add(new TextBlock { Text = info.Copyright });
            text.Children.Add(new TextBlock(link));
            text.Children.Add(ok);

            var icon = new Image { Source = info.IconImage, Width = 32, Height = 32, VerticalAlignment = VerticalAlignment.Top };
            var panel = new DockPanel { Margin = new Thickness(12) };
            DockPanel.SetDock(icon, Dock.Left);
            panel.Children.Add(icon);
            panel.Children.Add(text);
            Content = panel;
        }

        /// <summary>
        /// owner のウィンドウハンドル上にモーダル表示
        /// </summary>
        public bool? Show3(IntPtr owner)
        {
            new WindowInteropHelper(this).Owner = owner;
            return ShowDialog();
        }
    }
}
