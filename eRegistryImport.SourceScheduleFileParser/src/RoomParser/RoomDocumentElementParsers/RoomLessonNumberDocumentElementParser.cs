/*
 * Extracts a lesson's ordinal number from a numbered table cell into lesson.number.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers
{
    public class RoomLessonNumberDocumentElementParser : DocumentElementParser, IRoomDocumentElementParser
    {
        protected RoomLessonNumberDocumentElementParser()
        {
        }

        public RoomLessonNumberDocumentElementParser(string inputElement) : base(inputElement)
        {
        }

        protected override IDictionary<string, string> GetParseResult(Match match)
        {
            return new Dictionary<string, string>
            {
                {"lesson.number", match.Groups[1].Value}
            };
        }

        protected override void InitPattern()
        {
            // Only digits count: <td class="nr">3</td> yields "3", while an empty or non-numeric
            // cell is not applicable.
            Pattern = "<td class=\"nr\">(\\d+)</td>";
        }
    }
}
