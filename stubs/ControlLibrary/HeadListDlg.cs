// Stand-in for the maker's ControlLibrary, which no package registry serves:
// only the members Extraction calls, written from those callers.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace ControlLibrary
{
    public class CheckedListBoxItem
    {
        public string Text { get; set; }
        public object ValueMember { get; set; }
        public bool IsChecked { get; set; }
    }

    /// <summary>
    /// 表示列の選択と並び替え
    /// </summary>
    public class HeadListDlg : Window
    {
        public ListBox ListData { get; } = new ListBox { Height = 240, MinWidth = 200 };
        public string DlgPosition { get; private set; } = string.Empty;

        public HeadListDlg(Window owner, GridViewColumnCollection shown, GridViewColumn[] all, string position)
        {
            Owner = owner;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            SourceInitialized += (s, e) => Win32API.SetWindowPosition(position, this);
            Closing += (s, e) => DlgPosition = Win32API.GetWindowPosition(this);

            // 表示列 (表示順) の後に非表示列
            foreach (var col in shown.Concat(all.Where(x => !shown.Contains(x))))
            {
                var head = col.Header as GridViewColumnHeader;
                ListData.Items.Add(new CheckedListBoxItem { Text = head?.Content?.ToString(), ValueMember = head?.Tag, IsChecked = shown.Contains(col) });
            }
            var check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding(nameof(CheckedListBoxItem.IsChecked)));
            check.SetBinding(ContentControl.ContentProperty, new Binding(nameof(CheckedListBoxItem.Text)));
            ListData.ItemTemplate = new DataTemplate { VisualTree = check };

            var buttons = new StackPanel { Margin = new Thickness(8, 0, 0, 0) };
            buttons.Children.Add(NewButton("▲", (s, e) => MoveItem(-1)));
            buttons.Children.Add(NewButton("▼", (s, e) => MoveItem(1)));
            buttons.Children.Add(NewButton("OK", (s, e) => DialogResult = true));
            var cancel = NewButton("Cancel", (s, e) => DialogResult = false);
            cancel.IsCancel = true;
            buttons.Children.Add(cancel);

            var panel = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(buttons, Dock.Right);
            panel.Children.Add(buttons);
            panel.Children.Add(ListData);
            Content = panel;
        }

        private static Button NewButton(string text, RoutedEventHandler click)
        {
            var button = new Button { Content = text, MinWidth = 70, Margin = new Thickness(0, 0, 0, 4) };
            button.Click += click;
            return button;
        }

        /// <summary>
        /// 選択項目を step 移動
        /// </summary>
        private void MoveItem(int step)
        {
            int index = ListData.SelectedIndex;
            int to = index + step;
            if (index < 0 || to < 0 || ListData.Items.Count <= to)
            {
                return;
            }
            var item = ListData.Items[index];
            ListData.Items.RemoveAt(index);
            ListData.Items.Insert(to, item);
            ListData.SelectedIndex = to;
        }
    }
}
