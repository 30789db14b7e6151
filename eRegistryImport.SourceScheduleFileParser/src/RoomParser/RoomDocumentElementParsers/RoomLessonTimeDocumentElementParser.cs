/*
 * Splits a time-range cell into lesson.startTime and lesson.endTime, taken from capture groups 1
 * and 2.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers
{
    public class RoomLessonTimeDocumentElementParser : DocumentElementParser, IRoomDocumentElementParser
    {
        protected RoomLessonTimeDocumentElementParser()
        {
        }

        public RoomLessonTimeDocumentElementParser(string inputElement) : base(inputElement)
        {
        }

        protected override IDictionary<string, string> GetParseResult(Match match)
        {
            return new Dictionary<string, string>
            {
                {"lesson.startTime", match.Groups[1].Value},
                {"lesson.endTime", match.Groups[2].Value}
            };
        }

        protected override void InitPattern()
        {
            // Each time is an optional leading 1, one digit, a colon and minutes 00 to 59, with
            // spaces allowed around the dash. So <td class="g"> 8:00- 8:45</td> gives 8:00 and
            // 8:45, while an hour of 20 or more does not match.
            Pattern =
                "<td class=\"g\">[ ]*([1]{0,1}[0-9]{1}:[0-5]{1}[0-9]{1})[ ]*-[ ]*([1]{0,1}[0-9]{1}:[0-5]{1}[0-9]{1})[ ]*</td>";
        }
    }
}
