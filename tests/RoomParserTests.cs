using eRegistryImport.SourceScheduleFileParser.RoomParser;
using eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers;
using Xunit;

namespace RegistryImport.Tests
{
    public class RoomParserTests
    {
        [Fact]
        public void FactoryFindsTheLessonTimeParserThroughTheRoomInterface()
        {
            var parser = new RoomDocumentElementParserFactory().Create("<td class=\"g\"> 8:00- 8:45</td>");

            Assert.IsType<RoomLessonTimeDocumentElementParser>(parser);
            var result = parser.Parse();
            Assert.Equal("8:00", result["lesson.startTime"]);
            Assert.Equal("8:45", result["lesson.endTime"]);
        }
    }
}
