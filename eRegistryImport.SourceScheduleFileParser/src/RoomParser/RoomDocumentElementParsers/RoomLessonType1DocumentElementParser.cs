/*
 * Recognises an empty lesson cell and yields an empty dictionary, so a free period adds no keys.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers
{
    public class RoomLessonType1DocumentElementParser : DocumentElementParser, IRoomDocumentElementParser
    {
        public RoomLessonType1DocumentElementParser()
        {
        }

        public RoomLessonType1DocumentElementParser(string inputElement) : base(inputElement)
        {
        }

        protected override IDictionary<string, string> GetParseResult(Match match)
        {
            return new Dictionary<string, string>();
        }

        protected override void InitPattern()
        {
            // The literal has no captures, and any content between the tags makes the element not
            // applicable.
            Pattern = "<td class=\"l\"></td>";
        }
    }
}
