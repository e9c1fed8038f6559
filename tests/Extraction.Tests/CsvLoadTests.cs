/*
 * Tests CSV header reading and text-encoding detection by writing raw bytes to a temporary folder
 * and reading them back. Heads writes the bytes as data.csv and asks CsvLoad.GetHeadData for the
 * header line over a column span. It returns either the error or the headers joined with commas,
 * so one string comparison checks both outcomes. TextCodeTellsTheEncoding calls TextCode.GetCode
 * directly on byte arrays and compares the code page it reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Extraction;
using Extraction.Properties;
using Xunit;

namespace Extraction.Tests
{
    public class CsvLoadTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a fresh instance for each test, so each test gets its own uniquely named
        /// temporary subdirectory and no files are shared between tests.
        /// </summary>
        private readonly string _dir = Directory.CreateTempSubdirectory("extraction").FullName;

        // The code pages that TextCode answers with are registered by CsvLoad, as in the program.
        static CsvLoadTests() => RuntimeHelpers.RunClassConstructor(typeof(CsvLoad).TypeHandle);

        /// <summary>
        /// The recursive delete also removes the data.csv that Heads wrote.
        /// </summary>
        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// The error, or the headers joined with commas.
        /// </summary>
        private string Heads(byte[] data, string min, string max, int head = 1)
        {
            string file = Path.Combine(_dir, "data.csv");
            File.WriteAllBytes(file, data);
            var list = new List<HeadData>();
            var sheet = new SheetData { MinColum = min, MaxColum = max, HeadLine = head };
            string err = new CsvLoad().GetHeadData(list, file, sheet);
            return string.IsNullOrEmpty(err) ? string.Join(",", list.Select(x => x.Content)) : err;
        }

        [Fact]
        public void HeadDataDecodesShiftJis()
        {
            byte[] data = Encoding.GetEncoding(932).GetBytes("番号,氏名,住所,電話\r\n1,山田,東京,03\r\n");
            Assert.Equal("氏名,住所,電話", Heads(data, "B", "D"));
        }

        [Fact]
        public void HeadDataErrors()
        {
            byte[] data = Encoding.ASCII.GetBytes("a,b\n1,2\n");
            Assert.Equal(Resources.E_AREA, Heads(data, "C", "D"));
            Assert.Equal(Resources.E_EMPTY, Heads(data, "A", "B", 3));
            Assert.NotEmpty(Heads(new byte[] { 0x01, 0x02, 0x03, 0x80 }, "A", "B"));
        }

        [Fact]
        public void TextCodeTellsTheEncoding()
        {
            const string text = "日本語のテキストです";
            // The null-conditional keeps a null from GetCode as null, so Assert.Null can check the
            // case where no encoding is recognised.
            int? Code(byte[] bytes) => TextCode.GetCode(bytes)?.CodePage;

            // Pure ASCII text is also valid UTF-8, but ASCII is the answer expected here.
            Assert.Equal(Encoding.ASCII.CodePage, Code(Encoding.ASCII.GetBytes("abc,def")));
            Assert.Equal(Encoding.UTF8.CodePage, Code(Encoding.UTF8.GetBytes(text)));
            Assert.Equal(932, Code(Encoding.GetEncoding(932).GetBytes(text)));
            Assert.Equal(51932, Code(Encoding.GetEncoding(51932).GetBytes(text)));
            Assert.Equal(50220, Code(Encoding.GetEncoding(50220).GetBytes(text)));
            // The UTF-16 little-endian bytes carry no byte order mark, so the encoding has to be
            // recognised from the bytes alone.
            Assert.Equal(Encoding.Unicode.CodePage, Code(Encoding.Unicode.GetBytes("abc")));
            Assert.Null(Code(new byte[] { 0x01, 0x02, 0x03 }));
        }
    }
}
