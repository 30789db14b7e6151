using System.Linq;
using System.Xml.Linq;
using RegistryImport.DataExport;
using Xunit;

namespace RegistryImport.Tests
{
    public class SheetTests
    {
        [Fact]
        public void SheetExportsSchoolsGroupsTutorsAndTeachers()
        {
            var data = new Data();
            var reader = Import.Sheet(data);
            Assert.True(reader.Validate(Import.File("sheet_ok.xml")));
            Assert.True(reader.Parse(Import.File("sheet_ok.xml")));
            XDocument xml = Import.Export(data);

            var schools = xml.Descendants("school").ToList();
            Assert.Equal(new[] { "LO1", "LO2" }, schools.Select(s => (string)s.Attribute("ext_abbr")));
            Assert.All(schools, s => Assert.Equal("Toruń", (string)s.Attribute("city")));

            var teachers = xml.Descendants("teacher").ToDictionary(t => (string)t.Attribute("code"));
            var groups = xml.Descendants("group").ToDictionary(g => (string)g.Attribute("name") + "@" + (string)g.Attribute("school_id"));
            var classes = xml.Descendants("group").Where(g => (string)g.Attribute("type") == "C")
                .ToDictionary(g => (string)g.Attribute("name"), g => g.Descendants("bind_leader").Select(l => (string)l.Attribute("id")).Single());
            Assert.Equal((string)teachers["AK"].Attribute("id"), classes["Klasa 1a"]);
            Assert.Equal((string)teachers["JN"].Attribute("id"), classes["Klasa 2a"]);
            Assert.Equal((string)teachers["MW"].Attribute("id"), classes["Klasa 1b"]);
            Assert.Equal((string)teachers["PZ"].Attribute("id"), classes["Klasa 3b"]);

            string lo1 = (string)schools[0].Attribute("id"), lo2 = (string)schools[1].Attribute("id");
            Assert.Equal("P", (string)groups["1a- Matematyczno-fizyczny@" + lo1].Attribute("type"));
            Assert.Equal("P", (string)groups["1b- Humanistyczny@" + lo2].Attribute("type"));
            Assert.True(groups.ContainsKey("1- Język angielski - grupa 1@" + lo1));
            Assert.True(groups.ContainsKey("1- Język angielski - grupa 1@" + lo2));

            // Each teacher is linked to the split group that the sheet assigns, with its subject.
            var taught = xml.Descendants("teaching").Select(t => (string)t.Parent.Parent.Attribute("code") + ":" + (string)t.Attribute("group_id")).ToList();
            Assert.Contains("JN:" + (string)groups["1.M.-inf-1/2@" + lo1].Attribute("id"), taught);
            Assert.Contains("MW:" + (string)groups["1.M.-inf-2/2@" + lo1].Attribute("id"), taught);
            Assert.Contains("JN:" + (string)groups["3b- inf-1/2@" + lo2].Attribute("id"), taught);
            Assert.Contains("AK:" + (string)groups["3b- inf-2/2@" + lo2].Attribute("id"), taught);
            Assert.Contains("PZ:" + (string)groups["1- Język angielski - grupa 1@" + lo1].Attribute("id"), taught);
        }

        [Fact]
        public void ClassWhoseTutorIsNoTeacherIsReadWithoutATutor()
        {
            string sheet = Import.Edited("sheet_ok.xml", "imie_w=\"Jan\" nazwisko_w=\"Nowak\"", "imie_w=\"Jan\" nazwisko_w=\"Nieznany\"");
            var data = new Data();
            var reader = Import.Sheet(data);
            Assert.True(reader.Validate(sheet));
            Assert.True(reader.Parse(sheet));

            var leaders = Import.Export(data).Descendants("group").Where(g => (string)g.Attribute("type") == "C")
                .ToDictionary(g => (string)g.Attribute("name"), g => g.Descendants("bind_leader").Count());
            Assert.Equal(0, leaders["Klasa 2a"]);
            Assert.Equal(1, leaders["Klasa 1a"]);
        }

        [Fact]
        public void FileOfAnotherKindOrVersionIsNotASheet()
        {
            Assert.False(Import.Sheet(new Data()).Validate(Import.File("students_v1.sou")));
            Assert.False(Import.Sheet(new Data()).Validate(Import.Edited("sheet_ok.xml", "wersja_xsd=\"1.00\"", "wersja_xsd=\"2.00\"")));
        }

        [Fact]
        public void MalformedSheetFailsValidationWithIncorrectInputFile()
        {
            var reader = Import.Sheet(new Data());

            Assert.False(reader.Validate(Import.File("sheet_bad.xml")));
            Assert.Equal(4, reader.GetLastError());
        }
    }
}
