namespace contacts
{
    using System;
    using System.IO;
    using System.Linq;

    public static class PyCode
    {
        /// <summary>
        /// One entry a syllable from the embedded pinyin.txt, padded to the fixed layout
        /// "zhang :长樟章...": the syllable in 6 characters, a colon, then its characters.
        /// </summary>
        public static string[] codes = new StreamReader(typeof(PyCode).Assembly.GetManifestResourceStream("contacts.pinyin.txt"))
            .ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries)
            .Select(line => line.Split(':')).Select(parts => parts[0].PadRight(6) + ":" + parts[1]).ToArray();
    }

    public static class PyHash
    {
        /// <summary>
        /// Bucket i lists the indexes of the entries of PyCode.codes holding a character c with
        /// c % codes.Length == i.
        /// </summary>
        public static short[][] hashes = Enumerable.Range(0, PyCode.codes.Length)
            .Select(i => Enumerable.Range(0, PyCode.codes.Length)
                .Where(k => PyCode.codes[k].Skip(7).Any(c => c % PyCode.codes.Length == i))
                .Select(k => (short) k).ToArray()).ToArray();
    }
}
