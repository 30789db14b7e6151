/*
 * Supplies the patterns for a lesson entry whose teacher and groups are both links. The shared
 * base class runs TeacherPattern, GroupsPattern and SubjectPattern separately over the element.
 */
namespace eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers
{
    public class RoomLessonType2DocumentElementParser : RoomLessonTypeDocumentElementParser
    {
        protected RoomLessonType2DocumentElementParser()
        {
        }

        public RoomLessonType2DocumentElementParser(string inputElement) : base(inputElement)
        {
        }

        protected override void InitPattern()
        {
            // The whole pattern needs a two-letter teacher link, then one or more group links,
            // each with an optional suffix such as -k1 or -1/2 and an optional comma, and then a
            // subject span.
            Pattern =
                "<a href=\"n\\d+.html\" class=\"n\">([a-zA-ZąćęłńóśźżĄĘŁŃÓŚŹŻ]{2})</a>[ ]*(<a href=\"o\\d+.html\" class=\"o\">(\\d{1}[a-zA-Z]{1,2})</a>(-(([a-z][0-9]+,{0,1})|([0-9]+/[0-9]+,{0,1}))){0,1})+[ ]*<span class=\"p\">(.+)</span>";
            TeacherPattern = "<a href=\"n\\d+.html\" class=\"n\">([a-zA-ZąćęłńóśźżĄĘŁŃÓŚŹŻ]{2})</a>";
            GroupsPattern =
                "<a href=\"o\\d+.html\" class=\"o\">(\\d{1}[a-zA-Z]{1,2})</a>(-(([a-z][0-9]+,{0,1})|([0-9]+/[0-9]+,{0,1}))){0,1}";
            SubjectPattern = "<span class=\"p\">(.+)</span>";
        }
    }
}
