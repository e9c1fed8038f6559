/*
 * Guesses the text encoding of raw bytes in a fixed order. It first runs a binary check that can
 * also pick UTF-16, then tests for pure ASCII, then looks for JIS escape sequences. Last comes a
 * scoring pass that counts bytes forming valid Shift JIS, EUC-JP and UTF-8 multibyte sequences.
 * Each stage returns as soon as it decides; null means binary data or no clear winner.
 */
using System.Text;

namespace Extraction
{
    /// <summary>
    /// テキスト コード判定
    /// </summary>
    public static class TextCode
    {
        /// <summary>
        /// 文字コードを判別する
        /// </summary>
        public static Encoding? GetCode(byte[] bytes)
        {
            int max = bytes.Length;

            byte c1, c2, c3, c4;

            // バイナリ ファイル
            bool binary = false;
            // Any byte at or below 0x06, or equal to 0x7F or 0xFF, marks the data binary. The
            // first 0x00 followed by a byte up to 0x7F instead returns Unicode at once, as with
            // ASCII-range text stored two bytes per character. A 0x00 in the last position cannot
            // trigger this.
            for (int i = 0; i < max; ++i)
            {
                c1 = bytes[i];
                if (c1 <= 0x06 || c1 == 0x7f || c1 == 0xff)
                {
                    binary = true;
                    if (c1 == 0x00 && i < max - 1 && bytes[i + 1] <= 0x7f)
                    {
                        return Encoding.Unicode;
                    }
                }
            }
            if (binary)
            {
                return null;
            }

            // US-ASCII か
            bool ascii = true;
            // An empty array passes both scans and is reported as ASCII, as is any text with no
            // ESC and no byte of 0x80 or above.
            for (int i = 0; i < max; ++i)
            {
                c1 = bytes[i];
                if (c1 == 0x1b || 0x80 <= c1)
                {
                    ascii = false;
                    break;
                }
            }
            if (ascii)
            {
                return Encoding.ASCII;
            }

            //-------------------------------------------------

            // JIS X 201, 208, 212, 213
            for (int i = 0; i < max - 2; ++i)
            {
                c1 = bytes[i];
                // The loop stops two bytes short of the end, so an ESC needs two bytes after it.
                // Every recognized sequence returns the same JIS code page, and an ESC matching
                // none of them falls through to scoring.
                if (c1 == 0x1b)
                {
                    c2 = bytes[i + 1];   // 36($)
                    c3 = bytes[i + 2];   // 64(@)

                    // JIS X 0208:1978
                    if (c2 == 0x24 && c3 == 0x40) { return Encoding.GetEncoding(50220); }

                    // JIS X 0208:1983
                    if (c2 == 0x24 && c3 == 0x42) { return Encoding.GetEncoding(50220); }
                    if (c2 == 0x28)   // 28(()
                    {
                        // JIS X 0201 Roman
                        if (c3 == 0x42 || c3 == 0x4a) { return Encoding.GetEncoding(50220); }
                    }
                    if (c2 == 0x28 && c3 == 0x49)   // 28((),49(I)
                    {
                        // JIS X 0201 Kana
                        return Encoding.GetEncoding(50220);
                    }
                    // The four-byte check needs a byte at i + 3, and the longer one also needs
                    // bytes up to i + 5.
                    if (i < max - 3)
                    {
                        c4 = bytes[i + 3];
                        if (c2 == 0x24 && c3 == 0x28 && c4 == 0x44)
                        {
                            // JIS X 0212
                            return Encoding.GetEncoding(50220);
                        }
                        if (i < max - 5 &&
                            c2 == 0x26 && c3 == 0x40 && c4 == 0x1b &&
                            bytes[i + 4] == 0x24 && bytes[i + 5] == 0x42)
                        {
                            // JIS X 0208:1990
                            return Encoding.GetEncoding(50220);
                        }
                    }
                }
            }

            //-----------------------------------------------------

            // Shift JIS
            int sjis = 0;
            // Each counter adds the length of every sequence that fits that encoding's byte
            // ranges, and its loop skips past the match so trail bytes are not counted again.
            int euc = 0;
            int utf8 = 0;

            // SJIS漢字(2byte)
            for (int i = 0; i < max - 1; ++i)
            {
                c1 = bytes[i];
                c2 = bytes[i + 1];

                // A lead byte 0x81–0x9F or 0xE0–0xFC followed by a trail byte 0x40–0x7E or
                // 0x80–0xFC scores 2; an unmatched lead advances by one only.
                if ((0x81 <= c1 && c1 <= 0x9F) || (0xE0 <= c1 && c1 <= 0xFC))
                {
                    if ((0x40 <= c2 && c2 <= 0x7E) || (0x80 <= c2 && c2 <= 0xFC))
                    {
                        sjis += 2;
                        i++;    //全角文字分余計に進める
                    }
                }
            }

            // EUC漢字(2byte)
            for (int i = 0; i < max - 1; ++i)
            {
                c1 = bytes[i];
                c2 = bytes[i + 1];

                // Two bytes in 0xA1–0xFE, or 0x8E before 0xA1–0xDF, score 2; 0x8F followed by two
                // bytes in 0xA1–0xFE scores 3.
                if (((0xA1 <= c1 && c1 <= 0xFE) && (0xA1 <= c2 && c2 <= 0xFE)) ||
                    (c1 == 0x8E && (0xA1 <= c2 && c2 <= 0xDF)))
                {
                    euc += 2;
                    i++;    //全角文字分余計に進める
                }
                else if (i < max - 2)
                {
                    c3 = bytes[i + 2];

                    if (c1 == 0x8F && (0xA1 <= c2 && c2 <= 0xFE) && (0xA1 <= c3 && c3 <= 0xFE))
                    {
                        euc += 3;
                        i += 2; //全角文字分余計に進める
                    }
                }
            }

            // UTF-8(2byte)
            for (int i = 0; i < max - 1; ++i)
            {
                c1 = bytes[i];
                c2 = bytes[i + 1];

                // Lead 0xC0–0xDF with one continuation byte scores 2, and lead 0xE0–0xEF with two
                // scores 3; four-byte forms add nothing.
                if ((0xC0 <= c1 && c1 <= 0xDF) && (0x80 <= c2 && c2 <= 0xBF))
                {
                    utf8 += 2;
                    i++; //全角文字分余計に進める
                }
                else if (i < max - 2)
                {
                    c3 = bytes[i + 2];

                    if ((0xE0 <= c1 && c1 <= 0xEF) && (0x80 <= c2 && c2 <= 0xBF) && (0x80 <= c3 && c3 <= 0xBF))
                    {
                        utf8 += 3;
                        i += 2; //全角文字分余計に進める
                    }
                }
            }

            // Only a strict maximum wins: sjis 4, euc 4, utf8 6 returns UTF-8. If utf8 were also
            // 4, no branch matches and null is returned, as it is when all three are 0.
            if (euc > sjis && euc > utf8)
            {
                return Encoding.GetEncoding(51932);   // EUC-JP
            }
            else if (sjis > euc && sjis > utf8)
            {
                return Encoding.GetEncoding(932);     // Shift JIS
            }
            else if (utf8 > euc && utf8 > sjis)
            {
                return Encoding.UTF8;
            }

            // 判別不能
            return null;
        }
    }
}
