/*
 * Small shared helpers for paths, file names and string lists, plus a comparer driven by property
 * names, a list of "name=value" lines, block encryption of whole streams, a CRC-32 checksum and an
 * identifier for the current user. The types stand alone and share no state. The one exception is
 * Crc32, which builds its lookup table once when the type is first used and reuses it for every
 * call. WinSID takes the platform's own user SID where it can, and otherwise builds one by hashing
 * the machine and user names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace Adapa.Utils
{
    public static class AdapaUtils
    {
        /// <summary>
        /// Adds the platform's separator unless the path already ends in either kind of slash. Null
        /// and empty come back as they are, so an empty path never turns into a root.
        /// </summary>
        public static string IncludeTrailingPathDelimiter(string path)
        {
            if (string.IsNullOrEmpty(path) || path.EndsWith("\\") || path.EndsWith("/"))
            {
                return path;
            }
            return path + Path.DirectorySeparatorChar;
        }

        // The path shortened to at most n characters: the start of its folder, "...", and its file name.
        public static string LimitFilePathToNChars(string path, int n)
        {
            // A path already within the limit is returned unchanged, and so are null and empty.
            if (string.IsNullOrEmpty(path) || path.Length <= n)
            {
                return path;
            }
            string name = Path.GetFileName(path);
            // Four characters are reserved for "..." and the separator. Example:
            // "/home/user/projects/report.txt" (30 characters) with n = 20 keeps 20 - 10 - 4 = 6
            // characters, "/home/". The result is those six, "...", the separator and
            // "report.txt", 20 characters in all.
            int keep = n - name.Length - 4;
            if (keep <= 0)
            {
                // When the file name leaves no room for the folder, the name alone is returned if
                // it fits. Otherwise the result is "..." followed by the name's last n - 3
                // characters; with n = 8, "longfilename.txt" becomes "...e.txt".
                return name.Length <= n ? name : "..." + name.Substring(name.Length - n + 3);
            }
            return path.Substring(0, keep) + "..." + Path.DirectorySeparatorChar + name;
        }

        // The text with every character that a file name may not hold replaced by replacement.
        public static string MakeSafeFilename(this string text, char replacement)
        {
            // The fixed list adds the characters that Windows forbids, because the platform's own
            // list can be shorter. A name made here is therefore valid on every platform the
            // program runs on.
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();
            var result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                result.Append(Array.IndexOf(invalid, c) >= 0 ? replacement : c);
            }
            return result.ToString();
        }

        /// <summary>
        /// Joins with a bare comma and no spaces; an empty sequence gives an empty string.
        /// </summary>
        public static string CommaSeparated(this IEnumerable<string> strings)
        {
            return string.Join(",", strings);
        }
    }

    // Sorts objects by one or more of their properties, given as "Name ASC, Other DESC".
    public class DynamicComparer<T> : IComparer<T>
    {
        /// <summary>
        /// The sort keys in the order given, each property paired with true for descending. Earlier
        /// keys take precedence and later ones only break ties.
        /// </summary>
        private readonly List<Tuple<PropertyInfo, bool>> _Fields = new List<Tuple<PropertyInfo, bool>>();

        /// <summary>
        /// Each comma-separated part is trimmed and split on spaces. The first word must name a
        /// public property of T, matched case-sensitively, or the constructor throws. A second word
        /// of DESC in any case makes that key descending; anything else, or no second word, makes
        /// it ascending. Example: "Name, Size desc" sorts by Name, then by larger Size first among
        /// equal names.
        /// </summary>
        public DynamicComparer(string orderBy)
        {
            foreach (string part in orderBy.Split(','))
            {
                string[] words = part.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                PropertyInfo property = typeof(T).GetProperty(words[0]);
                if (property == null)
                {
                    throw new ArgumentException("Unknown property " + words[0]);
                }
                bool descending = words.Length > 1 && words[1].Equals("DESC", StringComparison.OrdinalIgnoreCase);
                _Fields.Add(Tuple.Create(property, descending));
            }
        }

        public int Compare(T x, T y)
        {
            foreach (var field in _Fields)
            {
                // Comparer.Default compares the two property values through IComparable and puts
                // null before any value, so the values of one key must be comparable with each
                // other.
                int result = Comparer.Default.Compare(field.Item1.GetValue(x, null), field.Item1.GetValue(y, null));
                if (result != 0)
                {
                    // The first key that differs decides, and a descending key flips the sign. If
                    // every key is equal, the objects count as equal.
                    return field.Item2 ? -result : result;
                }
            }
            return 0;
        }
    }

    // A list of "name=value" strings, kept as text with one string a line.
    public class StringList : IEnumerable<string>
    {
        /// <summary>
        /// The lines in order. Text, the index methods and enumeration all read and write this one
        /// list.
        /// </summary>
        private readonly List<string> _Strings = new List<string>();

        public StringList(string text)
        {
            Text = text;
        }

        public string Text
        {
            get { return string.Join("\r\n", _Strings); }
            // Setting Text replaces every line. Both CRLF and LF end a line and empty lines are
            // dropped, so "a=1\n\nb=2" gives two strings and reads back as "a=1\r\nb=2". Null or
            // empty leaves the list empty.
            set
            {
                _Strings.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    _Strings.AddRange(value.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
                }
            }
        }

        public int Length { get { return _Strings.Count; } }

        /// <summary>
        /// Throws for an index outside 0 to Length - 1, as the list indexer does; ReplaceString
        /// behaves the same.
        /// </summary>
        public string ByIndex(int index)
        {
            return _Strings[index];
        }

        public void ReplaceString(int index, string value)
        {
            _Strings[index] = value;
        }

        /// <summary>
        /// Returns the index of the first line whose name equals name exactly, case included, or -1
        /// if none does.
        /// </summary>
        public int IndexOfName(string name)
        {
            return _Strings.FindIndex(s => NameFromString(s) == name);
        }

        /// <summary>
        /// The name is the text before the first '=': "a=b=c" gives "a", and a line without '=' is
        /// all name.
        /// </summary>
        public static string NameFromString(string s)
        {
            int n = s.IndexOf('=');
            return n < 0 ? s : s.Substring(0, n);
        }

        public void Clear()
        {
            _Strings.Clear();
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _Strings.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    // AES (Rijndael, 128-bit blocks) over streams with the given key; data is zero-filled to whole blocks.
    public class Aes
    {
        /// <summary>
        /// The enum values are key lengths in bytes.
        /// </summary>
        public enum KeySize { Key128 = 16, Key192 = 24, Key256 = 32 }

        private readonly byte[] _Key;

        /// <summary>
        /// The key is copied into a buffer of the chosen size. A longer key is cut to that size and
        /// a shorter one is filled with zeros at the end; with Key128, a 20-byte key uses only its
        /// first 16 bytes.
        /// </summary>
        public Aes(KeySize keySize, byte[] key)
        {
            _Key = new byte[(int)keySize];
            Buffer.BlockCopy(key, 0, _Key, 0, Math.Min(key.Length, _Key.Length));
        }

        /// <summary>
        /// Encrypts everything from input's current position to its end and writes the result to
        /// output. InvCipherStream undoes it with the same key. Neither stream is closed.
        /// </summary>
        public void CipherStream(Stream input, Stream output)
        {
            Transform(input, output, true);
        }

        public void InvCipherStream(Stream input, Stream output)
        {
            Transform(input, output, false);
        }

        /// <summary>
        /// The whole input is read into memory and handled in one TransformFinalBlock call. The IV
        /// is fixed, so the key alone is needed in both directions. Padding is off, so the output
        /// length always equals the rounded-up input length.
        /// </summary>
        private void Transform(Stream input, Stream output, bool encrypt)
        {
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = _Key;
                aes.IV = new byte[16];
                aes.Padding = PaddingMode.None;
                using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                {
                    var buffer = new MemoryStream();
                    input.CopyTo(buffer);
                    // Blocks are filled with zeros; a reader reads its fixed fields and ignores the rest.
                    buffer.SetLength((buffer.Length + 15) / 16 * 16);
                    // Example: 20 input bytes are rounded up to 32 and give 32 output bytes.
                    // Decrypting those also gives 32 bytes, since the original length is not kept.
                    byte[] data = buffer.ToArray();
                    byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
                    output.Write(result, 0, result.Length);
                }
            }
        }
    }

    public static class Crc32
    {
        /// <summary>
        /// Filled once when the type is initialised: entry n is byte n put through eight
        /// shift-and-xor steps. Compute can then do one lookup per byte instead of eight bit steps.
        /// </summary>
        private static readonly uint[] Table = MakeTable();

        private static uint[] MakeTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        /// <summary>
        /// The register starts at all ones and is inverted at the end. For each byte, the low eight
        /// bits of register xor byte select the table entry. An empty array gives 0.
        /// </summary>
        public static uint Compute(byte[] bytes)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in bytes)
            {
                crc = Table[(crc ^ b) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFF;
        }
    }

    // The security identifier of the user that runs a process. Where the platform has no Windows SID, a SID of the same shape is built from the machine's identity and the user.
    public static class WinSID
    {
        /// <summary>
        /// The platform's SID for the current identity is used when it has at least seven
        /// dash-separated parts. A shorter one, such as "S-1-5-18" with four parts, or any
        /// exception in the try block, leads to the built SID.
        /// </summary>
        public static string GetProcessSIDString(IntPtr processHandle)
        {
            try
            {
                var sid = System.Security.Principal.WindowsIdentity.GetCurrent().User;
                if (sid != null && sid.Value.Split('-').Length >= 7)
                {
                    return sid.Value;
                }
            }
            catch (Exception)
            {
            }
            // The built SID prefers a machine-id file, trimmed, over the machine name, so it stays
            // the same when the host is renamed.
            string machine = Environment.MachineName;
            foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(file))
                {
                    machine = File.ReadAllText(file).Trim();
                    break;
                }
            }
            byte[] hash;
            using (var md5 = MD5.Create())
            {
                // Hashing machine and user together gives each user of each machine a different
                // SID, and the same one on every call.
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(machine + "\\" + Environment.UserName));
            }
            // The first twelve hash bytes become three unsigned numbers, read in the platform's
            // byte order, and the last part is always 1000.
            return string.Format("S-1-5-21-{0}-{1}-{2}-1000", BitConverter.ToUInt32(hash, 0), BitConverter.ToUInt32(hash, 4), BitConverter.ToUInt32(hash, 8));
        }
    }
}
