/*
 * Imports a school timetable from a zip of HTML table pages, loaded as XDocument, into the shared
 * Data container. Parse first runs the base class's teacher and room loads, in which LoadRoom
 * records each room's own lessons. Each class page then gives a level group and a class group from
 * its title, a new Timetable, and one Lesson per filled weekday cell, with subjects, teachers,
 * subgroups and rooms found in or added to the container. Once a lesson has its room, UpdateGroup,
 * UpdateTeacher and UpdateLesson compare it with that room's lesson at the same number and day,
 * and rename or merge groups, swap teachers or drop duplicate lessons. Problems gather as flags in
 * LastError and as unparsed cells in UnrecognizedData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using eRegistryImport.SourceScheduleFileParser;
using eRegistryImport.SourceScheduleFileParser.RoomParser;
using log4net;
using RegistryImport.CommonLib;
using RegistryImport.DataExport;
using Group = RegistryImport.DataExport.Group;

namespace RegistryImport.DataImport.FileParser.ScheduleFileParser
{
    /// <summary>
    /// Schedule parser for the export layout in which a lesson cell lists the subject span, then
    /// the teacher link, then the room link. Rooms are loaded first, so each parsed lesson can be
    /// matched against the room's own view of the same period.
    /// </summary>
    public class ScheduleFileParserV2 : ScheduleFileParser
    {
        /// <summary>
        /// Shared by all instances; LoadRoom, Parse, UpdateGroup and UpdateTeacher write their
        /// debug and error messages here.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ScheduleFileParserV2));
        /// <summary>
        /// Turns a fragment of a room page into a dictionary keyed by names such as "room.name" or
        /// "lesson.number"; LoadRoom asks it for a fresh element parser for every fragment it
        /// reads.
        /// </summary>
        private readonly IDocumentElementParserFactory documentElementParserFactory;

        /// <summary>
        /// The container and the id seed go to the base class; every lookup and addition in this
        /// class goes through DataContainer and DataUniqueId.
        /// </summary>
        public ScheduleFileParserV2(Data dataContainer, int dataUniqueId = 0)
            : base(dataContainer, dataUniqueId)
        {
            // The factory is fixed here, not passed in, so every room page is read with the room
            // element parser.
            documentElementParserFactory = new RoomDocumentElementParserFactory();
        }

        /// <summary>
        /// Marks the schedule file as unsupported when the teacher link comes before the subject
        /// span in a lesson cell. Only the first cell that holds both markers decides; later cells
        /// are not checked.
        /// </summary>
        protected override void SupportScheduleFile(XDocument xmlDoc)
        {
            // Only td cells whose class attribute is exactly "l" are scanned; these are the same
            // lesson cells that Parse reads.
            List<XElement> elements =
                xmlDoc.Descendants("td").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "l")
                    .ToList();
            foreach (XElement element in elements)
            {
                // Matches a teacher link such as <a href="n12.html" class="n"> in the serialized
                // cell markup, so href must come before class and the quoting must match this text
                // exactly.
                var regex = new Regex("<a href=\"n\\d+\\.html\" class=\"n\">");
                Match match = regex.Match(element.ToString());
                // Match.Index is 0 both when nothing matched and when the match starts the string;
                // the serialized cell always begins with "<td", so here a 0 means no teacher link
                // and the cell is skipped.
                if (match.Index <= 0)
                    continue;
                // Indexes are character offsets in the serialized cell, so a smaller index means
                // earlier in the markup.
                int teacherLinkIndex = match.Index;

                regex = new Regex("<span class=\"p\">");
                match = regex.Match(element.ToString());
                // A cell with a teacher link but no subject span is skipped too and does not stop
                // the scan.
                if (match.Index <= 0)
                    continue;
                int subjectSpanIndex = match.Index;

                // Subject before teacher is the supported order, so the scan stops without setting
                // the flag.
                if (subjectSpanIndex <= teacherLinkIndex) break;
                log.Debug("SupportScheduleFile():File is not supported.");
                // The flag is OR-ed in, so any other file types already marked as unsupported stay
                // marked.
                SourceFileNotSupported |= SourceFileTypes.Schedule;
                break;
            }
        }

        /// <summary>
        /// For this layout the teacher pages get no format check; SourceFileNotSupported is left
        /// unchanged.
        /// </summary>
        protected override void SupportTeacherFile() { }

        /// <summary>
        /// Room pages are not checked either.
        /// </summary>
        protected override void SupportRoomFile() { }

        /// <summary>
        /// Takes the first run of non-digits in a class name; Parse trims it, so both "2b" and "2
        /// b" give "b".
        /// </summary>
        protected override string GetClassGroupFilter()
        {
            return @"\D+";
        }

        /// <summary>
        /// Takes the digits at the start of a class name, so "2b" gives "2"; because the star
        /// allows an empty match, a name starting with a letter gives an empty level value.
        /// </summary>
        protected override string GetLevelGroupFilter()
        {
            return "[0-9]*";
        }

        protected override string SupportTeacherFileFilter()
        {
            // Accepts only a string made wholly of one or more Unicode letters: "KW" passes, while
            // "K2" and "" fail.
            return @"^\p{L}+$";
        }

        /// <summary>
        /// Code, name and surname all start as the text up to its first line break, since "." does
        /// not match "\n".
        /// </summary>
        protected override void ExtractTeacherDetails(string text, out string name, out string surname, out string code)
        {
            Regex regex = new Regex(@".*");
            Match match = regex.Match(text);
            if (!match.Success)
            {
                throw new ArgumentException("Cannot parse input param.", text);
            }

            code = match.Value;
            name = match.Value;
            surname = match.Value;

            // Only a two-character value is split: in "(.+){1}(.+){1}" the greedy first group must
            // still leave one character, so "KW" gives name "K" and surname "W"; longer values
            // keep the whole text in all three outputs.
            if (match.Value.Length == 2)
            {
                regex = new Regex(@"(.+){1}(.+){1}");
                match = regex.Match(text);

                name = match.Groups[1].Value;
                surname = match.Groups[2].Value;
            }
        }

        /// <summary>
        /// Reads one room page: the title span names the room, and each filled lesson cell becomes
        /// a lesson in that room's list, carrying the period number and weekday that Room.GetLesson
        /// is later asked for by the Update helpers.
        /// </summary>
        protected override bool LoadRoom(XDocument xmlDoc)
        {
            try
            {
                // First throws when the page has no span with class "tytulnapis"; the catch below
                // turns that into a false result with FileXmlFormatInvalid.
                string value =
                    xmlDoc.Descendants("span")
                        .First(x => x.Attribute("class") != null && x.Attribute("class").Value == "tytulnapis")
                        .ToString();

                // The title span's markup, not just its text, is handed to the parser.
                var documentElementParser = documentElementParserFactory.Create(value);
                IDictionary<string, string> elements = documentElementParser.Parse();
                // A key the parser did not produce makes the dictionary indexer throw, which also
                // ends in the catch.
                string roomName = elements["room.name"];
                string roomDescription = elements["room.description"];

                // Rooms are matched ignoring case, so "A12" and "a12" share one Room and its
                // lesson list; the room lookup in Parse compares names with case.
                Room room = DataContainer.Rooms.Find(x => String.Compare(x.Name, roomName, true) == 0);
                if (room == null)
                {
                    // A room not loaded before gets a new Room with the next id and the page's
                    // description; an existing room keeps the description it had.
                    room = new Room { Id = ++DataUniqueId, Name = roomName, Description = roomDescription };
                    DataContainer.Rooms.Add(room);
                }

                // Cells are visited in document order, so each row's "nr" cell must come before
                // its "g" and "l" cells for number, times and day to line up.
                List<XElement> elementsWithClass = xmlDoc.Descendants("td").Where(x => x.Attribute("class") != null).ToList();
                // Before the first "nr" cell day stays null, and null + 1 is still null, so
                // lessons read there carry no day.
                DayOfWeek? day = null;
                int lessonNumber = 0;
                // Lessons read before any "g" cell carry the clock time taken here.
                DateTime startLessonTime = DateTime.Now, endLessonTime = DateTime.Now;
                foreach (XElement element in elementsWithClass)
                {
                    // Cells with any other class value fall through the switch and are ignored.
                    switch (element.Attribute("class").Value)
                    {
                        case "nr":
                            {
                                // Sunday is one step before Monday, so after nr and g, five "l"
                                // cells give Monday through Friday.
                                day = DayOfWeek.Sunday;
                                documentElementParser = documentElementParserFactory.Create(element.ToString());
                                elements = documentElementParser.Parse();
                                // int.Parse throws on a non-numeric value, failing the whole room
                                // page.
                                lessonNumber = int.Parse(elements["lesson.number"]);
                            }
                            continue;
                        case "g":
                            {
                                documentElementParser = documentElementParserFactory.Create(element.ToString());
                                elements = documentElementParser.Parse();
                                // DateTime.Parse uses the current culture; a time string it cannot
                                // read also ends the load with FileXmlFormatInvalid.
                                startLessonTime = DateTime.Parse(elements["lesson.startTime"]);
                                endLessonTime = DateTime.Parse(elements["lesson.endTime"]);
                            }
                            continue;
                        case "l":
                            {
                                // The day advances for every "l" cell, empty ones included, so a
                                // free period still uses up its weekday.
                                day = day + 1;
                                // Line feeds and carriage returns are stripped, so the parser
                                // receives the cell markup as one line.
                                value = element.ToString().Replace("\n", string.Empty).Replace("\r", string.Empty);
                                documentElementParser = documentElementParserFactory.Create(value);
                                elements = documentElementParser.Parse();
                                // An empty dictionary means a free period and adds nothing; a
                                // non-empty one must hold subject.abbr, group.name and
                                // teacher.code or the indexers throw.
                                if (elements.Any())
                                {
                                    // These Subject, Group and Teacher objects get no Id and are
                                    // not added to DataContainer; UpdateGroup reads the group name
                                    // and UpdateTeacher the teacher code back from them.
                                    Subject subject = new Subject { Abbr = elements["subject.abbr"], Name = elements["subject.abbr"] };
                                    Group group = new Group { Name = elements["group.name"] };
                                    Teacher teacher = new Teacher { Code = elements["teacher.code"] };
                                    Lesson lesson = new Lesson
                                    {
                                        Number = lessonNumber,
                                        Day = day,
                                        StartTime = startLessonTime,
                                        EndTime = endLessonTime,
                                        Teacher = teacher,
                                        Group = group,
                                        Subject = subject,
                                    };
                                    // The lesson goes onto the room found or created above, so
                                    // pages for names differing only in case feed one list.
                                    room.Lessons.Add(lesson);
                                }
                            }
                            continue;
                    }
                }

                // True also when the page held no lesson cells.
                return true;
            }
            catch (Exception e)
            {
                log.Error("LoadRoom()" + "Exception: ", e);
                // Any earlier LastError flags are replaced rather than combined.
                LastError = FileParserError.FileXmlFormatInvalid;
                return false;
            }
        }

        /// <summary>
        /// Imports every class schedule page in the zip. Teachers and rooms are loaded first, and
        /// if either load fails nothing else is parsed and the result is false. Every new entity
        /// takes its Id from ++DataUniqueId, so Ids stay unique across the whole import. Any
        /// exception overwrites LastError with FileXmlFormatInvalid and makes the result false.
        /// </summary>
        public override bool Parse(Stream fileStream)
        {
            string logBase = "Parse()";
            bool processed = true;
            // Results of an earlier call are dropped, so UnrecognizedData and LastError describe
            // this run only.
            UnrecognizedData.Clear();
            LastError = 0;

            // && short-circuits, so rooms are not loaded when teachers fail; the schedule pages
            // are then not read and the result is false.
            if (LoadTeachers(fileStream) && LoadRooms(fileStream))
            {
                try
                {
                    // The "new" lists hold objects created in this run. The connection check at
                    // the end reports any object that had to be created.
                    List<Subject> newSubjects = new List<Subject>();
                    List<Teacher> newTeachers = new List<Teacher>();
                    List<Group> newGroups = new List<Group>();

                    // Each entry's Value is used as the path handed to ExtractFile below.
                    IDictionary schedules = ZipContainer.GetFiles(
                        fileStream, SchedulesFolderName, ScheduleFileNameFilter
                        );

                    // Pages are read one after another into the same DataContainer, so entities
                    // created for one class page are found again by later pages; an exception on
                    // any page skips the rest of the pages.
                    foreach (DictionaryEntry file in schedules)
                    {
                        // Each page is decompressed into its own MemoryStream, which is disposed
                        // once that page is done.
                        using (MemoryStream memoryStream = new MemoryStream())
                        {
                            ZipContainer.ExtractFile(fileStream, file.Value.ToString(), memoryStream);
                            log.Debug(logBase + "Extract data from file: " + file.Value);
                            XDocument xmlDoc = Load(memoryStream);

                            log.Debug(logBase + "Extract class name");
                            // An empty name leaves both levelGroup and classGroup null.
                            string className = ExtractClassGroupName(xmlDoc);

                            log.Debug(logBase + "Extract level and class from class name");
                            Group classGroup = null;
                            Group levelGroup = null;
                            if (className != string.Empty)
                            {
                                // For "2b", "[0-9]*" gives "2" for PrepareLevelGroup and "\D+"
                                // gives "b" for the class lookup.
                                var regex = new Regex(GetLevelGroupFilter());
                                var levelMatch = regex.Match(className);
                                bool isNewLevelGroup = false;
                                // PrepareLevelGroup reports through isNewLevelGroup whether it had
                                // to create the group, which feeds the connection check at the
                                // end.
                                levelGroup = PrepareLevelGroup(levelMatch.Value, null, out isNewLevelGroup);
                                if (isNewLevelGroup)
                                {
                                    newGroups.Add(levelGroup);
                                }

                                regex = new Regex(GetClassGroupFilter());
                                var classMatch = regex.Match(className);
                                // A name made only of digits, such as "3", gives no class group,
                                // so that page's lessons have a null classGroup as their default
                                // group.
                                if (classMatch.Length > 0)
                                {
                                    var regexMatchValue = classMatch.Value.Trim();
                                    // The class group is looked up among the level group's
                                    // children by its letter part and type Class, so "2b" and "3b"
                                    // stay separate.
                                    classGroup =
                                        levelGroup.Children.Find(
                                            g =>
                                            g.Attr == regexMatchValue && g.Type != null && g.Type == GroupType.Class
                                            );
                                    if (classGroup == null)
                                    {
                                        // With a level Attr of "2" and a match of "b", the name
                                        // becomes ClassGroupNamePrefix followed by " 2b".
                                        classGroup = new Group
                                        {
                                            Id = ++DataUniqueId,
                                            Attr = regexMatchValue,
                                            Type = GroupType.Class,
                                            Parent = levelGroup,
                                            Name = ClassGroupNamePrefix + " " + levelGroup.Attr + regexMatchValue,
                                        };
                                        DataContainer.Groups.Add(classGroup);

                                        newGroups.Add(classGroup);
                                    }
                                }
                            }

                            log.Debug(logBase + "Extract timetables");
                            List<XElement> elementsWithClass = xmlDoc.Descendants("td").Where(x => x.Attribute("class") != null).ToList();
                            DateTime? startLessonTime = null, endLessonTime = null;
                            // Numbering starts at 1 here but at 0 in LoadRoom; times are reset at
                            // each "nr" cell, so a row without a "g" cell gets null times rather
                            // than the previous row's.
                            int lessonNumber = 1;
                            DayOfWeek? day = null;

                            // One Timetable per class page, added to the container before its
                            // lessons so UpdateLesson can find it and remove lessons from it while
                            // the page is still being read.
                            Timetable timetable = new Timetable();
                            DataContainer.Timetables.Add(timetable);
                            foreach (XElement element in elementsWithClass)
                            {
                                log.Debug(logBase + "Try extract lesson number");
                                var classAttribute = element.Attribute("class");
                                if (classAttribute.Value == "nr")
                                {
                                    // Unlike LoadRoom, the number is the cell's plain text;
                                    // int.Parse throws on anything else, which ends the whole
                                    // import in the catch.
                                    lessonNumber = int.Parse(element.Value);
                                    day = DayOfWeek.Sunday;
                                    startLessonTime = null;
                                    endLessonTime = null;
                                    log.Debug(logBase + "lesson number: " + lessonNumber);
                                }

                                log.Debug(logBase + "Try extract lesson time");
                                // The checks are separate ifs, but each cell has a single class
                                // value, so at most one of them applies.
                                if (classAttribute.Value == "g")
                                {
                                    // ExtractLessonTime gets the cell text and returns both bounds
                                    // as nullable values through out parameters.
                                    ExtractLessonTime(element.Value, out startLessonTime, out endLessonTime);
                                    log.Debug(logBase + string.Format("lesson start time: {0}, lesson end time: {1}",
                                        startLessonTime, endLessonTime));
                                }

                                if (classAttribute.Value == "l")
                                {
                                    log.Debug(logBase + "Try extract lesson");
                                    // As in LoadRoom, Sunday plus one is Monday for the row's
                                    // first lesson cell, and the day moves on even for empty
                                    // cells.
                                    day = day + 1;
                                    log.Debug(logBase + "Day: " + day);

                                    // Cells with no text are free periods and create nothing.
                                    if (element.Value != string.Empty)
                                    {
                                        // Only direct children are listed; a child span with a
                                        // style attribute has its inner elements scanned, and any
                                        // other child is checked itself.
                                        List<XElement> lessonDescendants = element.Elements().ToList();
                                        // subject and lesson live for the whole cell: in the plain
                                        // branch the subject span, teacher link and room link are
                                        // separate children, so a teacher or room found on a later
                                        // child attaches to the lesson made from an earlier
                                        // subject span.
                                        Subject subject = null;
                                        Lesson lesson = null;
                                        if (lessonDescendants.Any())
                                        {
                                            foreach (XElement lessonDescendant in lessonDescendants)
                                            {
                                                if (lessonDescendant.Name == "span"
                                                    && lessonDescendant.Attribute("style") != null)
                                                {
                                                    // Descendants lists every nested element in document
                                                    // order, not only direct children.
                                                    List<XElement> descendants = lessonDescendant.Descendants().ToList();
                                                    foreach (XElement descendant in descendants)
                                                    {
                                                        // The "#" test reads the text of the whole styled
                                                        // wrapper, not just the subject span, so a "#"
                                                        // anywhere in the wrapper suppresses the lesson.
                                                        if (descendant.Name == "span"
                                                            && descendant.Attribute("class") != null
                                                            && descendant.Attribute("class").Value == "p"
                                                            && lessonDescendant.Value.IndexOf("#") == -1)
                                                        {
                                                            log.Debug(logBase + "Create an object lesson and add to the list");
                                                            lesson = new Lesson
                                                            {
                                                                Number = lessonNumber,
                                                                Day = day,
                                                                StartTime = startLessonTime,
                                                                EndTime = endLessonTime,
                                                            };
                                                            // The lesson joins the timetable at once, before it
                                                            // has a teacher, group or room; if the cell supplies
                                                            // none of them, it stays in the timetable without
                                                            // them.
                                                            timetable.Lessons.Add(lesson);

                                                            log.Debug(logBase +
                                                                         "Exclude group number from subject if exists");
                                                            // Strips a subgroup suffix such as "-1/2": "ang-1/2"
                                                            // becomes "ang". Index must be above 0, so a suffix
                                                            // at position 0, like no match, leaves the text
                                                            // whole.
                                                            var regex = new Regex("-[1-9]/[1-9]");
                                                            var match = regex.Match(descendant.Value);
                                                            string subjectAbbr = string.Empty;
                                                            if (match.Index > 0)
                                                            {
                                                                subjectAbbr = descendant.Value.Substring(0, match.Index);
                                                            }
                                                            else
                                                            {
                                                                subjectAbbr = descendant.Value;
                                                            }
                                                            log.Debug(logBase + "Subject abbreviation: " + subjectAbbr);
                                                            // Subjects are matched ignoring case; a new subject
                                                            // takes the first spelling seen as both Abbr and
                                                            // Name.
                                                            subject =
                                                                DataContainer.Subjects.Find(
                                                                    s =>
                                                                    String.Compare(s.Abbr, subjectAbbr, true) == 0);
                                                            if (subject == null)
                                                            {
                                                                subject = new Subject
                                                                {
                                                                    Id = ++DataUniqueId,
                                                                    Abbr = subjectAbbr,
                                                                    Name = subjectAbbr,
                                                                };
                                                                DataContainer.Subjects.Add(subject);

                                                                newSubjects.Add(subject);
                                                            }
                                                            lesson.Subject = subject;
                                                        }

                                                        log.Debug(logBase + "Try extract teacher code from: " + descendant);
                                                        Teacher teacher = null;
                                                        string teacherCode = string.Empty;
                                                        // The code is read from the whole styled wrapper, so
                                                        // it is found again on every descendant of that
                                                        // wrapper, not only on the teacher link.
                                                        if (ExtractTeacherCode(lessonDescendant.ToString(),
                                                                                out teacherCode))
                                                        {
                                                            log.Debug(logBase + "teacher code: " + teacherCode);

                                                            bool isNewTeacher = false;
                                                            // PrepareTeacher also gets the full wrapper markup
                                                            // and reports whether the teacher had to be created.
                                                            teacher = PrepareTeacher(teacherCode,
                                                                                        lessonDescendant.ToString(),
                                                                                        out isNewTeacher);
                                                            if (isNewTeacher)
                                                            {
                                                                newTeachers.Add(teacher);
                                                            }

                                                            // lesson is set only after a subject span has been
                                                            // seen, so a teacher span that comes before any
                                                            // subject span in the cell has no lesson to join.
                                                            if (lesson != null)
                                                            {
                                                                lesson.Teacher = teacher;
                                                            }
                                                        }

                                                        // Both must be set in the same pass; subject is
                                                        // cleared after use, so a teacher read again on
                                                        // later descendants has no subject to pair with and
                                                        // the group is worked out once per subject span.
                                                        if (subject != null && teacher != null)
                                                        {
                                                            log.Debug(logBase + "Try prepare group if necessary");
                                                            // Matches the subject abbreviation, a "-n/m"
                                                            // subgroup marker, an optional space and the teacher
                                                            // code.
                                                            var regex =
                                                                new Regex(
                                                                    Regex.Escape(subject.Abbr) + "-[1-9]/[1-9][ ]?" +
                                                                    teacherCode);
                                                            // Line feeds and tabs are removed, so
                                                            // "ang-1/2\n\tKW" becomes "ang-1/2KW", which still
                                                            // matches because the space is optional.
                                                            var parentText = new StringBuilder(descendant.Parent.Value);
                                                            parentText.Replace("\n", string.Empty).Replace("\t", string.Empty);
                                                            log.Debug(logBase + "Try extract group from: " + parentText);
                                                            var groupMatch = regex.Match(parentText.ToString());
                                                            // With no subgroup marker the lesson belongs to the
                                                            // whole class group.
                                                            Group group = classGroup;
                                                            if (groupMatch.Length > 0)
                                                            {
                                                                log.Debug(logBase + "Prepare group name");
                                                                // From "ang-1/2 KW", removing the abbreviation, the
                                                                // code and spaces leaves "-1/2", so groupName starts
                                                                // as "ang-1/2" before PrepareGroupName adjusts it
                                                                // for its parent.
                                                                string groupValue = groupMatch.Value
                                                                    .Replace(subject.Abbr, string.Empty)
                                                                    .Replace(teacherCode, string.Empty)
                                                                    .Replace(" ", string.Empty);
                                                                string groupName = subject.Abbr + groupValue;
                                                                // A teacher code containing "#" ties the subgroup to
                                                                // the level group instead of the class group.
                                                                if (teacherCode.IndexOf("#") > -1)
                                                                {
                                                                    groupName = PrepareGroupName(levelGroup, groupName);
                                                                }
                                                                else
                                                                {
                                                                    groupName = PrepareGroupName(classGroup, groupName);
                                                                }
                                                                log.Debug(logBase + "group name: " + groupName);

                                                                // Subgroups under either the class or the level
                                                                // group are accepted, whichever parent a new group
                                                                // would get.
                                                                group =
                                                                    DataContainer.Groups.Find(
                                                                        g =>
                                                                        g.Name == groupName
                                                                        && g.Type != null && g.Type == GroupType.Group
                                                                        && g.Parent != null
                                                                        && (g.Parent.Id == classGroup.Id
                                                                            || g.Parent.Id == levelGroup.Id));
                                                                if (group == null)
                                                                {
                                                                    // A new subgroup takes the next id, and its parent
                                                                    // follows the same "#" rule as its name.
                                                                    group = new Group
                                                                    {
                                                                        Id = ++DataUniqueId,
                                                                        Name = groupName,
                                                                        Type = GroupType.Group,
                                                                    };
                                                                    log.Debug(logBase + "Prepare group name");
                                                                    group.Parent = teacherCode.IndexOf("#") > -1
                                                                                    ? levelGroup
                                                                                    : classGroup;

                                                                    DataContainer.Groups.Add(group);

                                                                    newGroups.Add(group);
                                                                }

                                                                log.Debug(logBase + "Assign group to the teacher");
                                                                // A teacher holds one link per group; a second
                                                                // subject taught to the same group adds no link, and
                                                                // the link keeps the first subject.
                                                                TeacherGroup teacherGroup =
                                                                    teacher.Groups.Find(
                                                                        tg => tg.Group.Id == group.Id);
                                                                if (teacherGroup == null)
                                                                {
                                                                    teacherGroup = new TeacherGroup
                                                                    {
                                                                        Group = group,
                                                                        Subject = subject,
                                                                    };
                                                                    teacher.Groups.Add(teacherGroup);
                                                                }
                                                            }

                                                            // A non-null subject implies a non-null lesson here,
                                                            // since both are set together from the same subject
                                                            // span.
                                                            lesson.Group = group;

                                                            // teacher is declared inside the loop, so clearing
                                                            // subject is what ends the pairing for later
                                                            // descendants.
                                                            teacher = null;
                                                            subject = null;
                                                        }

                                                        log.Debug(logBase + "Try extract room from: " + descendant);
                                                        string roomName = string.Empty;
                                                        // The room name is read from each descendant on its
                                                        // own; the lookup below compares names with case,
                                                        // unlike LoadRoom's.
                                                        if (ExtractRoomName(descendant.ToString(), out roomName))
                                                        {
                                                            Room room =
                                                                DataContainer.Rooms.Find(r => r.Name == roomName);
                                                            if (room == null)
                                                            {
                                                                // A room named only on class pages is created here
                                                                // without a description.
                                                                room = new Room { Id = ++DataUniqueId, Name = roomName };
                                                                DataContainer.Rooms.Add(room);
                                                            }

                                                            // A room link seen before any subject span in the
                                                            // cell still finds or creates the Room but is
                                                            // attached to no lesson.
                                                            if (lesson != null)
                                                            {
                                                                lesson.Room = room;
                                                                // Each update asks this room for its own lesson at
                                                                // the same number and day, so the room must be set
                                                                // first; UpdateGroup runs before UpdateTeacher so
                                                                // the teacher's link is looked up under the group
                                                                // the lesson ends up with, and UpdateLesson, which
                                                                // may remove the lesson, runs last.
                                                                UpdateGroup(lesson);
                                                                UpdateTeacher(lesson);
                                                                UpdateLesson(lesson);
                                                            }

                                                            log.Debug(logBase + "Extracted room: " + room.Name);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // The same steps as for a styled wrapper, applied to
                                                    // a direct child of the cell; here the "#" test
                                                    // reads this child's own text.
                                                    if (lessonDescendant.Name == "span"
                                                        && lessonDescendant.Attribute("class") != null
                                                        && lessonDescendant.Attribute("class").Value == "p"
                                                        && lessonDescendant.Value.IndexOf("#") == -1)
                                                    {
                                                        log.Debug(logBase + "Create an object lesson and add to the list");
                                                        lesson = new Lesson
                                                        {
                                                            Number = lessonNumber,
                                                            Day = day,
                                                            StartTime = startLessonTime,
                                                            EndTime = endLessonTime,
                                                        };
                                                        timetable.Lessons.Add(lesson);

                                                        log.Debug(logBase +
                                                                        "Exclude group number from subject if exists");
                                                        var regex = new Regex("-[1-9]/[1-9]");
                                                        var match = regex.Match(lessonDescendant.Value);
                                                        string subjectAbbr = string.Empty;
                                                        if (match.Index > 0)
                                                        {
                                                            subjectAbbr = lessonDescendant.Value.Substring(0, match.Index);
                                                        }
                                                        else
                                                        {
                                                            subjectAbbr = lessonDescendant.Value;
                                                        }
                                                        log.Debug(logBase + "Subject abbreviation: " + subjectAbbr);
                                                        subject =
                                                            DataContainer.Subjects.Find(
                                                                s =>
                                                                String.Compare(s.Abbr, subjectAbbr, true) == 0);
                                                        if (subject == null)
                                                        {
                                                            subject = new Subject
                                                            {
                                                                Id = ++DataUniqueId,
                                                                Abbr = subjectAbbr,
                                                                Name = subjectAbbr,
                                                            };
                                                            DataContainer.Subjects.Add(subject);

                                                            newSubjects.Add(subject);
                                                        }
                                                        lesson.Subject = subject;
                                                    }

                                                    log.Debug(logBase + "Try extract teacher code from: " + lessonDescendant);
                                                    Teacher teacher = null;
                                                    string teacherCode = string.Empty;
                                                    // Here the code is read from this child alone, not
                                                    // from a wrapper.
                                                    if (ExtractTeacherCode(lessonDescendant.ToString(),
                                                                            out teacherCode))
                                                    {
                                                        log.Debug(logBase + "teacher code: " + teacherCode);

                                                        bool isNewTeacher = false;
                                                        teacher = PrepareTeacher(teacherCode,
                                                                                    lessonDescendant.ToString(),
                                                                                    out isNewTeacher);
                                                        if (isNewTeacher)
                                                        {
                                                            newTeachers.Add(teacher);
                                                        }

                                                        if (lesson != null)
                                                        {
                                                            lesson.Teacher = teacher;
                                                        }
                                                    }

                                                    if (subject != null && teacher != null)
                                                    {
                                                        log.Debug(logBase + "Try prepare group if necessary");
                                                        var regex =
                                                            new Regex(
                                                                    Regex.Escape(subject.Abbr) + "-[1-9]/[1-9][ ]?" +
                                                                    teacherCode);
                                                        // The parent is the lesson cell itself, so the text
                                                        // of all its children is searched for the subgroup
                                                        // marker.
                                                        var parentText = new StringBuilder(lessonDescendant.Parent.Value);
                                                        parentText.Replace("\n", string.Empty).Replace("\t", string.Empty);
                                                        log.Debug(logBase + "Try extract group from: " + parentText);
                                                        var groupMatch = regex.Match(parentText.ToString());
                                                        Group group = classGroup;
                                                        if (groupMatch.Length > 0)
                                                        {
                                                            log.Debug(logBase + "Prepare group name");
                                                            string groupValue = groupMatch.Value
                                                                .Replace(subject.Abbr, string.Empty)
                                                                .Replace(teacherCode, string.Empty)
                                                                .Replace(" ", string.Empty);
                                                            string groupName = subject.Abbr + groupValue;
                                                            if (teacherCode.IndexOf("#") > -1)
                                                            {
                                                                groupName = PrepareGroupName(levelGroup, groupName);
                                                            }
                                                            else
                                                            {
                                                                groupName = PrepareGroupName(classGroup, groupName);
                                                            }
                                                            log.Debug(logBase + "group name: " + groupName);

                                                            group =
                                                                DataContainer.Groups.Find(
                                                                    g =>
                                                                    g.Name == groupName
                                                                    && g.Type != null && g.Type == GroupType.Group
                                                                    && g.Parent != null
                                                                    && (g.Parent.Id == classGroup.Id
                                                                        || g.Parent.Id == levelGroup.Id));
                                                            if (group == null)
                                                            {
                                                                group = new Group
                                                                {
                                                                    Id = ++DataUniqueId,
                                                                    Name = groupName,
                                                                    Type = GroupType.Group,
                                                                };
                                                                log.Debug(logBase + "Prepare group name");
                                                                if (teacherCode.IndexOf("#") > -1)
                                                                {
                                                                    group.Parent = levelGroup;
                                                                }
                                                                else
                                                                {
                                                                    group.Parent = classGroup;
                                                                }

                                                                DataContainer.Groups.Add(group);

                                                                newGroups.Add(group);
                                                            }

                                                            log.Debug(logBase + "Assign group to the teacher");
                                                            TeacherGroup teacherGroup =
                                                                teacher.Groups.Find(
                                                                    tg => tg.Group.Id == group.Id);
                                                            if (teacherGroup == null)
                                                            {
                                                                teacherGroup = new TeacherGroup
                                                                {
                                                                    Group = group,
                                                                    Subject = subject,
                                                                };
                                                                teacher.Groups.Add(teacherGroup);
                                                            }
                                                        }

                                                        // As in the styled branch, a non-null subject means
                                                        // this cell already created a lesson.
                                                        lesson.Group = group;

                                                        teacher = null;
                                                        subject = null;
                                                    }

                                                    log.Debug(logBase + "Try extract room from: " + lessonDescendant);
                                                    string roomName = string.Empty;
                                                    // Each child is checked for a room link on its own;
                                                    // the room attaches to the cell's current lesson if
                                                    // one exists.
                                                    if (ExtractRoomName(lessonDescendant.ToString(), out roomName))
                                                    {
                                                        Room room =
                                                            DataContainer.Rooms.Find(r => r.Name == roomName);
                                                        if (room == null)
                                                        {
                                                            room = new Room { Id = ++DataUniqueId, Name = roomName };
                                                            DataContainer.Rooms.Add(room);
                                                        }

                                                        if (lesson != null)
                                                        {
                                                            lesson.Room = room;
                                                            UpdateGroup(lesson);
                                                            UpdateTeacher(lesson);
                                                            UpdateLesson(lesson);
                                                        }

                                                        log.Debug(logBase + "Extracted room: " + room.Name);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A cell with text but no child elements cannot be
                                            // split into parts; it is kept with its raw text and
                                            // the class group, outside any timetable.
                                            log.Debug(logBase + "Unrecognized lesson: " + element.Value);
                                            lesson = new Lesson
                                            {
                                                Number = lessonNumber,
                                                Day = day,
                                                StartTime = startLessonTime,
                                                EndTime = endLessonTime,
                                                Description = element.Value,
                                                Group = classGroup,
                                            };
                                            UnrecognizedData.Add(lesson);
                                            // The flag is OR-ed in, so parsing goes on and Parse
                                            // can still return true.
                                            LastError |= FileParserError.FileDataUnrecognized;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // An object that this run had to create is missing from the data loaded
                    // before, a cross-file inconsistency. Each of these checks sets FileXmlNodeMissed.
                    if (CheckDataSourcesConnections)
                    {
                        log.Debug(logBase + "Check whether there are any connections between teachers");
                        // One non-empty list is enough; all three checks set the same flag, so
                        // LastError does not tell which kind was created.
                        if (newTeachers.Any())
                        {
                            LastError |= FileParserError.FileXmlNodeMissed;
                        }

                        log.Debug(logBase + "Check whether there are any connections between subjects");
                        if (newSubjects.Any())
                        {
                            LastError |= FileParserError.FileXmlNodeMissed;
                        }

                        log.Debug(logBase + "Check whether there are any connections between groups");
                        if (newGroups.Any())
                        {
                            LastError |= FileParserError.FileXmlNodeMissed;
                        }
                    }
                }
                catch (Exception exception)
                {
                    log.Error(logBase + "Exception: ", exception);
                    // Objects created before the exception stay in DataContainer.
                    LastError = FileParserError.FileXmlFormatInvalid;
                    processed = false;
                }
            }
            else
            {
                processed = false;
            }

            // False also when LoadTeachers or LoadRooms failed.
            return processed;
        }

        /// <summary>
        /// Gives a subgroup a name that carries the room page's group name for the same period, or
        /// merges it into a group already named that way. For lesson group "ang-1/2" and room group
        /// "2b" the name becomes "ang-1/2(2b)"; a later "ang-1/2" lesson in that room finds no
        /// group under the old name, gets a new one in Parse, and is moved here onto the existing
        /// "ang-1/2(2b)".
        /// </summary>
        private void UpdateGroup(Lesson lesson)
        {
            // Only GroupType.Group subgroups are renamed; class groups keep their names.
            if (lesson.Day != null && lesson.Group.Type == GroupType.Group)
            {
                // When GetLesson gives null, the room page had nothing for that period and the
                // name stays as it is.
                Lesson roomLesson = lesson.Room.GetLesson(lesson.Number, lesson.Day.Value);
                if (roomLesson != null)
                {
                    Teacher teacher = lesson.Teacher;
                    string newName = string.Format("{0}({1})", lesson.Group.Name, roomLesson.Group.Name);
                    // The search covers every group of type Group, whatever its parent.
                    Group group = DataContainer.Groups.Find(x => x.Name == newName
                                                                && x.Type != null && x.Type == GroupType.Group);
                    if (group != null)
                    {
                        log.DebugFormat("{0} Remove old group [{1}] to and add new one [{2}]", "UpdateGroup():",
                                        lesson.Group.Name, group.Name);
                        Group parent = lesson.Group.Parent;
                        // The replaced group leaves its parent's children and
                        // DataContainer.Groups, and the existing group is added to that parent
                        // only once.
                        parent.Children.Remove(lesson.Group);
                        if (!parent.Children.Contains(group))
                        {
                            parent.Children.Add(group);
                        }
                        DataContainer.Groups.Remove(lesson.Group);

                        // The teacher's link is repointed, not removed, so the subject stays with
                        // the merged group; the teacher is expected to hold a link to the lesson's
                        // group, as Parse adds before the room step.
                        TeacherGroup teacherGroup = teacher.Groups.Find(x => x.Group == lesson.Group);
                        teacherGroup.Group = group;

                        lesson.Group = group;
                    }
                    else
                    {
                        log.DebugFormat("{0} Update group name from {1} to {2}", "UpdateGroup():",
                                        lesson.Group.Name, newName);
                        // Renaming in place keeps every reference to this group, teacher links and
                        // other lessons included, pointing at it.
                        lesson.Group.Name = newName;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps a teacher whose code contains "#" for the container's teacher whose code the room
        /// page gives for the same period, then removes duplicate group links from whichever
        /// teacher the lesson ends up with.
        /// </summary>
        private void UpdateTeacher(Lesson lesson)
        {
            if (lesson.Day != null)
            {
                Lesson roomLesson = lesson.Room.GetLesson(lesson.Number, lesson.Day.Value);
                if (roomLesson != null)
                {
                    Teacher teacher = lesson.Teacher;
                    Teacher roomTeacher = roomLesson.Teacher;
                    if (teacher.Code.Contains("#"))
                    {
                        // Codes are compared exactly; if no teacher has the room's code, the "#"
                        // teacher stays on the lesson.
                        Teacher existingTeacher = DataContainer.Teachers.Find(x => x.Code == roomTeacher.Code);
                        if (existingTeacher != null)
                        {
                            // The "#" teacher leaves DataContainer.Teachers, and only this lesson
                            // is switched to existingTeacher here.
                            DataContainer.Teachers.Remove(teacher);
                            TeacherGroup teacherGroup = teacher.Groups.Find(x => x.Group == lesson.Group);
                            // The link for the lesson's group moves over unless existingTeacher
                            // already holds that same object; the test is by reference, so an
                            // equal but separate link is still added and later collapsed by the
                            // Distinct step.
                            if (teacherGroup != null
                                && existingTeacher.Groups.All(x => x != teacherGroup))
                            {
                                existingTeacher.Groups.Add(teacherGroup);
                            }

                            log.DebugFormat("{0}Change \"old\" teacher from [{1}] to [{2}]", "UpdateTeacher():",
                                            teacher.Code, existingTeacher.Code);
                            lesson.Teacher = existingTeacher;

                            teacher = existingTeacher;

                        }
                    }

                    log.DebugFormat("{0}Clear redundant teacher groups", "UpdateTeacher():");

                    // Distinct keeps the first link per group name in list order, so two links to
                    // groups named "ang-1/2(2b)" become one with the earlier subject; the list is
                    // refilled in place, so the teacher keeps the same Groups object.
                    List<TeacherGroup> groups =
                        teacher.Groups.Distinct(new TeacherGroupsComparer()).ToList();
                    teacher.Groups.Clear();
                    teacher.Groups.AddRange(groups);
                }
            }
        }

        /// <summary>
        /// Drops the lesson when some timetable already holds one at the same day, number and times
        /// with the same Room, Teacher and Subject but a different Group. The lesson is already in
        /// its own timetable, and the Group test keeps it from matching itself; so if an earlier
        /// class page produced that period with the same room, teacher and subject under its own
        /// group, this later lesson is removed.
        /// </summary>
        private void UpdateLesson(Lesson lesson)
        {
            // Times match when both are equal or both are null; Room, Teacher, Subject and Group
            // are compared by reference, and every Timetable, from earlier pages too, is searched.
            if (DataContainer.Timetables.Any(
                x => x.Lessons.Any(
                     l =>
                     l.Day == lesson.Day
                     && l.Number == lesson.Number
                     && (l.StartTime != null && lesson.StartTime != null 
                        ? l.StartTime == lesson.StartTime 
                        : (l.StartTime == null && lesson.StartTime == null))
                     && (l.EndTime != null && lesson.EndTime != null
                        ? l.EndTime == lesson.EndTime
                        : l.EndTime == null && lesson.EndTime == null)
                     && l.Room == lesson.Room
                     && l.Teacher == lesson.Teacher
                     && l.Subject == lesson.Subject
                     && l.Group != lesson.Group)))
            {
                // Only a subgroup is unlinked from its parent's children, its teacher's links and
                // DataContainer.Groups; a class group is left in place.
                if (lesson.Group.Type != null && lesson.Group.Type == GroupType.Group)
                {
                    Group parent = lesson.Group.Parent;
                    parent.Children.Remove(lesson.Group);

                    Teacher teacher = lesson.Teacher;
                    TeacherGroup teacherGroup = teacher.Groups.Find(x => x.Group == lesson.Group);
                    if (teacherGroup != null)
                    {
                        teacher.Groups.Remove(teacherGroup);
                    }

                    DataContainer.Groups.Remove(lesson.Group);
                }

                // The timetable is found by reference; a null result means no timetable holds the
                // lesson, and nothing is removed.
                Timetable timetable =
                    DataContainer.Timetables.Find(x => x.Lessons.Any(l => l == lesson));
                if (timetable != null)
                {
                    timetable.Lessons.Remove(lesson);
                }
            }
        }

        #region Nested class TeacherGroupsComparer

        /// <summary>
        /// Treats two teacher links as equal when their groups have the same name, whatever their
        /// subjects or group objects; UpdateTeacher uses it with Distinct to collapse links that
        /// end up naming the same group after UpdateGroup and the teacher swap.
        /// </summary>
        private class TeacherGroupsComparer : IEqualityComparer<TeacherGroup>
        {
            #region Implementation of IEqualityComparer<in TeacherGroup>

            /// <summary>
            /// Determines whether the specified objects are equal.
            /// </summary>
            /// <returns>
            /// true if the specified objects are equal; otherwise, false.
            /// </returns>
            /// <param name="x">The first object of type <see cref="T:RegistryImport.DataExport.TeacherGroup"/> to compare.</param>
            /// <param name="y">The second object of type <see cref="T:RegistryImport.DataExport.TeacherGroup"/> to compare.</param>
            public bool Equals(TeacherGroup x, TeacherGroup y)
            {
                // Requires both links to have a Group; two groups whose names are both null count
                // as equal.
                return x.Group.Name == y.Group.Name;
            }

            /// <summary>
            /// Returns a hash code for the specified object.
            /// </summary>
            /// <returns>
            /// A hash code for the specified object.
            /// </returns>
            /// <param name="obj">The <see cref="T:System.Object"/> for which a hash code is to be returned.</param>
            /// <exception cref="T:System.ArgumentNullException">The type of <paramref name="obj"/> is a reference type and <paramref name="obj"/> is null.</exception>
            public int GetHashCode(TeacherGroup obj)
            {
                // Matches Equals: equal names give equal hashes, and a null name hashes to 0.
                return obj.Group.Name == null ? 0 : obj.Group.Name.GetHashCode();
            }

            #endregion
        }

        #endregion
    }
}
