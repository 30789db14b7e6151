// Stand-in for href.Utils.EncodingTools, an outside library that no package registry serves. It
// holds only the two members that FileParser.Load calls, written from how they are called there.
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace href.Utils
{
    /// <summary>
    /// Finds the encoding of a text file: a byte-order mark, else the charset that the text
    /// declares in its XML declaration or HTML meta tag, else UTF-8 when the bytes are valid UTF-8,
    /// else windows-1250.
    /// </summary>
    public static class EncodingTools
    {
        private static readonly Regex DeclaredCharset = new Regex(
            @"<\?xml[^>]*encoding\s*=\s*[""']([\w.:-]+)|<meta[^>]*charset\s*=\s*[""']?([\w.:-]+)",
            RegexOptions.IgnoreCase);

        /// <summary>
        /// Opens a reader over the stream, from its current position, in the encoding detected.
        /// </summary>
        public static StreamReader OpenTextStream(Stream stream)
        {
            long start = stream.Position;
            var buffer = new MemoryStream();
            stream.CopyTo(buffer);
            stream.Position = start;
            byte[] bytes = buffer.ToArray();

            // Latin-1 maps every byte to one char, so an ASCII declaration reads in any encoding.
            Encoding encoding = Declared(Encoding.GetEncoding("iso-8859-1").GetString(bytes));
            if (encoding == null)
            {
                try
                {
                    new UTF8Encoding(false, true).GetString(bytes);
                    encoding = Encoding.UTF8;
                }
                catch (DecoderFallbackException)
                {
                    encoding = Encoding.GetEncoding("windows-1250");
                }
            }

            // A byte-order mark, where there is one, overrides the encoding given here.
            return new StreamReader(stream, encoding, true);
        }

        /// <summary>
        /// Returns the encoding that the text declares, else UTF-8.
        /// </summary>
        public static Encoding GetMostEfficientEncodingForStream(string text)
        {
            return Declared(text) ?? Encoding.UTF8;
        }

        private static Encoding Declared(string text)
        {
            Match match = DeclaredCharset.Match(text);
            if (!match.Success)
            {
                return null;
            }

            try
            {
                return Encoding.GetEncoding(match.Groups[1].Success ? match.Groups[1].Value : match.Groups[2].Value);
            }
            catch (System.ArgumentException)
            {
                return null;
            }
        }
    }
}
