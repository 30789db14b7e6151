/*
 * Parses a lesson entry that may mix link-form and span-form groups. Pattern only decides whether
 * the element applies. GetParseResult ignores the match it receives and reruns separate teacher,
 * group and subject expressions over InputElement, producing teacher.code, group.name and
 * subject.abbr.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers
{
    public class RoomLessonType4DocumentElementParser : DocumentElementParser, IRoomDocumentElementParser
    {
        private const string TeacherPattern = "<a href=\"n\\d+.html\" class=\"n\">([a-zA-ZąćęłńóśźżĄĘŁŃÓŚŹŻ]{2})</a>";
        private const string SubjectPattern = "<span class=\"p\">(.+)</span>";

        private const string GroupsPattern1 =
            "<a href=\"o\\d+.html\" class=\"o\">(\\d{1}[a-zA-Z]{1,2})</a>(-(([a-z][0-9]+,{0,1})|([0-9]+/[0-9]+,{0,1}))){0,1}";

        private const string GroupsPattern2 = "<span class=\"o\">(\\d{1}[a-zA-Z]{1,2})</span>(-[0-9]+/[0-9]+,{0,1}){0,1}";

        protected RoomLessonType4DocumentElementParser()
        {
        }

        public RoomLessonType4DocumentElementParser(string inputElement) : base(inputElement)
        {
        }

        protected override void InitPattern()
        {
            // Both group lists use *, so this type also accepts an entry with no groups at all,
            // and any entry that Type2 or Type3 accepts.
            Pattern =
                "<a href=\"n\\d+.html\" class=\"n\">([a-zA-ZąćęłńóśźżĄĘŁŃÓŚŹŻ]{2})</a>[ ]*(<a href=\"o\\d+.html\" class=\"o\">(\\d{1}[a-zA-Z]{1,2})</a>(-(([a-z][0-9]+,{0,1})|([0-9]+/[0-9]+,{0,1}))){0,1})*[ ]*(<span class=\"o\">(\\d{1}[a-zA-Z]{1,2})</span>(-[0-9]+/[0-9]+,{0,1}){0,1})*[ ]*<span class=\"p\">(.+)</span>";
        }

        protected override IDictionary<string, string> GetParseResult(Match match)
        {
            var parseResult = new Dictionary<string, string>();
            var teacherRegex = new Regex(TeacherPattern);
            // This match is not checked for success. Without a teacher link, group 1 is empty and
            // teacher.code becomes an empty string.
            match = teacherRegex.Match(InputElement);

            parseResult.Add("teacher.code", match.Groups[1].Value);

            var groups = string.Empty;
            var groupsRegex = new Regex(GroupsPattern1);

            var matches = groupsRegex.Matches(InputElement);
            for (var i = 0; i < matches.Count; i++)
            {
                var groupMatch = matches[i];

                // Groups 1 and 2 are the group name and its whole optional suffix. So <a
                // href="o7.html" class="o">3a</a>-1/2 adds "3a-1/2", and since names are appended
                // with no separator, two plain groups give "3a3b".
                for (var j = 1; j < 3; j++)
                {
                    groups += groupMatch.Groups[j].Value;
                }
            }

            // Span-form groups are appended after all link-form groups, whatever their order in
            // the element.
            groupsRegex = new Regex(GroupsPattern2);

            matches = groupsRegex.Matches(InputElement);
            for (var i = 0; i < matches.Count; i++)
            {
                var groupMatch = matches[i];

                for (var j = 1; j < 3; j++)
                {
                    groups += groupMatch.Groups[j].Value;
                }
            }

            parseResult.Add("group.name", groups);

            var subjectRegex = new Regex(SubjectPattern);
            match = subjectRegex.Match(InputElement);

            // The greedy subject capture runs to the last </span> in the element.
            parseResult.Add("subject.abbr", match.Groups[1].Value);

            return parseResult;
        }
    }
}
