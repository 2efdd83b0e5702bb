/*
 * Reads comma- or semicolon-separated text into a list of string arrays, one per row. CsvStream
 * pulls characters through a 4096-char buffer. GetNextItem returns one field, or null to mark the
 * end of a row, and GetNextRow collects fields until that null. Quoted fields may hold separators,
 * line breaks and doubled quotes.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utils
{
	
    static class CsvReader
    {
        public static List<string[]> Parse(TextReader stream, bool headers)
        {
            List<string[]> data = new List<string[]>();
            CsvStream cs = new CsvStream(stream);
            string[] row = cs.GetNextRow();
            // Empty input yields null rather than an empty list, so callers must check for null.
            if (row == null)
            {
                // an empty file was supplied
                return null;
            }
            while (row != null)
            {
                data.Add(row);
                row = cs.GetNextRow();
            }
            return data;
        }
    }

    class CsvStream
    {
        const int BUFFER_SIZE = 0x1000; // 4K

        TextReader stream;
        char[] buffer = new char[BUFFER_SIZE];
        /// <summary>
        /// EOS is set once the reader is exhausted; EOL is set when a field ends on a line break,
        /// so the next GetNextItem returns null and closes the row.
        /// </summary>
        bool EOS;
        bool EOL;
        int pos, length;

        public CsvStream(TextReader s)
        {
            this.stream = s;
        }

        public string[] GetNextRow()
        {
            ArrayList result = new ArrayList();
            for (; ; )
            {
                string item = GetNextItem();
                if (item == null)
                {
                    // A row with no fields means the stream has ended; a blank line instead gives
                    // a row holding one empty string.
                    return result.Count == 0 ? null : (string[])result.ToArray(typeof(string));
                }
                result.Add(item);
            }
        }

        string GetNextItem()
        {
            if (EOL)
            {
                EOL = false;
                return null;
            }
            bool insideParens = false;
            bool firstCharInItem = true;
            StringBuilder buf = new StringBuilder();
            bool closeParensFound = false;
            while (true)
            {
                char ch = GetNextChar(true);
                if (EOS)
                {
                    return buf.Length == 0 ? null : buf.ToString();
                }

                // Outside quotes, or after a closing quote, a comma or semicolon ends the field.
                if (closeParensFound || !insideParens)
                {
                    if (ch == ',' || ch == ';')
                    {
                        return buf.ToString();
                    }
                }
                if (firstCharInItem || closeParensFound || !insideParens)
                {
                    if (ch == '\r' || ch == '\n')
                    {
                        this.EOL = true;
                        // A CR followed by LF is consumed as one line break.
                        if (ch == '\r' && GetNextChar(false) == '\n')
                        {
                            GetNextChar(true); // eat the linefeed
                        }
                        return buf.ToString();
                    }
                }
                // Leading spaces are skipped, and a quote as the first character opens a quoted
                // field.
                if (firstCharInItem && ch == ' ')
                {
                    continue;
                }
                else if (firstCharInItem && ch == '"')
                {
                    insideParens = true;
                    firstCharInItem = false;
                    continue;
                }
                else if (firstCharInItem)
                {
                    firstCharInItem = false;
                    buf.Append(ch);
                    continue;
                }
                else if (ch == '"' && insideParens)
                {
                    // Inside quotes a doubled quote adds one quote, so "b""c" gives b"c; a single
                    // quote closes the quoted part, though other characters after it are still
                    // appended.
                    if (GetNextChar(false) == '"')
                    {
                        // double parens
                        buf.Append(GetNextChar(true));
                    }
                    else
                    {
                        closeParensFound = true;
                    }
                    continue;
                }
                else
                {
                    buf.Append(ch);
                    continue;
                }
            }
        }
        char GetNextChar(bool eat)
        {
            // When the buffer is used up it is refilled from the reader; a zero-length read sets
            // EOS and returns '\0'.
            if (pos >= length)
            {
                length = stream.ReadBlock(buffer, 0, buffer.Length);
                if (length == 0)
                {
                    EOS = true;
                    return '\0';
                }
                pos = 0;
            }
            // With eat the position advances past the character; otherwise the character is only
            // peeked.
            if (eat)
            {
                return buffer[pos++];
            }
            return buffer[pos];
        }
    }

} // namespace Utils
