/*
 * Reads a room heading span: capture group 1 becomes room.name, and room.description is always set
 * to an empty string.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers
{
    public class RoomDetailsDocumentElementParser : DocumentElementParser, IRoomDocumentElementParser
    {
        protected RoomDetailsDocumentElementParser()
        {
        }

        public RoomDetailsDocumentElementParser(string inputElement) : base(inputElement)
        {
        }

        protected override IDictionary<string, string> GetParseResult(Match match)
        {
            return new Dictionary<string, string>
            {
                {"room.name", match.Groups[1].Value},
                {"room.description", string.Empty}
            };
        }

        protected override void InitPattern()
        {
            // The greedy (.*) runs to the last </span> in the element, so <span
            // class="tytulnapis">101 Lab</span> gives the name "101 Lab".
            Pattern = "<span class=\"tytulnapis\">(.*)</span>";
        }
    }
}
