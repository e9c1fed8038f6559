/*
 * Reads a CSV file into a shared list of lines and cuts a rectangle of comma-separated fields out
 * of it, either as column headers or as rows for MainWindow. Each public method calls Load first,
 * which clears the static list, detects the encoding with TextCode.GetCode and splits on newlines.
 * Both report success as an empty string and failure as an error message.
 */
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace Extraction
{
    public class CsvLoad
    {
        /// <summary>
        /// Static, so every CsvLoad instance shares it and each Load replaces what the previous
        /// call read.
        /// </summary>
        static List<string> _csvList;
        public static List<string> CsvList
        {
            get { return _csvList; }
        }

        static CsvLoad()
        {
            _csvList = new List<string>();
            // Registers the code-page encodings so that the Shift JIS, EUC and JIS encodings
            // chosen by TextCode can be created.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Csv ファイルを読込む
        /// </summary>
        /// <returns>error => string</returns>
        string Load(string file)
        {
            try
            {
                _csvList.Clear();
                // 対応エンコード:  Shift JIS / EUC / JIS / UTF-8
                byte[] bytes = File.ReadAllBytes(file);
                // If GetCode returns null, GetString throws and the catch returns that exception's
                // message.
                string txt = TextCode.GetCode(bytes)!.GetString(bytes);
                // Only empty pieces are dropped: with LF endings a blank line vanishes and shifts
                // later line numbers, while with CRLF it stays as a lone carriage return; trailing
                // carriage returns are removed later by TrimEnd.
                _csvList.AddRange(txt!.Split('\n',System.StringSplitOptions.RemoveEmptyEntries));
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
            return string.Empty;    // 正常
        }

        /// <summary>
        /// Csv データを見て ヘッダ文字列を set する。
        /// </summary>
        public string GetHeadData( List<HeadData> list, string file, SheetData sheet)
        {
            string err = Load(file);
            if (!string.IsNullOrEmpty(err))
            {
                return err;
            }

            int lineNo = 0;
            foreach (var line in _csvList!)
            {
                lineNo++;
                // HeadLine counts from 1 over the split lines; if no line reaches it, E_EMPTY is
                // returned.
                if(lineNo == sheet.HeadLine)
                {
                    var split = line.TrimEnd().Split(',');
                    long min = ExcelUtil.FromBase26(sheet.MinColum);
                    long max = ExcelUtil.FromBase26(sheet.MaxColum);
                    // An empty result from ExcelLoad.ColumCheck, or a row with fewer fields than
                    // min, is reported as E_AREA.
                    if (string.IsNullOrEmpty(ExcelLoad.ColumCheck(sheet.MinColum, sheet.MaxColum, sheet.HeadLine, sheet.HeadLine)) ||
                        split.Length < min)
                    {
                        return Properties.Resources.E_AREA;
                    }
                    if( 128 < max - min + 1)
                    {
                        return Properties.Resources.E_COLUM;
                    }
                    int i = 1;
                    foreach (var name in split)
                    {
                        // Fields are numbered from 1, so min = 2 and max = 4 keep the second to
                        // fourth fields, each with width 100.
                        if( (min <= i) && (i <= max))
                        {
                            list.Add(new HeadData { Content=name, Width=100 });
                        }
                        ++i;
                    }
                    return string.Empty;    // 正常
                }
            }
            return Properties.Resources.E_EMPTY;
        }

        /// <summary>
        /// csv データを読込み MainWindow に設定する。
        /// </summary>
        public string GetExcelData(string file, SheetData sheet)
        {
            string err = Load(file);
            if (!string.IsNullOrEmpty(err))
            {
                return err;
            }

            // Old rows are cleared only after the file has loaded, so a read error leaves the
            // previous data in place.
            MainWindow.vListData.Clear();

            long min = ExcelUtil.FromBase26(sheet.MinColum);
            long max = ExcelUtil.FromBase26(sheet.MaxColum);
            // Slots per row: with min = 2 and max = 3, num is 2, and the line x,y,z gives DIM[0] =
            // y and DIM[1] = z.
            int num  = (int)(max - min + 1);

            int lineNo = 0;
            foreach (var line in _csvList!)
            {
                lineNo++;
                // Lines outside MinLine..MaxLine are skipped; a line with too few fields leaves
                // its remaining DIM slots unset.
                if (sheet.MinLine <= lineNo && lineNo <= sheet.MaxLine)
                {
                    var split = line.TrimEnd().Split(',');

                    // 本体
                    int column = 1;
                    int slot = 0;
                    ColumData columData = new ColumData(num);
                    foreach (var it in split)
                    {
                        if (min <= column && column <= max)
                        {
                            columData.DIM[slot] = it;
                            slot++;
                        }
                        ++column;
                    }
                    MainWindow.vListData.Add( columData);
                }
            }
            return string.Empty;    // 正常
        }
    }
}
