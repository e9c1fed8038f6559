/*
 * Reads a chosen block of a worksheet through ExcelFile: GetHeadData appends one HeadData per
 * column of the header row to the caller's list, while GetExcelData refills the shared
 * MainWindow.vListData with one ColumData per row. Both open the workbook, select the sheet by
 * name, build the range with ColumCheck and read it in one ReadRange call, dropping the extra
 * column ColumCheck adds for a single-column selection. Errors come back as the exception message,
 * an empty string means success, and the workbook is disposed in finally either way.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Extraction
{
    public class ExcelLoad
    {
        public ExcelLoad()
        {
        }

        /// <summary>
        /// The list is appended to, not cleared; each entry holds the cell text, or null for an
        /// empty cell, and the fixed width 100.
        /// </summary>
        public string GetHeadData(List<HeadData> list, string file, SheetData sheet)
        {
            var excel = new ExcelFile();
            try
            {
                if (!excel.Open(file, true))
                {
                    throw new Exception(Properties.Resources.E_BOOK);
                }
                if (!excel.Sheets(sheet.Name))
                {
                    throw new Exception(string.Format(Properties.Resources.E_SHEET, sheet.Name));
                }

                // GetMaxRow over the whole column span must exceed HeadLine, so a result equal to
                // the header line counts as empty.
                if (excel.GetMaxRow(sheet.MinColum + ":" + sheet.MaxColum) <= sheet.HeadLine)
                {
                    throw new Exception(Properties.Resources.E_EMPTY);
                }

                // HeadLine 3 with columns B to E gives B3:E3.
                var area = ColumCheck(sheet.MinColum, sheet.MaxColum, sheet.HeadLine, sheet.HeadLine);
                if (string.IsNullOrEmpty(area))
                {
                    throw new Exception(Properties.Resources.E_AREA);
                }

                var arr = excel.ReadRange(area);

                var column = arr.GetLength(1);
                if (128 < column) { throw new Exception(Properties.Resources.E_COLUM); }

                var min = ExcelUtil.FromBase26(sheet.MinColum);
                var max = ExcelUtil.FromBase26(sheet.MaxColum);

                for (int y = 1; y <= column; y++)
                {
                    // y is a position inside the returned array, so only the selected width is
                    // kept (a single column is read one column wider).
                    if (y <= max - min + 1)
                    {
                        list.Add(new HeadData
                        {
                            Content = arr[1, y]?.ToString(),
                            Width = 100
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                excel.Dispose();
            }
            return string.Empty;
        }

        public static string ColumCheck(string minColum, string maxColum, int minLine = 1, int maxLine = 1)
        {
            if (!Regex.IsMatch(minColum, "^[A-Z]*$"))
            {
                return string.Empty;
            }
            if (!Regex.IsMatch(maxColum, "^[A-Z]*$"))
            {
                return string.Empty;
            }
            if (ExcelUtil.FromBase26(maxColum) < ExcelUtil.FromBase26(minColum) || maxLine < minLine)
            {
                return string.Empty;
            }

            string ret;
            if (minColum == maxColum)
            {
                var end = ExcelUtil.ToBase26(ExcelUtil.FromBase26(maxColum) + 1);
                ret = $"{minColum}{minLine}:{end}{maxLine}";
            }
            else
            {
                ret = $"{minColum}{minLine}:{maxColum}{maxLine}";
            }

            return ret;
        }

        /// <summary>
        /// vListData is cleared before anything else, so a failure leaves it without the previous
        /// data.
        /// </summary>
        public string GetExcelData(string file, SheetData sheet)
        {
            MainWindow.vListData.Clear(); // initialize

            var excel = new ExcelFile();
            try
            {
                if (!excel.Open(file, true))
                {
                    throw new Exception(Properties.Resources.E_BOOK);
                }
                if (!excel.Sheets(sheet.Name))
                {
                    throw new Exception(string.Format(Properties.Resources.E_SHEET, sheet.Name));
                }

                // Only the first selected column is passed to GetMaxRow here, and the end row is
                // then clamped to MaxLine; a result equal to MinLine still counts as one data row.
                var max = excel.GetMaxRow(sheet.MinColum);

                if (max < sheet.MinLine)
                {
                    throw new Exception(Properties.Resources.E_EMPTY);
                }
                if (sheet.MaxLine < max)
                {
                    max = sheet.MaxLine;
                }

                var area = ColumCheck(sheet.MinColum, sheet.MaxColum, sheet.MinLine, max);
                if (string.IsNullOrEmpty(area))
                {
                    throw new Exception(Properties.Resources.E_AREA);
                }

                var minCol = ExcelUtil.FromBase26(sheet.MinColum);
                var maxCol = ExcelUtil.FromBase26(sheet.MaxColum);

                var arr = excel.ReadRange(area);
                var row = arr.GetLength(0);
                for (int x = 1; x <= row; x++)
                {
                    var col = arr.GetLength(1);
                    // Each row array is as wide as the read range, so a single selected column
                    // gives two slots with the second left null.
                    var list = new ColumData(col);

                    var colMax = 0;
                    for (int y = 1; y <= col; y++)
                    {
                        if (y <= maxCol - minCol + 1)
                        {
                            list.DIM[colMax] = arr[x, y]?.ToString(); colMax++;
                        }
                    }

                    MainWindow.vListData.Add(list);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                excel.Dispose();
            }
            return string.Empty;
        }

    }

    public class HeadData
    {
        public int Width;
        public string Content;
    }

    public class ColumData
    {
        public string[] DIM { get; set; }

        public ColumData(int size)
        {
            DIM = new string[size];
        }

        public static int gridType => 2;
    }

}
