using System;
using System.Collections.Generic;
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
            Assert.Equal("Klasa 1a", classes[(string)pupils["Jakub"].Descendants("bind_group").Single().Attribute("id")]);
            Assert.Equal("Klasa 2a", classes[(string)pupils["Łukasz"].Descendants("bind_group").Single().Attribute("id")]);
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
            schedule.CheckDataSourcesConnections = true;
            Func<string, int> exportAfter = sheetFile =>
            {
                data.Clear();
                Assert.True(sheet.Validate(Import.File(sheetFile)));
                sheet.DataUniqueId = 0;
                Assert.True(sheet.Parse(Import.File(sheetFile)));
                schedule.DataUniqueId = sheet.DataUniqueId;
                schedule.Parse(Import.File("trio/schedule.zip"));
                return schedule.GetLastError() & 32;
            };

            Assert.Equal(32, exportAfter("sheet_ok.xml"));
            Assert.Equal(0, exportAfter("trio/sheet.xml"));
            Assert.NotEmpty(Import.Export(data).Descendants("lesson"));
        }

        [Fact]
        public void PupilsFileIsTakenByItsOwnParserVersionAndIncompleteOneIsRefused()
        {
            Assert.True(Import.Supports(new StudentsFileParserV1(new Data()), "students_v1.sou"));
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
            IFileReader sheet = Import.Sheet(data), pupils = Import.Students(data), schedule = Import.Schedule(data);
            Assert.True(sheet.Validate(Import.File("trio/sheet.xml")));
            Assert.True(pupils.Validate(Import.File(students)));
            pupils.CheckDataSourcesConnections = true;
            Assert.True(schedule.Validate(Import.File("trio/schedule.zip")));
            schedule.CheckDataSourcesConnections = true;

            int uniqueId = 0;
            sheet.DataUniqueId = uniqueId;
            Assert.True(sheet.Parse(Import.File("trio/sheet.xml")));
            uniqueId = sheet.DataUniqueId;
            pupils.DataUniqueId = uniqueId;
            pupils.Parse(Import.File(students));
            uniqueId = System.Math.Max(uniqueId, pupils.DataUniqueId);
            new StudentLoginCreator(data) { LoginAlgorithm = algorithm, OptionalInstitutionAbbr = abbreviation }.Generate();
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
