/*
 * Attached properties that restrict a TextBox to digits or to letters. Setting either IsNumeric or
 * IsAlpha runs the shared IsTextChanged callback. That callback detaches the key and text handlers
 * and attaches them again, together with a paste handler, only when the new value is true.
 * OnKeyDown filters keystrokes, OnTextChanged tidies the text after each edit, and pastes pass
 * through ValidateValue. ValidateValue either takes the whole clipboard string as the new text or
 * rejects it. A box counts as numeric when IsNumeric is true; otherwise every handler treats it as
 * alphabetic.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Extraction
{
    public class TextBoxBehaviors
    {
        #region digit 関連
        /// <summary>
        /// Defaults to false; changing it to true attaches the handlers through IsTextChanged.
        /// </summary>
        public static readonly DependencyProperty IsNumericProperty =
        DependencyProperty.RegisterAttached("IsNumeric", typeof(bool), typeof(TextBoxBehaviors), new UIPropertyMetadata(false, IsTextChanged));

        /// <summary>
        /// This Get and Set pair is what XAML uses for the attached property, and the attribute
        /// limits designer browsing to TextBox targets.
        /// </summary>
        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static bool GetIsNumeric(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsNumericProperty);
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetIsNumeric(DependencyObject obj, bool value)
        {
            obj.SetValue(IsNumericProperty, value);
        }
        #endregion

        #region IsAlpha 関連
        /// <summary>
        /// Defaults to false and shares IsTextChanged with IsNumeric.
        /// </summary>
        public static readonly DependencyProperty IsAlphaProperty =
        DependencyProperty.RegisterAttached("IsAlpha", typeof(bool), typeof(TextBoxBehaviors), new UIPropertyMetadata(false, IsTextChanged));

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static bool GetIsAlpha(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsAlphaProperty);
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetIsAlpha(DependencyObject obj, bool value)
        {
            obj.SetValue(IsAlphaProperty, value);
        }
        #endregion

        // プロパティ変更時処理
        // ここでハンドラーの追加・削除を行う
        private static void IsTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            // Targets that are not TextBox controls are ignored.
            if (textBox == null)
                return;
            // ハンドラ削除
            textBox.KeyDown -= OnKeyDown;
            // The handlers are removed first, so setting the property to true again does not
            // attach them twice.
            textBox.TextChanged -= OnTextChanged;
            if ((bool)e.NewValue)
            {
                //ハンドラ追加
                textBox.KeyDown += OnKeyDown;
                textBox.TextChanged += OnTextChanged;
                DataObject.AddPastingHandler(textBox, TextBoxPastingEventHandler);
            }
        }

        /// <summary>
        /// 貼り付け処理
        /// </summary>
        private static void TextBoxPastingEventHandler(object sender, DataObjectPastingEventArgs e)
        {
            string text;
            var textBox = sender as TextBox;
            var data = e.DataObject.GetData(typeof(string)) as string;
            // An accepted paste replaces the whole text rather than inserting at the caret; a
            // rejected one leaves the text as it was.
            if ((text = ValidateValue(textBox, data)) != null && !string.IsNullOrEmpty(text))
                textBox.Text = text;
            // The default paste is always cancelled, so the assignment above is the only way a
            // paste changes the text.
            e.CancelCommand();
            e.Handled = true;
        }

        /// <summary>
        /// Key入力時
        /// </summary>
        private static void OnKeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;

            // Numeric boxes accept only digits (the top-row keys without Shift, which would type
            // symbols), Back, Delete and Tab. Alpha boxes accept only the keys A to Z, which also
            // blocks Tab and Back.
            if ((bool)textBox.GetValue(IsNumericProperty))
            {
                if (((Key.D0 <= e.Key && e.Key <= Key.D9 && 0 == (e.KeyboardDevice.Modifiers & ModifierKeys.Shift))  || (Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9)
                    || Key.Back == e.Key || Key.Delete == e.Key || Key.Tab == e.Key))
                    e.Handled = false;
                else
                    e.Handled = true;
            }
            else
                e.Handled = !(Key.A <= e.Key && e.Key <= Key.Z);

        }

        /// <summary>
        /// 文字変更時処理
        /// </summary>
        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;

            if ((bool)textBox.GetValue(IsNumericProperty))
            {
                // An emptied numeric box is refilled with "0", so it never stays blank. That
                // assignment raises TextChanged once more, which now finds "0" and stops.
                if (string.IsNullOrEmpty(textBox.Text))
                    textBox.Text = "0";
            }
            else
            {
                // Lowercase input is uppercased. Replacing Text moves the caret back to the start,
                // so it is put at the end again.
                textBox.Text = textBox.Text.ToUpper();
                textBox.Select(textBox.Text.Length, 0);
            }
        }

        /// <summary>
        /// 入力値の検証
        /// </summary>
        static string ValidateValue(TextBox textBox, string data)
        {
            if (textBox == null)
                return string.Empty;
            if ((bool)textBox.GetValue(IsNumericProperty))
            {
                // The text passes only when it is digits alone, apart from surrounding white space
                // that int.Parse skips; for example "1a" fails.
                var regex = new System.Text.RegularExpressions.Regex(@"^\s*[0-9]+\s*$");

                return regex.IsMatch(data) ? data : string.Empty;
            }
            else
            {
                // This test is case-sensitive and unanchored. "a1B" passes because it holds B, and
                // OnTextChanged then makes it "A1B"; "abc" fails.
                var regex = new System.Text.RegularExpressions.Regex("[A-Z]");

                return regex.IsMatch(data) ? data : string.Empty;
            }
        }
    }
}
