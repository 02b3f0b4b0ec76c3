/*
 * Converts text to uppercase pinyin using two lookup tables: PyCode.codes, where each entry holds
 * a syllable in its first six characters and that syllable's characters from position 7 on, and
 * PyHash.hashes, which lists the code entries to search for each bucket. GetPinyin(char) picks a
 * bucket from the character's code modulo the number of code entries and scans only those entries.
 * The string overloads build full pinyin or initials from it.
 */
namespace contacts
{
    using System;
    using System.Text;

    public static class Pinyin
    {
        public static string GetInitials(string text)
        {
            text = text.Trim();
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                // Characters with no pinyin, such as digits or punctuation, add nothing, while a
                // Latin letter adds itself, so "Tom" gives "TOM".
                string py = GetPinyin(text[i]);
                if (py != "")
                {
                    builder.Append(py[0]);
                }
            }
            return builder.ToString().ToUpper();
        }

        public static string GetPinyin(string text)
        {
            text = text.Trim();
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                string py = GetPinyin(text[i]);
                if (py != "")
                {
                    builder.Append(py);
                }
                // A space follows every character, even a skipped one; the final space is trimmed
                // but repeated spaces inside can remain.
                builder.Append(" ");
            }
            return builder.ToString().Trim().ToUpper();
        }

        public static string GetChineseText(string pinyin)
        {
            string py = pinyin.Trim().ToLower();
            foreach (string code in PyCode.codes)
            {
                // A match needs the whole syllable followed by a space or colon, so a shorter
                // prefix of a longer syllable is not accepted.
                if (code.StartsWith(py + " ") || code.StartsWith(py + ":"))
                {
                    return code.Substring(7);
                }
            }
            return "";
        }

        public static string GetPinyin(char ch)
        {
            string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            // ASCII letters pass through with their case unchanged; both string overloads
            // uppercase the result.
            if (letters.IndexOf(ch) != -1)
            {
                return ch.ToString();
            }
            short hashIndex = GetHashIndex(ch);
            for (int i = 0; i < PyHash.hashes[hashIndex].Length; i++)
            {
                short codeIndex = PyHash.hashes[hashIndex][i];
                int index = PyCode.codes[codeIndex].IndexOf(ch, 7);
                if (index != -1)
                {
                    return PyCode.codes[codeIndex].Substring(0, 6).Trim();
                }
            }
            return "";
        }

        private static short GetHashIndex(char ch)
        {
            return (short) (ch % PyCode.codes.Length);
        }
    }
}
