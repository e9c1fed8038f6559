/*
 * xUnit tests that check ExcelUtil's column-name conversion in both directions, its cell-area
 * splitting and cell-string checks, and that SheetData's column conversion survives a round trip.
 */
using System;
using Extraction;
using Xunit;

namespace Extraction.Tests
{
    public class ExcelUtilTests
    {
        [Fact]
        public void Base26BothWays()
        {
            // The pairs sit at carry boundaries: Z is 26 and AA is 27, so there is no zero digit,
            // and ZZ is 26*26+26 = 702.
            var pairs = new (string name, int number)[] { ("A", 1), ("Z", 26), ("AA", 27), ("AZ", 52), ("ZZ", 702) };
            foreach (var (name, number) in pairs)
            {
                Assert.Equal(number, ExcelUtil.ToColumnNumber(name));
                Assert.Equal(name, ((long)number).ToBase26());
            }
            Assert.Throws<ArgumentOutOfRangeException>(() => ExcelUtil.ToColumnNumber("FXSHRXX"));
        }

        [Fact]
        public void CellAreasAndCellStrings()
        {
            Assert.True(ExcelUtil.GetCellArea("A1", "C3", out string cellW, out string cellH));
            // A1 to C3 splits into the top-row span and the left-column span.
            Assert.Equal(("A1:C1", "A1:A3"), (cellW, cellH));
            // Corners given in reverse order are rejected.
            Assert.False(ExcelUtil.GetCellArea("C3", "A1", out _, out _));

            Assert.True(ExcelUtil.IsCellString("A1"));
            Assert.False(ExcelUtil.IsCellString("1A1"));
            Assert.False(ExcelUtil.IsCellString("A1x"));
            Assert.False(ExcelUtil.IsCellString("A1:B1"));
            Assert.False(ExcelUtil.IsCellString("A0"));
        }

        [Fact]
        public void SheetDataConvertsColumnsForCsv()
        {
            var sheet = new SheetData { MinColum = "B", MaxColum = "AA" };
            // Passing true turns the letter columns into numbers, and passing false must restore
            // the original letters.
            sheet.ConvColum(true);
            Assert.Equal(("2", "27"), (sheet.MinColum, sheet.MaxColum));
            sheet.ConvColum(false);
            Assert.Equal(("B", "AA"), (sheet.MinColum, sheet.MaxColum));
        }
    }
}
