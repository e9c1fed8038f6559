/*
 * Converts column letters to numbers and back in bijective base 26, where A is 1, Z is 26 and AA
 * is 27, checks A1-style cell and range text, and tests whether Excel can be started. FromBase26
 * and ToBase26 are inverse extension methods; ToColumnNumber adds uppercasing and an int range
 * check on top of FromBase26. Both areaCheck overloads end in GetCellArea, which parses each cell
 * with a regular expression and compares columns through ToColumnNumber.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Extraction
{
    public static class ExcelUtil
    {
        /// <summary>
        /// Lowest accepted Excel version, compared through System.Version in Available.
        /// </summary>
        private const string EXCEL_VERSION = "14.0";

        /// <summary>
        /// Excelインストールチェック
        /// </summary>
        /// <returns></returns>
        public static bool Available()
        {
            // Returns false when the ProgID is unregistered, no instance is created, its Version
            // is too old or anything throws, such as version text System.Version cannot parse; the
            // late-bound instance is released in finally on each path.
            Type type = Type.GetTypeFromProgID("Excel.Application");
            if (type == null) return false;

            object app = null;
            try
            {
                app = Activator.CreateInstance(type);
                if (app == null) return false;
                string ver = app.GetType().InvokeMember("Version", BindingFlags.GetProperty, null, app, null).ToString();
                // Compared as version numbers, so "9.0" is older than "14.0".
                if (new Version(ver) < new Version(EXCEL_VERSION)) return false;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (app != null) Marshal.FinalReleaseComObject(app);
            }

            return true;
        }

        /// <summary>
        /// カラム名から数値取得
        /// </summary>
        /// <param name="column">カラム名</param>
        /// <returns>カラムNO</returns>
        public static int ToColumnNumber(string column)
        {
            // Any character outside A–Z after uppercasing makes FromBase26 return 0, so "A1" gives
            // 0 rather than an error.
            long result;

            result = column.ToUpper().FromBase26();
            if (int.MaxValue < result)
            {
                throw new ArgumentOutOfRangeException("列の最大(FXSHRXW)を超えました");
            }
            return System.Convert.ToInt32(result);
        }

        /// <summary>
        /// A-Z system
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static long FromBase26(this string self)
        {
            // Null, empty, or any character outside capital A–Z gives 0.
            if (string.IsNullOrEmpty(self))
            {
                return 0;
            }

            long result = 0;
            var length = self.Length - 1;
            foreach (char c in self)
            {
                var n = c - 64;
                if (n < 1 || 26 < n)
                {
                    return 0;
                }
                // Each letter is weighted by 26 to the power of its distance from the end: "AB" is
                // 1 × 26 + 2 = 28.
                result += n * (long)Math.Pow(26, length--);
            }

            return result;
        }

        /// <summary>
        /// A-Z system
        /// </summary>
        /// <param name="self"></param>
        /// <returns></returns>
        public static string ToBase26(this long self)
        {
            if (self <= 0) { return string.Empty; }

            // There is no zero digit, so a remainder of 0 becomes 26 (Z): 52 gives Z and then (52
            // - 26) / 26 = 1 gives A, so AZ; zero or negative input already returned empty.
            long rem = (self % 26) == 0 ? 26 : (self % 26);
            if (self == rem)
            {
                return ((char)(rem + 64)).ToString();
            }
            else
            {
                return ((self - rem) / 26).ToBase26() + ((char)(rem + 64)).ToString();
            }
        }

        /// <summary>
        /// 領域名簡易チェック
        /// </summary>
        /// <param name="area">領域名</param>
        /// <returns></returns>
        public static bool areaCheck(string area)
        {
            int n = area.IndexOf(':');
            if (n < 0)
            {
                return ExcelUtil.areaCheck(area, "");
            }

            string cell1 = area.Substring(0, n);
            string cell2 = area.Substring(n + 1);

            return ExcelUtil.areaCheck(cell1, cell2);
        }

        /// <summary>
        /// 領域名簡易チェック
        /// </summary>
        /// <param name="cell1">領域名1</param>
        /// <param name="cell2">領域名2 or ""</param>
        /// <returns></returns>
        public static bool areaCheck(string cell1, string cell2)
        {
            return ExcelUtil.GetCellArea(cell1, cell2, out _, out _);
        }

        /// <summary>
        /// 領域をセルの表記方法修正して返す
        /// </summary>
        /// <param name="cell1">領域名1</param>
        /// <param name="cell2">領域名2 or ""</param>
        /// <param name="cellW">W領域名 out</param>
        /// <param name="cellH">H領域名 out</param>
        /// <returns>true/false 成功/失敗</returns>
        public static bool GetCellArea(string cell1, string cell2, out string cellW, out string cellH)
        {
            cellW = "";
            cellH = "";

            try
            {
                // The pattern is not anchored, so it takes the first run of letters then digits
                // and ignores text around it; with no such run the digit group is empty and
                // TryParse fails.
                var reg = new Regex(@"([a-zA-Z]+)(\d+)");

                var match1 = reg.Match(cell1);
                var w1 = match1.Groups[1].Value; // ALPHABET ex:ABDA
                var h1 = match1.Groups[2].Value; // NUMBER ex:123
                int height;
                if (!int.TryParse(h1, out height))
                {
                    return false;
                }

                // With an empty second cell only the first cell's row is checked and both outputs
                // stay empty.
                if (cell2 != "")
                {
                    var match2 = reg.Match(cell2);
                    var w2 = match2.Groups[1].Value; // ALPHABET ex:ABDA
                    var h2 = match2.Groups[2].Value; // NUMBER ex:123
                    int height2;
                    if (!int.TryParse(h2, out height2))
                    {
                        return false;
                    }

                    var n1 = ExcelUtil.ToColumnNumber(w1);
                    var n2 = ExcelUtil.ToColumnNumber(w2);

                    if (n2 < n1 || height2 < height)
                    {
                        return false; //X軸Y軸逆転
                    }

                    // cellW runs along the first row to cell2's column and cellH down the first
                    // column to cell2's row: B2 and D5 give B2:D2 and B2:B5.
                    cellW = cell1 + ":" + w2 + h1;
                    cellH = cell1 + ":" + w1 + h2;
                }
            }
            catch
            {
                // Exceptions, such as a null cell or a column past int range, end in false.
                return false;
            }

            return true;
        }

        /// <summary>
        /// セルの指定方法のチェック（セル単体）
        /// </summary>
        /// <param name="cell">表記方法</param>
        /// <returns></returns>
        public static bool IsCellString(string cell)
        {
            try
            {
                var reg = new Regex(@"^([a-zA-Z]+)(\d+)$");

                var match1 = reg.Match(cell);

                var w1 = match1.Groups[1].Value; // ALPHABET ex:ABDA
                var h1 = match1.Groups[2].Value; // NUMBER ex:123

                // The whole string has to be letters then digits, which rejects text before, between
                // or after them, as in "1A1" or "A1:B1".
                if (!cell.StartsWith(w1) || !cell.EndsWith(h1))
                {
                    return false; //文字が含まれてたら
                }

                if (int.TryParse(h1, out var height))
                {
                    return (0 < height); //0超
                }
            }
            catch
            {
            }
            // Reached when the text does not match, its row overflows int or anything throws; a
            // non-matching input leaves both groups empty, which passes the start and end test but
            // fails TryParse.
            return false;
        }

        /// <summary>
        /// 入力値がアルファベット？
        /// </summary>
        /// <param name="s">char</param>
        /// <returns></returns>
        public static bool IsAlphabetString(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }
            foreach (var c in s)
            {
                // char.IsLetter accepts any Unicode letter, lowercase and non-Latin ones included,
                // unlike the capital A–Z rule in FromBase26.
                if (!char.IsLetter(c))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
