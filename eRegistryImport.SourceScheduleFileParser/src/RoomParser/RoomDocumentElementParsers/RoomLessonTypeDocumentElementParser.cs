/*
 * Shared parsing for lesson entries whose subclasses set Pattern plus three sub-patterns in
 * InitPattern. Pattern decides whether the element applies. GetParseResult then ignores the given
 * match and applies the teacher, groups and subject patterns to InputElement one after another.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers
{
    public abstract class RoomLessonTypeDocumentElementParser : DocumentElementParser, IRoomDocumentElementParser
    {
        protected RoomLessonTypeDocumentElementParser()
        {
        }

        protected RoomLessonTypeDocumentElementParser(string inputElement) : base(inputElement)
        {
        }

        /// <summary>
        /// These stay null until a subclass's InitPattern sets them.
        /// </summary>
        protected string TeacherPattern { get; set; }
        protected string GroupsPattern { get; set; }
        protected string SubjectPattern { get; set; }

        protected override IDictionary<string, string> GetParseResult(Match match)
        {
            var parseResult = new Dictionary<string, string>();
            var teacherRegex = new Regex(TeacherPattern);
            match = teacherRegex.Match(InputElement);

            parseResult.Add("teacher.code", match.Groups[1].Value);

            var groups = string.Empty;
            var groupsRegex = new Regex(GroupsPattern);

            var matches = groupsRegex.Matches(InputElement);
            for (var i = 0; i < matches.Count; i++)
            {
                var groupMatch = matches[i];

                // Each match contributes capture groups 1 and 2, the group name and its dash
                // suffix, joined with no separator. For example, matches 2b and 2c-k1 give
                // "2b2c-k1".
                for (var j = 1; j < 3; j++)
                {
                    groups += groupMatch.Groups[j].Value;
                }
            }

            parseResult.Add("group.name", groups);

            var subjectRegex = new Regex(SubjectPattern);
            match = subjectRegex.Match(InputElement);

            parseResult.Add("subject.abbr", match.Groups[1].Value);

            return parseResult;
        }

        /// <summary>
        /// This is empty so that the base constructor's call sets nothing here; concrete subclasses
        /// override it with their patterns.
        /// </summary>
        protected override void InitPattern()
        {
        }
    }
}
