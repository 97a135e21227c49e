/*
 * Returns the UI text for a key from a key=value table embedded in the assembly, which is read
 * once on first use.
 */
using System.Collections.Generic;
using System.IO;

namespace StatFiWinCore.UIReader
{
    public static class LocalizationHelper
    {
        private static Dictionary<string, string> _strings;

        /// <summary>The English text of a key from the embedded string table; a key without text comes back as itself.</summary>
        public static string __(string key)
        {
            // The table fills a local dictionary first, so a failed read leaves _strings null and
            // the next call tries again.
            if (_strings == null)
            {
                var strings = new Dictionary<string, string>();
                using (var reader = new StreamReader(typeof(LocalizationHelper).Assembly.GetManifestResourceStream("StatFiWinCore.Resources.strings.txt")))
                    for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
                    {
                        // Only the first '=' splits, so "a = b=c" maps "a" to "b=c"; lines without
                        // '=' are skipped, and a repeated key keeps its last text.
                        var pair = line.Split(new[] { '=' }, 2);
                        if (pair.Length == 2)
                            strings[pair[0].Trim()] = pair[1].Trim();
                    }
                _strings = strings;
            }
            string text;
            return key != null && _strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
