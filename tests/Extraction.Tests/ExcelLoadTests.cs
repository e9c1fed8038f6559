using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Extraction;
using Extraction.Properties;
using Xunit;

namespace Extraction.Tests
{
    public class ExcelLoadTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("extraction").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// Sheet1: headers h1..h4 in A1:D1, rows 2 and 3 below them; Empty: headers only.
        /// </summary>
        private string Book()
        {
            string path = Path.Combine(_dir, "book.xlsx");
            // The using declaration disposes the in-memory workbook when Book returns, after
            // SaveAs has written the file.
            using var book = new XLWorkbook();
            var sheet = book.AddWorksheet("Sheet1");
            for (int i = 1; i <= 4; i++)
            {
                sheet.Cell(1, i).Value = $"h{i}";
            }
            sheet.Cell("A2").Value = 1;
            sheet.Cell("B2").Value = "x";
            sheet.Cell("C2").Value = 2.5;
            sheet.Cell("A3").Value = 3;
            sheet.Cell("D3").Value = "y";
            // The Empty sheet has a header cell but no data rows; the test expects E_EMPTY for it.
            book.AddWorksheet("Empty").Cell("A1").Value = "only";
            book.SaveAs(path);
            return path;
        }

        private static SheetData Sheet(string min, string max, string name = "Sheet1")
        {
            // MaxLine 100 lies well above the last used row (3), so the real extent must come from
            // GetMaxRow.
            return new SheetData { Name = name, MinColum = min, MaxColum = max, HeadLine = 1, MinLine = 2, MaxLine = 100 };
        }

        /// <summary>
        /// The error, or the headers joined with commas.
        /// </summary>
        private static string Heads(string file, SheetData sheet)
        {
            var list = new List<HeadData>();
            string err = new ExcelLoad().GetHeadData(list, file, sheet);
            return string.IsNullOrEmpty(err) ? string.Join(",", list.Select(x => x.Content)) : err;
        }

        [Fact]
        public void HeadDataReadsTheChosenColumns()
        {
            string book = Book();
            Assert.Equal("h1,h2,h3,h4", Heads(book, Sheet("A", "D")));
            Assert.Equal("h2,h3,h4", Heads(book, Sheet("B", "D")));
        }

        [Fact]
        public void RowsAreReadAsExcelLoadReadsThem()
        {
            SheetData sheet = Sheet("A", "D");
            using var excel = new ExcelFile();
            Assert.True(excel.Open(Book(), true));
            Assert.True(excel.Sheets(sheet.Name));
            // GetMaxRow looks only at column A. A1 to A3 are used, so the largest row number is 3.
            int max = excel.GetMaxRow(sheet.MinColum);
            Assert.Equal(3, max);

            // With these bounds, ColumCheck gives "A2:D3", matching the pattern of "A2:J100".
            // ReadRange returns a 1-based array, and GetLength still gives the counts: 2 rows by 4
            // columns.
            var arr = excel.ReadRange(ExcelLoad.ColumCheck(sheet.MinColum, sheet.MaxColum, sheet.MinLine, max));
            Assert.Equal(new[] { 2, 4 }, new[] { arr.GetLength(0), arr.GetLength(1) });
            // ReadRange returns numbers as double, so 1 comes back as 1.0. A blank cell such as D2
            // falls to the default branch and gives null.
            Assert.Equal(new object[] { 1.0, "x", 2.5, null }, Enumerable.Range(1, 4).Select(y => arr[1, y]));
            Assert.Equal(new object[] { 3.0, null, null, "y" }, Enumerable.Range(1, 4).Select(y => arr[2, y]));
        }

        [Fact]
        public void HeadDataErrorsAndSingleColumn()
        {
            string book = Book();
            // E_SHEET is a format string that gets the sheet name that was not found.
            Assert.Equal(string.Format(Resources.E_SHEET, "Nope"), Heads(book, Sheet("A", "D", "Nope")));
            Assert.Equal(Resources.E_EMPTY, Heads(book, Sheet("A", "D", "Empty")));
            // Columns given in reverse order (D before B) give E_AREA, in line with ColumCheck
            // returning an empty string for "J","A".
            Assert.Equal(Resources.E_AREA, Heads(book, Sheet("D", "B")));

            string csv = Path.Combine(_dir, "data.csv");
            File.WriteAllText(csv, "a,b\n1,2\n");
            // A CSV file is not a workbook that can be opened, so GetHeadData reports E_BOOK.
            Assert.Equal(Resources.E_BOOK, Heads(csv, Sheet("A", "B")));

            // A span of one column returns only that column's header.
            Assert.Equal("h3", Heads(book, Sheet("C", "C")));
        }

        [Fact]
        public void ColumCheckBuildsTheArea()
        {
            // Without line arguments, the area covers row 1 only.
            Assert.Equal("C1:D1", ExcelLoad.ColumCheck("C", "C"));
            Assert.Equal("A2:J100", ExcelLoad.ColumCheck("A", "J", 2, 100));
            Assert.Equal(string.Empty, ExcelLoad.ColumCheck("J", "A"));
            // Lower-case column letters give an empty string, just as a reversed span does.
            Assert.Equal(string.Empty, ExcelLoad.ColumCheck("a", "c"));
        }
    }
}
