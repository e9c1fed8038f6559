/*
 * Editable copy of the sheet and range settings, bound to SettingDlg. The constructor takes a
 * snapshot of Properties.Settings.Default, the properties raise change notifications through
 * SetProperty, and Save copies the current values back. Edits therefore reach the settings only
 * when Save is called. ConvColum switches the two column fields between letter form and number
 * text for CSV mode. Callers must convert back to letters before Save, as SettingDlg does.
 */
namespace Extraction
{
    /// <summary>
    /// Excelデータ
    /// </summary>
    public class SheetData : ControlLibrary.ViewModelBase
    {
        #region field
        private string _name;
        private string _minColum;
        private string _maxColum;
        private int _headLine;
        private int _minLine;
        private int _maxLine;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SheetData()
        {
            _name = Properties.Settings.Default.Sheet;
            _minColum = Properties.Settings.Default.MinColum;
            _maxColum = Properties.Settings.Default.MaxColum;
            _headLine = Properties.Settings.Default.HeadLine;
            _minLine = Properties.Settings.Default.MinLine;
            _maxLine = Properties.Settings.Default.MaxLine;
        }

        /// <summary>
        /// 数値表現
        /// </summary>
        public void ConvColum(bool csv)
        {
            // true turns column letters into their number text, and false turns number text back
            // into letters.
            if (csv)
            {
                // The fields are written directly, bypassing SetProperty, so this rewrite raises
                // no change notification.
                _minColum = ExcelUtil.FromBase26(_minColum).ToString();
                _maxColum = ExcelUtil.FromBase26(_maxColum).ToString();
            }
            else
            {
                // int.Parse throws FormatException when the text is not a whole number, so both
                // columns must hold digits at this point.
                _minColum = ExcelUtil.ToBase26(int.Parse(_minColum));
                _maxColum = ExcelUtil.ToBase26(int.Parse(_maxColum));
            }
        }

        /// <summary>
        /// 設定保存
        /// </summary>
        public void Save()
        {
            // Whatever form the columns are in at this moment is stored as is.
            Properties.Settings.Default.Sheet = Name;
            Properties.Settings.Default.MinColum = MinColum;
            Properties.Settings.Default.MaxColum = MaxColum;
            Properties.Settings.Default.HeadLine = HeadLine;
            Properties.Settings.Default.MinLine = MinLine;
            Properties.Settings.Default.MaxLine = MaxLine;
        }

        #region property
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public string MinColum { get => _minColum; set => SetProperty(ref _minColum, value); }
        public string MaxColum { get => _maxColum; set => SetProperty(ref _maxColum, value); }
        public int HeadLine { get => _headLine; set => SetProperty(ref _headLine, value); }
        public int MinLine { get => _minLine; set => SetProperty(ref _minLine, value); }
        public int MaxLine { get => _maxLine; set => SetProperty(ref _maxLine, value); }
        #endregion
    }
}
