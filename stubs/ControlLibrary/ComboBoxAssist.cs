// Stand-in for the maker's ControlLibrary, which no package registry serves:
// a ComboBox that shows a greyed watermark while its text is empty.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ControlLibrary
{
    public class ComboBoxAssist : ComboBox
    {
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register(nameof(Watermark), typeof(string), typeof(ComboBoxAssist), new PropertyMetadata(string.Empty, OnWatermarkChanged));

        /// <summary>
        /// 透かし文字の色 (themes/generic.xaml のスタイルで設定)
        /// </summary>
        public static readonly DependencyProperty WatermarkBrushProperty =
            DependencyProperty.Register(nameof(WatermarkBrush), typeof(Brush), typeof(ComboBoxAssist), new PropertyMetadata(Brushes.Gray, OnWatermarkChanged));

        public ComboBoxAssist()
        {
            AddHandler(TextBoxBase.TextChangedEvent, new TextChangedEventHandler((s, e) => ShowWatermark()));
            Loaded += (s, e) => ShowWatermark();
        }

        public string Watermark
        {
            get => (string)GetValue(WatermarkProperty);
            set => SetValue(WatermarkProperty, value);
        }

        public Brush WatermarkBrush
        {
            get => (Brush)GetValue(WatermarkBrushProperty);
            set => SetValue(WatermarkBrushProperty, value);
        }

        /// <summary>
        /// テーマ変更時にスタイルの色を再適用
        /// </summary>
        public void ChangeTheme()
        {
            SetResourceReference(StyleProperty, typeof(ComboBoxAssist));
            ShowWatermark();
        }

        private static void OnWatermarkChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ComboBoxAssist).ShowWatermark();
        }

        private void ShowWatermark()
        {
            if (string.IsNullOrEmpty(Text))
            {
                var mark = new TextBlock { Text = Watermark, Foreground = WatermarkBrush, Margin = new Thickness(4, 0, 0, 0) };
                Background = new VisualBrush(mark) { Stretch = Stretch.None, AlignmentX = AlignmentX.Left };
            }
            else
            {
                ClearValue(BackgroundProperty);
            }
        }
    }
}
