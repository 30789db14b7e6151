using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using RegistryImport.DataExport;
using RegistryImport.DataImport.FileParser.StudentsFileParser;
using RegistryImport.DataImport.FileReader;
using RegistryImport.DataImport.LoginAlgorithm;
using Xunit;

namespace RegistryImport.Tests
{
    public class StudentsTests
    {
        [Fact]
        public void SheetPupilsAndTimetableOfOneSchoolExportJoined()
        {
            var data = new Data();
            Assert.Equal(128, ExportTogether(data, "trio/students.sou", new LoginNameAndSurnameAlgorithm(), null));
            XDocument xml = Import.Export(data);

            var classes = xml.Descendants("group").Where(g => (string)g.Attribute("type") == "C")
                .ToDictionary(g => (string)g.Attribute("id"), g => (string)g.Attribute("name"));
            Assert.Equal(2, classes.Count);
            // One id sequence runs on through the pupils' file and the timetable, after the sheet.
            Func<string, IEnumerable<int>> ids = kind => xml.Descendants(kind).Select(e => (int)e.Attribute("id"));
            var groupIds = ids("group").ToList();
            Assert.Equal(groupIds.Count, groupIds.Distinct().Count());
            Assert.True(ids("student").Min() > classes.Keys.Select(int.Parse).Max());
            Assert.True(ids("room").Min() > ids("student").Concat(ids("guardian")).Max());

            var pupils = xml.Descendants("student").ToDictionary(s => (string)s.Attribute("name"));
            Assert.Equal(4, pupils.Count);
            // Single throws unless the pupil is bound to exactly one group.
            Assert.Equal("Klasa 1a", classes[(string)pupils["Jakub"].Descendants("bind_group").Single().Attribute("id")]);
            Assert.Equal("Klasa 2a", classes[(string)pupils["Łukasz"].Descendants("bind_group").Single().Attribute("id")]);
            // The login is the first name and surname lowercased with Polish letters kept, e.g.
            // "Łukasz" gives a login starting "łukasz".
            Assert.All(pupils.Values, s => Assert.Equal(
                ((string)s.Attribute("name") + (string)s.Attribute("surname")).ToLower(), (string)s.Attribute("login")));
        }

        [Fact]
        public void FronterLoginsEndInTheInstitutionAbbreviation()
        {
            var data = new Data();
            ExportTogether(data, "trio/students.sou", new LoginFronterAlgorithm(), "SP1");

            Assert.Equal("jz25143get.SP1", data.Students.Single(s => s.Name == "Jakub").Login);
            Assert.All(data.Students, s => Assert.Matches(new Regex(@"^[a-z]{2}\d{4}[0-9a-z]{1,4}\.SP1$"), s.Login));

            // A pupil born in 2006 has a PESEL that starts with 0.
            var bornIn2006 = new Data();
            // The PESEL must keep its leading zero through export, so it is compared as a string.
            ExportTogether(bornIn2006, Import.Edited("trio/students.sou", "pesel=\"16251412370\"", "pesel=\"06251412370\""), new LoginFronterAlgorithm(), "SP1");
            XElement jakub = Import.Export(bornIn2006).Descendants("student").Single(s => (string)s.Attribute("name") == "Jakub");
            Assert.Equal("06251412370", (string)jakub.Attribute("pesel"));
            Assert.Equal("jz25141b91.SP1", (string)jakub.Attribute("login"));
        }

        [Fact]
        public void PupilWithoutFirstNameGetsNoLoginAndOneWithoutClassNumberKeepsItsClass()
        {
            var data = new Data();
            // Each pattern includes its trailing space, so the remaining attributes stay separated
            // by one space.
            string students = Import.Edited("trio/students.sou", "imie=\"Jakub\" ", "", "nr_dz=\"2\" ", "");
            Assert.Equal(128, ExportTogether(data, students, new LoginNameAndSurnameAlgorithm(), null));
            XDocument xml = Import.Export(data);

            var pupils = xml.Descendants("student").ToDictionary(s => (string)s.Attribute("surname"));
            // The login attribute is still written for a pupil without a first name, but empty.
            Assert.Equal("", (string)pupils["Zając"].Attribute("login"));
            Assert.Equal("zofialis", (string)pupils["Lis"].Attribute("login"));
            string classId = (string)xml.Descendants("group").Single(g => (string)g.Attribute("name") == "Klasa 1a").Attribute("id");
            Assert.Equal(classId, (string)pupils["Lis"].Descendants("bind_group").Single().Attribute("id"));
        }

