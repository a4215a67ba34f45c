/*
 * Reads one value from an INI-style file by scanning its lines in order and remembering the latest
 * [section] header. The first line in the matching section whose key matches returns its value.
 * Section and key names match case-insensitively.
 */
using System;
using System.IO;
using System.Text;

namespace inicls
{
    public class IniControl
    {
        /// <summary>
        /// The value of key in [section] of the INI file, "" when the section or the key is absent.
        /// </summary>
        public static string getIni(string file, string section, string key)
        {
            // Stays null until the first header, so lines before it match no non-null section.
            string current = null;
            foreach (string raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                {
                    int eq = line.IndexOf('=');
                    // The key is split at the first '=' and eq > 0 skips lines with no key, so
                    // "Path = a=b" gives the value "a=b".
                    if (eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(eq + 1).Trim();
                    }
                }
            }
            return "";
        }
    }
}
