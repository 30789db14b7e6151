using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using RegistryImport.DataExport;
using RegistryImport.DataImport.FileParser;
using RegistryImport.DataImport.FileParser.ScheduleFileParser;
using RegistryImport.DataImport.FileParser.ScheetFileParser;
using RegistryImport.DataImport.FileParser.StudentsFileParser;
using RegistryImport.DataImport.FileReader;
using RegistryImport.DataImport.FileReader.ScheduleFileReader;
using RegistryImport.DataImport.FileReader.SheetFileReader;
using RegistryImport.DataImport.FileReader.StudentsFileReader;

// RoomDocumentElementParserFactory reads the types of every loaded assembly, which fails on one
// that an XmlSerializer of a parallel test is still building.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace RegistryImport.Tests
{
    /// <summary>
    /// The readers with the parser lists that Main gives them, and the export it writes.
    /// </summary>
    internal static class Import
    {
        public static string File(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// A copy of a data file, in the output folder, with each old text (where it first stands)
        /// replaced by the new text that follows it.
        /// </summary>
        public static string Edited(string name, params string[] replacements)
        {
            string path = File("edited_" + Path.GetFileName(name));
            System.IO.File.WriteAllText(path, Replace(System.IO.File.ReadAllText(File(name)), replacements));
            return path;
        }

        /// <summary>
        /// A copy of a timetable archive with one page of its folder plany edited as Edited does.
        /// </summary>
        public static string EditedZip(string name, string page, params string[] replacements)
        {
            string path = File("edited_" + Path.GetFileName(name));
            using (var zip = Ionic.Zip.ZipFile.Read(File(name)))
            {
                var html = new MemoryStream();
                zip["plany/" + page].Extract(html);
                zip.UpdateEntry("plany/" + page, Replace(Encoding.UTF8.GetString(html.ToArray()), replacements), new UTF8Encoding(false));
                zip.Save(path);
            }
            return path;
        }

        private static string Replace(string text, string[] replacements)
        {
            for (int i = 0; i < replacements.Length; i += 2)
            {
                int at = text.IndexOf(replacements[i], StringComparison.Ordinal);
                Xunit.Assert.True(at >= 0, replacements[i]);
                text = text.Remove(at, replacements[i].Length).Insert(at, replacements[i + 1]);
            }
            return text;
        }

        public static IFileReader Sheet(Data data)
        {
            return new SheetFileReader(data, new List<Type> { typeof(ScheetFileParserV1) });
        }

        public static IFileReader Students(Data data)
        {
            return new StudentsFileReader(data, new List<Type> { typeof(StudentsFileParserV1), typeof(StudentsFileParserV2) });
        }

        public static IFileReader Schedule(Data data)
        {
            return new ScheduleFileReader(data, new List<Type> { typeof(ScheduleFileParserV1), typeof(ScheduleFileParserV2) });
        }

        public static bool Supports(IFileParser parser, string file)
        {
            using (var stream = System.IO.File.OpenRead(File(file)))
            {
                return parser.SupportVersion(stream);
            }
        }

        public static XDocument Export(Data data)
        {
            string path = Path.GetTempFileName();
            try
            {
                data.ExportToXML(path);
                return XDocument.Load(path);
            }
            finally
            {
                System.IO.File.Delete(path);
            }
        }
    }
}
