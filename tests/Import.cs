using System;
using System.Collections.Generic;
using System.IO;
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
