using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace Extraction
{
    /// <summary>
    /// Excel ブック読込 (ClosedXML)
    /// </summary>
    public class ExcelFile : IDisposable
    {
        private FileStream _stream;
        private XLWorkbook _book;
        private IXLWorksheet _sheet;

        /// <summary>
        /// ブックを開く (readOnly: 他のアプリが開いていても読込む)
        /// </summary>
        public bool Open(string file, bool readOnly)
        {
            try
            {
                _stream = new FileStream(file, FileMode.Open, FileAccess.Read, readOnly ? FileShare.ReadWrite : FileShare.Read);
                _book = new XLWorkbook(_stream);
            }
            catch (Exception)
            {
                // A missing file, a CSV or an old .xls is not a workbook that can be read.
                return false;
            }
            return true;
        }

        /// <summary>
        /// シート選択
        /// </summary>
        public bool Sheets(string name)
        {
            return _book.TryGetWorksheet(name, out _sheet);
        }

        /// <summary>
        /// 列 ("A" or "A:J") の値がある最終行 (無ければ 0)
        /// </summary>
        public int GetMaxRow(string columns)
        {
            // As in Excel, "D:B" is the same columns as "B:D".
            var ends = columns.Split(':').Select(ExcelUtil.ToColumnNumber).ToArray();
            var cells = _sheet.Columns(ends.Min(), ends.Max()).CellsUsed();
            return cells.Select(c => c.Address.RowNumber).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// 領域 ("A2:J100") の値を [行, 列] (1 始まり) で取得
        /// </summary>
        public object[,] ReadRange(string area)
        {
            var range = _sheet.Range(area);
            var arr = (object[,])Array.CreateInstance(typeof(object), new[] { range.RowCount(), range.ColumnCount() }, new[] { 1, 1 });
            for (int row = 1; row <= arr.GetLength(0); row++)
            {
                for (int col = 1; col <= arr.GetLength(1); col++)
                {
                    var value = range.Cell(row, col).Value;
                    arr[row, col] = value.Type switch
                    {
                        XLDataType.Number => value.GetNumber(),
                        XLDataType.Text => value.GetText(),
                        XLDataType.Boolean => value.GetBoolean(),
                        XLDataType.DateTime => value.GetDateTime(),
                        XLDataType.TimeSpan => value.GetUnifiedNumber(),
                        XLDataType.Error => value.ToString(),
                        _ => null,
                    };
                }
            }
            return arr;
        }

        public void Dispose()
        {
            _book?.Dispose();
            _stream?.Dispose();
        }
    }
}