        [Fact]
        public void ExportUnderDayMonthYearSettingsWritesIsoDates()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // pl-PL writes dates as day.month.year, so these asserts show the export does not
            // follow the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            try
            {
                var data = new Data();
                var reader = Import.Students(data);
                Assert.True(reader.Validate(Import.File("students_v1.sou")));
                Assert.True(reader.Parse(Import.File("students_v1.sou")));
                XDocument xml = Import.Export(data);

                Assert.Matches(@"^\d{4}-\d\d-\d\dT\d\d:\d\d:\d\d$", (string)xml.Root.Attribute("created"));
                Assert.Equal("2016-05-14", (string)xml.Descendants("student").Single(s => (string)s.Attribute("name") == "Jakub").Attribute("birth_date"));
            }
            finally
            {
                // Restored in finally so a failed assert does not leave pl-PL set for other tests.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void EachGuardianGetsTheAddressInItsOwnRecord()
        {
            Func<string, Dictionary<string, string>> cities = file =>
            {
                var data = new Data();
                var reader = Import.Students(data);
                Assert.True(reader.Validate(file));
                Assert.True(reader.Parse(file));
                return Import.Export(data).Descendants("guardian").ToDictionary(g => (string)g.Attribute("name"), g => (string)g.Attribute("city"));
            };

            var v1 = cities(Import.File("students_v1.sou"));
            Assert.Equal("Kraków", v1["Anna"]);
            Assert.Equal("Wieliczka", v1["Marek"]);
            // Inserted right after the first guardian's closing tag, so the second guardian
            // carries its own ADRES_O.
            var v2 = cities(Import.Edited("students_v2.sou", "</OPIEKUN>", "</OPIEKUN><OPIEKUN imie=\"Ewa\" nazwisko=\"Kowalska\"><ADRES_O miejscowosc=\"Sopot\"/></OPIEKUN>"));
            Assert.Equal("Gdańsk", v2["Tomasz"]);
            Assert.Equal("Sopot", v2["Ewa"]);
        }

        [Fact]
        public void PupilsOfAnotherSchoolAreNotConnectedToTheSheet()
        {
            Assert.Equal(32, ExportTogether(new Data(), "trio/students_other.sou", new LoginNameAndSurnameAlgorithm(), null));
        }

        [Fact]
        public void TimetableRefusedBesideAnotherSchoolsSheetIsJoinedOnTheNextExport()
        {
            var data = new Data();
            IFileReader sheet = Import.Sheet(data), schedule = Import.Schedule(data);
            Assert.True(schedule.Validate(Import.File("trio/schedule.zip")));
            // Set after Validate and before Parse, as in ExportTogether; without it the timetable
            // would not be checked against the sheet.
            schedule.CheckDataSourcesConnections = true;
            Func<string, int> exportAfter = sheetFile =>
            {
                data.Clear();
                Assert.True(sheet.Validate(Import.File(sheetFile)));
                // data.Clear() empties everything, so each round restarts the id sequence from 0;
                // the timetable then takes over where this sheet ended.
                sheet.DataUniqueId = 0;
                Assert.True(sheet.Parse(Import.File(sheetFile)));
                schedule.DataUniqueId = sheet.DataUniqueId;
                schedule.Parse(Import.File("trio/schedule.zip"));
                // Only flag 32 is compared, so other flags the timetable may raise against these
                // sheets do not change the result.
                return schedule.GetLastError() & 32;
            };

            Assert.Equal(32, exportAfter("sheet_ok.xml"));
            // The same timetable reader, validated once, is parsed again after a matching sheet;
            // the earlier refusal does not stay with it.
            Assert.Equal(0, exportAfter("trio/sheet.xml"));
            Assert.NotEmpty(Import.Export(data).Descendants("lesson"));
        }

        [Fact]
        public void PupilsFileIsTakenByItsOwnParserVersionAndIncompleteOneIsRefused()
        {
            Assert.True(Import.Supports(new StudentsFileParserV1(new Data()), "students_v1.sou"));
            // Each parser version accepts only its own file format.
            Assert.False(Import.Supports(new StudentsFileParserV1(new Data()), "students_v2.sou"));
            Assert.True(Import.Supports(new StudentsFileParserV2(new Data()), "students_v2.sou"));
            Assert.False(Import.Supports(new StudentsFileParserV2(new Data()), "students_v1.sou"));

            var reader = Import.Students(new Data());
            Assert.False(reader.Validate(Import.File("students_bad.sou")));
            Assert.Equal(4, reader.GetLastError());
        }

        /// <summary>
        /// Main's export: readers validated when picked, then sheet, pupils and timetable parsed in
        /// that order on one id sequence, with the connection checks that Main switches on. Returns
        /// the error flags that Main shows; the timetable is skipped once pupils are unconnected.
        /// </summary>
        private static int ExportTogether(Data data, string students, ILoginAlgorithm algorithm, string abbreviation)
        {
            // All three readers fill the same Data, so the export joins their records.
            IFileReader sheet = Import.Sheet(data), pupils = Import.Students(data), schedule = Import.Schedule(data);
            Assert.True(sheet.Validate(Import.File("trio/sheet.xml")));
            Assert.True(pupils.Validate(Import.File(students)));
            // The connection check is switched on only after validation, so Validate runs without
            // it.
            pupils.CheckDataSourcesConnections = true;
            Assert.True(schedule.Validate(Import.File("trio/schedule.zip")));
            schedule.CheckDataSourcesConnections = true;

            int uniqueId = 0;
            sheet.DataUniqueId = uniqueId;
            Assert.True(sheet.Parse(Import.File("trio/sheet.xml")));
            uniqueId = sheet.DataUniqueId;
            pupils.DataUniqueId = uniqueId;
            pupils.Parse(Import.File(students));
            // Max keeps the sequence from falling back below the sheet's last id if the pupils'
            // reader ends on a lower one, so timetable ids stay above both.
            uniqueId = System.Math.Max(uniqueId, pupils.DataUniqueId);
            new StudentLoginCreator(data) { LoginAlgorithm = algorithm, OptionalInstitutionAbbr = abbreviation }.Generate();
            // Read after login generation, so any pupils' error also stops the timetable below
            // from being parsed.
            int error = pupils.GetLastError();
            if (error != 0)
            {
                return error;
            }

            schedule.DataUniqueId = uniqueId;
            schedule.Parse(Import.File("trio/schedule.zip"));
            return schedule.GetLastError();
        }
    }
}
