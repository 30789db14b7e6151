using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RegistryImport.CommonLib.DataSaver;
using RegistryImport.DataExport;
using RegistryImport.DataImport.FileParser.ScheduleFileParser;
using Xunit;

namespace RegistryImport.Tests
{
    public class ScheduleTests
    {
        [Theory]
        [InlineData("schedule_v1.zip")]
        [InlineData("schedule_v2.zip")]
        public void EachPartOfASplitCellIsOneLessonWithItsOwnTeacherRoomSubjectAndGroup(string file)
        {
            var data = new Data();
            var reader = Import.Schedule(data);
            Assert.True(reader.Validate(Import.File(file)));
            Assert.True(reader.Parse(Import.File(file)));
            XDocument xml = Import.Export(data);

            Assert.Equal(17, xml.Descendants("lesson").Count());
            Func<string, string, string> name = (kind, id) =>
                (string)xml.Descendants(kind).Single(e => (string)e.Attribute("id") == id).Attribute(kind == "teacher" ? "code" : "name");
            // Tuesday, lesson 1 of class 1a: "ang-1/2" with MW in 21 beside "inf-2/2" with JK in 12.
            var split = xml.Descendants("timetable").First().Descendants("lesson")
                .Where(l => (string)l.Attribute("day") == "2" && (string)l.Attribute("number") == "1")
                .Select(l => string.Join(" ", name("subject", (string)l.Attribute("subject_id")), name("teacher", (string)l.Attribute("teacher_id")),
                    name("room", (string)l.Attribute("room_id")), name("group", (string)l.Attribute("group_id"))))
                .ToList();
            Assert.Equal(2, split.Count);
            Assert.StartsWith("ang MW 21 1a- ang-1/2", split[0]);
            Assert.StartsWith("inf JK 12 1a- inf-2/2", split[1]);
        }

        [Theory]
        [InlineData("schedule_v1.zip")]
        [InlineData("schedule_v2.zip")]
        public void PageWithTwoImagesOnALineAndACellOpenedByAHashCodeIsRead(string file)
        {
            string image = "<img src=\"../images/pusty.gif\" height=\"80\" width=\"1\">", cell = "<td class=\"l\"><span class=\"p\">pol</span>";
            string archive = Import.EditedZip(file, "o1.html", image, image + image, cell, cell.Replace("<span", "<span class=\"p\">#1</span> <span"));
            var data = new Data();
            var reader = Import.Schedule(data);
            Assert.True(reader.Validate(archive));
            Assert.True(reader.Parse(archive));

            Assert.Equal(17, Import.Export(data).Descendants("lesson").Count());
        }

        [Theory]
        [InlineData("schedule_v1.zip")]
        [InlineData("schedule_v2.zip")]
        public void LaterRoomPageWithoutTitleFailsTheParse(string file)
        {
            // Validation reads only the first room page.
            string archive = Import.EditedZip(file, "s3.html", "<span class=\"tytulnapis\">", "<span>");
            var reader = Import.Schedule(new Data());
            Assert.True(reader.Validate(archive));

            Assert.False(reader.Parse(archive));
            Assert.Equal(8, reader.GetLastError());
        }

        [Fact]
        public void EachArchiveIsTakenByItsOwnParserAndOneWithoutRoomPagesIsRefused()
        {
            Assert.True(Import.Supports(new ScheduleFileParserV1(new Data()), "schedule_v1.zip"));
            var v1 = new ScheduleFileParserV1(new Data());
            Assert.False(Import.Supports(v1, "schedule_v2.zip"));
            Assert.Equal(2, v1.GetLastError());
            Assert.True(Import.Supports(new ScheduleFileParserV2(new Data()), "schedule_v2.zip"));
            Assert.False(Import.Supports(new ScheduleFileParserV2(new Data()), "schedule_v1.zip"));

            var reader = Import.Schedule(new Data());
            Assert.True(reader.Validate(Import.File("schedule_v2.zip")));
            Assert.False(reader.Validate(Import.File("schedule_bad.zip")));
            Assert.Equal(4096, reader.GetLastError());
        }

        [Theory]
        [InlineData("schedule_v1.zip")]
        [InlineData("schedule_v2.zip")]
        public void UnrecognisedCellIsListedOnceAfterASecondExportAndSavesAsCsv(string file)
        {
            var data = new Data();
            var reader = Import.Schedule(data);
            Assert.True(reader.Validate(Import.File(file)));
            for (int export = 0; export < 2; export++)
            {
                data.Clear();
                reader.DataUniqueId = 0;
                Assert.True(reader.Parse(Import.File(file)));
                Assert.Equal(128, reader.GetLastError());
            }

            var lesson = (Lesson)Assert.Single(reader.GetUnrecognizedData());
            Assert.Equal("Klasa 1a", lesson.Group.Name);
            Assert.Equal(2, lesson.Number);
            Assert.Equal(new TimeSpan(8, 55, 0), lesson.StartTime.Value.TimeOfDay);
            Assert.Equal(new TimeSpan(9, 40, 0), lesson.EndTime.Value.TimeOfDay);
            Assert.Equal(DayOfWeek.Wednesday, lesson.Day);

            // The serializer and column names of Main.SaveUnrecognizedData.
            string csv = Path.GetTempFileName();
            try
            {
                IDataSerializer serializer = new CSVExcelFileSerializer();
                serializer.DataCollection = reader.GetUnrecognizedData();
                serializer.DataNames = new List<string> { "Group", "Number", "StartTimeAsString", "EndTimeAsString", "DayAsString", "Description" };
                serializer.Serialize(csv);
                string row = File.ReadAllText(csv);
                Assert.StartsWith("\"Klasa 1a\";\"2\";\"08:55:00\";\"09:40:00\";\"", row);
                Assert.EndsWith("\";\"wycieczka do muzeum\"", row);

                // A quote in a cell's text is doubled, so the field does not end early.
                lesson.Description = "wycieczka do \"Zachęty\"";
                serializer.Serialize(csv);
                Assert.EndsWith(";\"wycieczka do \"\"Zachęty\"\"\"", File.ReadAllText(csv));
            }
            finally
            {
                File.Delete(csv);
            }
        }
    }
}
