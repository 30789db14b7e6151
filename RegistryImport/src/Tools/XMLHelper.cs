/*
 * Helpers for making loosely formed HTML loadable as XML and for reading a tag's text. Every
 * ConvertHTMLToXML overload ends in the StreamReader version, which self-closes meta, link, br and
 * img tags and drops &nbsp;.
 */
using System;
using System.Text;
using System.Xml.Linq;
using System.IO;
using System.Text.RegularExpressions;

namespace RegistryImport.Tools
{
    public class XMLHelper
    {
        /// <summary>
        /// Returns the element's concatenated text, and malformed or null input yields an empty
        /// string.
        /// </summary>
        public static string GetValueFromTag(string text) {
            String result = String.Empty;
            try
            {
                XElement element = XElement.Parse(text);
                result = element.Value;
            }
            catch { }
            return result;
        }
        public static string ConvertHTMLToXML(StreamReader streamReader)
        {
            String data = streamReader.ReadToEnd();
            // This also closes the underlying stream.
            streamReader.Close();
            // The match stays inside one tag, so each of several tags on one line is closed.
            Regex regex = new Regex("<meta[^>]*\"[ ]*>");
            Int32 n = 0;
            // The pattern needs a quote just before ">", so tags already ending in "/>" or with an
            // unquoted last attribute are left alone.
            MatchCollection mc = regex.Matches(data);
            foreach (Match m in mc) {
                // n offsets each stored index by the slashes already inserted: matches at 10
                // (length 20) and 50 (length 15) get "/" at 29 and 65.
                data = data.Insert(m.Index + n + m.Length - 1, "/");
                ++n;
            }
            regex = new Regex("<link[^>]*\"[ ]*>");
            n = 0;
            mc = regex.Matches(data);
            foreach (Match m in mc)
            {
                data = data.Insert(m.Index + n + m.Length - 1, "/");
                ++n;
            }
            regex = new Regex("<br>");
            n = 0;
            mc = regex.Matches(data);
            foreach (Match m in mc)
            {
                data = data.Insert(m.Index + n + m.Length - 1, "/");
                ++n;
            }
            regex = new Regex("<img[^>]*\"[ ]*>");
            n = 0;
            mc = regex.Matches(data);
            foreach (Match m in mc)
            {
                data = data.Insert(m.Index + n + m.Length - 1, "/");
                ++n;
            }
            data = data.Replace("<href", "<a href");
            // &nbsp; is not predefined in XML, so it is removed rather than replaced with a space.
            data = data.Replace("&nbsp;", string.Empty);
            return data;
        }

        public static string ConvertHTMLToXML(string xmlFilePath, Encoding encoding)
        {
            StreamReader streamReader = new StreamReader(xmlFilePath, encoding);
            return XMLHelper.ConvertHTMLToXML(streamReader);
        }
        public static string ConvertHTMLToXML(Stream xmlFileStream, Encoding encoding)
        {
            // Rewinds to the start, so the stream must be seekable.
            xmlFileStream.Position = 0;
            StreamReader streamReader = new StreamReader(xmlFileStream, encoding);
            return XMLHelper.ConvertHTMLToXML(streamReader);
        }

    }
}
