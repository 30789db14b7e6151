/*
 * Follows the same scheme as the link-group form, except that groups appear as plain spans whose
 * only allowed suffix is a numeric split such as -1/2.
 */
namespace eRegistryImport.SourceScheduleFileParser.RoomParser.RoomDocumentElementParsers
{
    public class RoomLessonType3DocumentElementParser : RoomLessonTypeDocumentElementParser
    {
        protected RoomLessonType3DocumentElementParser()
        {
        }

        public RoomLessonType3DocumentElementParser(string inputElement) : base(inputElement)
        {
        }

        protected override void InitPattern()
        {
            // After optional spaces, the teacher link must be followed by one or more span groups
            // and then the subject span.
            Pattern = "<a href=\"n\\d+.html\" class=\"n\">([a-zA-ZąćęłńóśźżĄĘŁŃÓŚŹŻ]{2})</a>[ ]*(<span class=\"o\">(\\d{1}[a-zA-Z]{1,2})</span>(-[0-9]+/[0-9]+,{0,1}){0,1})+[ ]*<span class=\"p\">(.+)</span>";
            TeacherPattern = "<a href=\"n\\d+.html\" class=\"n\">([a-zA-ZąćęłńóśźżĄĘŁŃÓŚŹŻ]{2})</a>";
            GroupsPattern = "<span class=\"o\">(\\d{1}[a-zA-Z]{1,2})</span>(-[0-9]+/[0-9]+,{0,1}){0,1}";
            SubjectPattern = "<span class=\"p\">(.+)</span>";
        }
    }
}
