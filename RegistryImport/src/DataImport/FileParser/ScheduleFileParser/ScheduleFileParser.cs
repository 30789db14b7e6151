/*
 * Reads a zip archive of HTML timetable pages (schedule, teacher and room pages kept in one
 * folder) into the shared data container. SupportVersion scans the archive entries and sets a flag
 * for each kind of page it finds. It also runs a structure check for each kind, and each check
 * ends in an abstract hook that a derived parser supplies. Parse first loads teachers and then
 * rooms from their own pages, and only if both succeed does it walk every schedule page cell by
 * cell, creating level groups, class groups, sub groups, subjects, teachers, rooms and lessons.
 * Each new entity takes its id from the shared DataUniqueId counter, and caught errors are
 * reported through LastError flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.IO;
using Ionic.Zip;
using RegistryImport.CommonLib;
using RegistryImport.Tools;
using log4net;
using RegistryImport.DataExport;
using Group = RegistryImport.DataExport.Group;

namespace RegistryImport.DataImport.FileParser.ScheduleFileParser
{
    /// <summary>
    /// Abstract base class: a derived parser supplies the version hooks and the regexes that split
    /// a class title into its level part and its class part. Most extraction helpers are virtual,
    /// so a derived parser can adapt how cells and titles are read.
    /// </summary>
    public abstract class ScheduleFileParser : FileParser
    {
        #region Class members
        /// <summary>
        /// One logger for the type, shared by every instance; schedule parsing logs each step at
        /// debug level.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ScheduleFileParser));
        #endregion // Class members
        
        #region Constants
        /// <summary>
        /// File name filter for schedules files
        /// </summary>
        protected const string ScheduleFileNameFilter = "^o[0-9]+.html$";
        /// <summary>
        /// File name filter for teacher files
        /// </summary>
        protected const string TeacherFileNameFilter = "^n[0-9]+.html$";
        /// <summary>
        /// File name filter for room files
        /// </summary>
        protected const string RoomFileNameFilter = "^s[0-9]+.html$";
        #endregion // Constants

        #region Members
        /// <summary>
        /// Schedules folder name
        /// </summary>
        private string schedulesFolderName;

        /// <summary>
        /// Source file type found
        /// </summary>
        private SourceFileTypes sourceFileFound;

        /// <summary>
        /// Source file type with structure that the parser does not support
        /// </summary>
        private SourceFileTypes sourceFileNotSupported;
        #endregion // Members

        #region Abstrac methods
        /// <summary>
        /// Supports schedule file
        /// </summary>
        /// <param name="xmlDoc"></param>
        protected abstract void SupportScheduleFile(XDocument xmlDoc);

        /// <summary>
        /// Supports teacher file
        /// </summary>
        protected abstract void SupportTeacherFile();

        /// <summary>
        /// Supports room file
        /// </summary>
        protected abstract void SupportRoomFile();

        /// <summary>
        /// Gets group class
        /// Regex to extract group class from class group name
        /// </summary>
        /// <returns></returns>
        protected abstract string GetClassGroupFilter();

        /// <summary>
        /// Gets group level
        /// Regex to extract group level from level group name
        /// </summary>
        /// <returns></returns>
        protected abstract string GetLevelGroupFilter();

        /// <summary>
        /// Gets teacher file filter
        /// Regex to extract the right teacher file
        /// </summary>
        /// <returns></returns>
        protected abstract string SupportTeacherFileFilter();
        #endregion // Abstract methods

        #region Constructors
        /// <summary>
        /// Fills defaults used later by Parse and SupportVersion. The id counter passed in is
        /// handed to the base constructor, and every entity created here pre-increments it, so the
        /// first new entity gets the starting value plus one.
        /// </summary>
        public ScheduleFileParser(Data dataContainer, int dataUniqueId = 0) : base(dataContainer, dataUniqueId)
        {
            // Joined with the level group's Attr and the class part of the title to name each new
            // class group in Parse.
            ClassGroupNamePrefix = "Klasa";
            // Keys are the digit strings "0" to "6", one per school level; the values are display
            // names for level groups.
            LevelGroupNames.Add("0", "Zerówka");
            LevelGroupNames.Add("1", "Klasy pierwsze");
            LevelGroupNames.Add("2", "Klasy drugie");
            LevelGroupNames.Add("3", "Klasy trzecie");
            LevelGroupNames.Add("4", "Klasy czwarte");
            LevelGroupNames.Add("5", "Klasy piąte");
            LevelGroupNames.Add("6", "Klasy szóste"); 

            // The archive folder searched by SupportVersion and Parse; an entry counts as inside
            // it when its path contains this name followed by "/".
            SchedulesFolderName = "plany";

            UnknownSchoolGroup = "Nieznana szkoła";
        }
        #endregion // Constructors

        #region Properties
        /// <summary>
        /// Gets or sets schedules folder name
        /// </summary>
        public string SchedulesFolderName
        {
            get {
                return schedulesFolderName;
            }
            set {
                schedulesFolderName = value;
            }
        }

        /// <summary>
        /// Source file type found
        /// </summary>
        public SourceFileTypes SourceFileFound
        {
            get {
                return sourceFileFound;
            }
            // Only this class and derived classes set the flags; outside code reads them after
            // SupportVersion.
            protected set {
                sourceFileFound = value;
            }
        }

        /// <summary>
        /// Source file type with structure that the parser does not support
        /// </summary>
        public SourceFileTypes SourceFileNotSupported
        {
            get {
                return sourceFileNotSupported;
            }
            // The private per-kind checks set a bit here when a page of that kind fails its
            // structure test; SupportVersion only reads the bits.
            protected set {
                sourceFileNotSupported = value;
            }
        }
        #endregion // Properties
        
        #region Public methods
        /// <summary>
        /// Supports version
        /// </summary>
        /// <param name="fileStream"></param>
        /// <returns></returns>
        public override bool SupportVersion(Stream fileStream)
        {
            // Returns true only when the archive has the schedules folder, at least one page of
            // each of the three kinds, and no checked page failed its structure test. Otherwise it
            // sets LastError to the matching code and returns false.
            string logPrefix = "SupportVersion():";
            bool result = true;

            try
            {
                bool foundScheduleFolder = false;
                bool allRequiredFilesFound = false;

                // Cleared so that flags from an earlier call do not count toward this archive.
                SourceFileFound = SourceFileTypes.None;

                // open zip file
                ZipFile zip = ZipFile.Read(fileStream);

                // The finally block disposes the archive even when a check throws; the outer catch
                // then reports EXCEPTION.
                try
                {
                    // Entries are visited in archive order. A file name can match at most one of
                    // the three patterns, because each pattern needs a different first letter.
                    foreach (ZipEntry entry in zip.Entries)
                    {
                        // if entry is directory then check folder name
                        if (entry.FileName.IndexOf(SchedulesFolderName + "/") > -1)
                        {
                            // schedules folder found
                            foundScheduleFolder = true;

                            // get file name
                            string fileName = entry.FileName.Replace(SchedulesFolderName + "/", string.Empty);

                            #region Check whether files found have structure that this parser is able to support
                            // Removing the folder prefix leaves an empty name for the folder entry
                            // itself ("plany/" becomes ""), so that entry is skipped.
                            // "plany/o7.html" becomes "o7.html", which the schedule pattern
                            // accepts; a page in a deeper subfolder keeps a slash and matches no
                            // pattern.
                            if (fileName != string.Empty)
                            {
                                // create and compile regexp
                                Regex regex = new Regex(ScheduleFileNameFilter);

                                // check whether is schedule file
                                Match regexMatch = regex.Match(fileName);

                                // None of the patterns can match an empty string, so a non-zero
                                // match length means the name matched.
                                if (regexMatch.Length > 0)
                                {
                                    // Flags accumulate with OR, so several pages of one kind leave
                                    // a single bit set.
                                    SourceFileFound |= SourceFileTypes.Schedule;

                                    // extract file
                                    MemoryStream scheduleFileStream = new MemoryStream();
                                    // Extract writes the decompressed page into the memory stream,
                                    // and the structure check below loads it from there.
                                    entry.Extract(scheduleFileStream);

                                    log.DebugFormat("{0}Check whether schedule file [{1}] is supported.", logPrefix, fileName);

                                    // Resolves to the private Stream overload. That overload
                                    // either marks schedules as unsupported or passes the loaded
                                    // document to the abstract XDocument hook.
                                    SupportScheduleFile(scheduleFileStream);
                                }

                                // create and compile regexp
                                regex = new Regex(TeacherFileNameFilter);

                                // check whether is teacher file
                                regexMatch = regex.Match(fileName);

                                if (regexMatch.Length > 0)
                                {
                                    SourceFileFound |= SourceFileTypes.Teacher;

                                    // extract file
                                    MemoryStream teacherFileStream = new MemoryStream();
                                    entry.Extract(teacherFileStream);

                                    log.DebugFormat("{0}Check whether teacher file [{1}] is supported.", logPrefix, fileName);

                                    // Same flow for teacher pages; the private overload also tests
                                    // the page title against SupportTeacherFileFilter.
                                    SupportTeacherFile(teacherFileStream);
                                }

                                // create and compile regexp
                                regex = new Regex(RoomFileNameFilter);

                                // check whether is room file
                                regexMatch = regex.Match(fileName);

                                if (regexMatch.Length > 0)
                                {
                                    SourceFileFound |= SourceFileTypes.Room;

                                    // extract file
                                    MemoryStream roomFileStream = new MemoryStream();
                                    entry.Extract(roomFileStream);

                                    log.DebugFormat("{0}Check whether room file [{1}] is supported.", logPrefix, fileName);

                                    // A room page only needs a single non-empty title before the
                                    // abstract hook runs.
                                    SupportRoomFile(roomFileStream);
                                }
                            }
                            #endregion
                        }

                        // Tested after every entry, so the scan stops as soon as one page of each
                        // kind has been seen; entries after that are neither flagged nor
                        // structure-checked.
                        if ((SourceFileFound & SourceFileTypes.Schedule) == SourceFileTypes.Schedule &&
                            (SourceFileFound & SourceFileTypes.Teacher) == SourceFileTypes.Teacher &&
                            (SourceFileFound & SourceFileTypes.Room) == SourceFileTypes.Room)
                        {
                            allRequiredFilesFound = true;

                            // Leaving the loop here still runs the finally block, so the archive
                            // is disposed.
                            break;
                        }
                    }
                }
                finally
                {
                    // close zip file
                    zip.Dispose();
                }

                // Error precedence: a missing folder wins over a missing page kind, which wins
                // over an unsupported structure. Example: a folder holding schedule and teacher
                // pages but no room page gives ONE_OF_THE_REQUIRED_FILE_NOT_FOUND, even if a page
                // failed its check.
                if (foundScheduleFolder == true)
                {
                    if (allRequiredFilesFound == true)
                    {
                        // Any one unsupported kind fails the whole archive, even when other pages
                        // of that kind passed.
                        if ((SourceFileNotSupported & SourceFileTypes.Schedule) == SourceFileTypes.Schedule ||
                            (SourceFileNotSupported & SourceFileTypes.Teacher) == SourceFileTypes.Teacher ||
                            (SourceFileNotSupported & SourceFileTypes.Room) == SourceFileTypes.Room)
                        {
                            LastError = ImportErrorCodes.FILE_STRUCTURE_NOT_SUPPORTED;
                            result = false;
                        }
                    }
                    else
                    {
                        // one of the file types not found
                        LastError = ImportErrorCodes.ONE_OF_THE_REQUIRED_FILE_NOT_FOUND;
                        result = false;
                    }
                }
                else
                {
                    // folder not found
                    LastError = ImportErrorCodes.SCHEDULES_DIRECTORY_NOT_FOUND;
                    result = false;
                }
            }
            catch {
                // Any exception replaces LastError with EXCEPTION; this includes a stream that
                // ZipFile.Read cannot read as an archive.
                LastError = ImportErrorCodes.EXCEPTION;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Parses provided file
        /// </summary>
        /// <param name="fileStream"></param>
        /// <returns></returns>
        public override bool Parse(Stream fileStream)
        {
            string logPrefix = "Parse()";
            bool result = true;
            // Per-parse results are reset here because later cell problems are ORed into LastError
            // and unrecognized cells are appended.
            UnrecognizedData.Clear();
            LastError = 0;

            // extract teachers
            if (LoadTeachers(fileStream) == true && LoadRooms(fileStream) == true)
            {
                // Reached only after LoadTeachers and then LoadRooms have both returned true.
                // Teachers have to be loaded first so that PrepareTeacher can find them by code,
                // and the && operator skips LoadRooms when LoadTeachers fails.
                try
                {
                    // Each "all…" list collects entities created during this parse. The check at
                    // the end reports any entity that had to be created.
                    List<Subject> allSubjects = new List<Subject>();

                    List<Teacher> allTeachers = new List<Teacher>();

                    List<Group> allGroups = new List<Group>();

                    // get files with schedules
                    IDictionary dictionary = ZipContainer.GetFiles(fileStream, SchedulesFolderName, ScheduleFileNameFilter);

                    // One pass per schedule page. GetFiles selects the pages in
                    // SchedulesFolderName whose names fit the schedule pattern, and each
                    // dictionary value is handed to ExtractFile to fill a fresh memory stream.
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        MemoryStream file = new MemoryStream();
                        ZipContainer.ExtractFile(fileStream, entry.Value.ToString(), file);

                        log.Debug(logPrefix + "Extract data from file: " + entry.Value);

                        // load schedule file
                        XDocument xmlDoc = Load(file);

                        // extract class group name
                        log.Debug(logPrefix + "Extract class name");
                        // Returns "" unless the page has exactly one title span. With "", no level
                        // or class group is made, and the lessons from this page get no class
                        // group.
                        string className = this.ExtractClassGroupName(xmlDoc);

                        // extract class and level group and prepare it in containt
                        log.Debug(logPrefix + "Extract level and class from class name");
                        Group classGroup = null;
                        Group levelGroup = null;
                        Regex regex = null;
                        Match regexMatch = null;
                        // Groups are only looked up when the page has a title. regex and
                        // regexMatch are reused for every later match on this page.
                        if (className != string.Empty)
                        {
                            // extract level from class group name
                            regex = new Regex(this.GetLevelGroupFilter());
                            // The derived level filter picks the level part out of the title. When
                            // it does not match, regexMatch.Value is "", and that empty value is
                            // still passed to PrepareLevelGroup.
                            regexMatch = regex.Match(className);
                            bool isNew = false;

                            // prepare level group
                            levelGroup = this.PrepareLevelGroup(regexMatch.Value, null, out isNew);

                            if (isNew == true)
                            {
                                allGroups.Add(levelGroup);
                            }

                            // extract class group from level group
                            regex = new Regex(this.GetClassGroupFilter());
                            regexMatch = regex.Match(className);

                            // Without a class part in the title, classGroup stays null and the
                            // page's lessons get no class group.
                            if (regexMatch.Length > 0)
                            {
                                string regexMatchValue = regexMatch.Value.Trim();
                                // Looked up by Attr and Type among the level group's Children, so
                                // the same class letter under different levels stays distinct.
                                classGroup = levelGroup.Children.Find(g => { return g.Attr == regexMatchValue && g.Type == GroupType.Class; });

                                if (classGroup == null)
                                {
                                    // Example: with a level Attr of "3" and a class match of "a",
                                    // Name becomes ClassGroupNamePrefix + " 3a".
                                    classGroup = new Group()
                                    {
                                        Id = ++DataUniqueId,
                                        Attr = regexMatchValue,
                                        Type = GroupType.Class,
                                        Parent = levelGroup,
                                        Name = this.ClassGroupNamePrefix + " " + levelGroup.Attr + regexMatchValue
                                    };

                                    DataContainer.Groups.Add(classGroup);

                                    allGroups.Add(classGroup);
                                }
                            }
                        }

                        log.Debug(logPrefix + "Extract timetables");

                        // Only td cells with a class attribute matter, and document order drives
                        // the row state below. An "nr" cell starts a row, a "g" cell gives that
                        // row's times, and each following "l" cell is the next weekday.
                        var tds = xmlDoc.Descendants("td").Where(x => x.Attribute("class") != null).ToList();

                        // Row state carried from cell to cell and reset by every "nr" cell. Before
                        // the first "nr" cell the day is null, and ++ on a null nullable leaves it
                        // null.
                        DateTime? currentLessonStartTimeImport = null;
                        DateTime? currentLessonEndTimeImport = null;
                        int currentLessonNumber = 1;
                        DayOfWeek? currentLessonDayImport = null;
                        // One timetable per schedule page; it is added to the container first and
                        // then filled lesson by lesson.
                        Timetable classTimetable = new Timetable();
                        DataContainer.Timetables.Add(classTimetable);

                        foreach (XElement td in tds)
                        {
                            log.Debug(logPrefix + "Try extract lesson number");

                            XAttribute classAttribute = td.Attribute("class");

                            // An "nr" cell opens a new row. Int32.Parse throws on non-numeric
                            // text, and the outer catch then ends the whole parse with EXCEPTION.
                            if( classAttribute.Value == "nr" )
                            {
                                // check what number is the lesson
                                currentLessonNumber = Int32.Parse(td.Value);
                                // Sunday is one below Monday in DayOfWeek, so the first "l" cell's
                                // ++ gives Monday, the second gives Tuesday, and so on.
                                currentLessonDayImport = DayOfWeek.Sunday;
                                currentLessonStartTimeImport = null;
                                currentLessonEndTimeImport = null;

                                log.Debug(logPrefix + "lesson number: " + currentLessonNumber);
                            }

                            log.Debug(logPrefix + "Try extract lesson time");

                            if (classAttribute.Value == "g")
                            {
                                // Both times stay null when the cell text is not a range such as
                                // "8:00-8:45".
                                this.ExtractLessonTime(td.Value, out currentLessonStartTimeImport, out currentLessonEndTimeImport);
                                
                                log.Debug(logPrefix + string.Format("lesson start time: {0}, lesson end time: {1}", currentLessonStartTimeImport, currentLessonEndTimeImport));
                            }

                            // Lesson cells: a cell's position after the last "nr" cell decides its
                            // weekday.
                            if (classAttribute.Value == "l")
                            {
                                log.Debug(logPrefix + "Try extract lesson");

                                // The day advances before the empty-cell test, so an empty "l"
                                // cell still uses up its weekday.
                                currentLessonDayImport++;

                                log.Debug(logPrefix + "Day: " + currentLessonDayImport);

                                if (td.Value != string.Empty)
                                {
                                    // The cell's child elements hold the subject, teacher and room
                                    // parts. A cell with text but no child element cannot be split
                                    // into those parts.
                                    List<XElement> spans = td.Elements().ToList();

                                    Subject subject = null;
                                    Lesson lesson = null;

                                    if (spans.Any() == false)
                                    {
                                        log.Debug(logPrefix + "Unrecognized lesson: " + td.Value);

                                        // An unrecognized cell becomes a lesson kept only in
                                        // UnrecognizedData, with the raw text as its Description.
                                        // It is not added to the timetable, and the error bit is
                                        // ORed so that other flags survive.
                                        lesson = new Lesson()
                                        {                            
                                            Number = currentLessonNumber,
                                            Day = currentLessonDayImport,
                                            StartTime = currentLessonStartTimeImport,
                                            EndTime = currentLessonEndTimeImport,
                                            Description = td.Value,
                                            Group = classGroup
                                        };

                                        this.UnrecognizedData.Add(lesson);

                                        this.LastError |= ImportErrorCodes.TIMETABLE_CELLS_RECOGNITION_ERROR;
                                        continue;
                                    }
                                                                        
                                    // Two layouts are handled. A span with a style attribute wraps
                                    // one lesson's parts as descendants, while other children are
                                    // the parts themselves. subject and the latest lesson carry
                                    // over from one child to the next, so a subject in one child
                                    // pairs with a teacher found in a later one.
                                    foreach (XElement span in spans)
                                    {
                                        if (span.Name == "span" && span.Attribute("style") != null)
                                        {
                                            List<XElement> subElements = span.Descendants().ToList();

                                            foreach (XElement subElement in subElements)
                                            {
                                                // A "p" descendant creates a lesson only when the
                                                // outer span's text contains no "#"; "#" codes are
                                                // picked up as teacher codes instead.
                                                if (subElement.Name == "span" && subElement.Attribute("class") != null && subElement.Attribute("class").Value == "p"
                                                    && span.Value.IndexOf("#") == -1)
                                                {
                                                    log.Debug(logPrefix + "Create an object lesson and add to the list");

                                                    lesson = new Lesson()
                                                    {
                                                        Number = currentLessonNumber,
                                                        Day = currentLessonDayImport,
                                                        StartTime = currentLessonStartTimeImport,
                                                        EndTime = currentLessonEndTimeImport
                                                    };

                                                    classTimetable.Lessons.Add(lesson);

                                                    log.Debug(logPrefix + "Exclude group number from subject if exists");

                                                    // check whether subject has a group number in its name
                                                    regex = new Regex("-[1-9]/[1-9]");
                                                    // Example: "mat-1/2" matches at index 3, so the
                                                    // abbreviation is "mat". A failed match reports
                                                    // Index 0, the same as a match at the very start, so
                                                    // in both cases the whole text is kept.
                                                    regexMatch = regex.Match(subElement.Value);

                                                    // extract subject abbr
                                                    string subjectAbbr = string.Empty;
                                                    if (regexMatch.Index > 0)
                                                    {
                                                        subjectAbbr = subElement.Value.Substring(0, regexMatch.Index);
                                                    }
                                                    else
                                                    {
                                                        subjectAbbr = subElement.Value;
                                                    }

                                                    log.Debug(logPrefix + "Subject abbreviation: " + subjectAbbr);

                                                    // Subjects are shared across pages and matched
                                                    // without regard to case, so "MAT" and "mat" give
                                                    // one subject. A created subject also uses its
                                                    // abbreviation as its name.
                                                    subject = DataContainer.Subjects.Find(s => { return string.Compare(s.Abbr, subjectAbbr, true) == 0; });
                                                    if (subject == null)
                                                    {
                                                        subject = new Subject()
                                                        {
                                                            Id = ++DataUniqueId,
                                                            Abbr = subjectAbbr,
                                                            Name = subjectAbbr
                                                        };

                                                        DataContainer.Subjects.Add(subject);

                                                        // Only subjects created during this parse are
                                                        // collected, so subjects that were already known
                                                        // never raise the connection flag.
                                                        allSubjects.Add(subject);
                                                    }

                                                    // The subject also stays in the local variable, so
                                                    // that a teacher found in a later part can form a
                                                    // group with it.
                                                    lesson.Subject = subject;
                                                }

                                                #region Extract teacher
                                                log.Debug(logPrefix + "Try extract teacher code from: " + subElement);

                                                Teacher teacher = null;
                                                string teacherCode = string.Empty;

                                                // first try found teacher in span
                                                if (this.ExtractTeacherCode(span.ToString(), out teacherCode))
                                                {
                                                    log.Debug(logPrefix + "teacher code: " + teacherCode);

                                                    // check whether teacher exists or create a new one
                                                    bool teacherIsNew = false;
                                                    // Returns null when several teachers share the code
                                                    // and none has the ext id from the link. In that
                                                    // case the lesson gets no teacher and no group is
                                                    // made.
                                                    teacher = PrepareTeacher(teacherCode, span.ToString(), out teacherIsNew);
                                                    if (teacherIsNew == true)
                                                    {
                                                        // A teacher created from a code alone had no teacher
                                                        // page, and the connection check reports it.
                                                        allTeachers.Add(teacher);
                                                    }

                                                    // assigne teacher to lesson; a "#" code that opens
                                                    // the cell comes before any lesson
                                                    if (lesson != null)
                                                    {
                                                        lesson.Teacher = teacher;
                                                    }
                                                }
                                                #endregion // Extract teacher

                                                // there might be a group name in span
                                                if (subject != null && teacher != null)
                                                {
                                                    Group group = null;

                                                    log.Debug(logPrefix + "Try prepare group if necessary");

                                                    // check whether there is group name in the span
                                                    // try regexp first
                                                    regex = new Regex(Regex.Escape(subject.Abbr) + "-[1-9]/[1-9][ ]?" + teacherCode);
                                                    // The group suffix is searched in the text of this
                                                    // descendant's direct parent, not the whole cell as
                                                    // in the unstyled branch.
                                                    StringBuilder parentText = new StringBuilder(subElement.Parent.Value);
                                                    // Line breaks and tabs are dropped so that a subject
                                                    // and a code split only by formatting still sit next
                                                    // to each other for the regex.
                                                    parentText.Replace("\n", string.Empty).Replace("\t", string.Empty);

                                                    log.Debug(logPrefix + "Try extract group from: " + parentText);

                                                    regexMatch = regex.Match(parentText.ToString());

                                                    // if there is a group found then is it a new one
                                                    // or just add to list
                                                    group = classGroup;
                                                    if (regexMatch.Length > 0)
                                                    {
                                                        log.Debug(logPrefix + "Prepare group name");

                                                        // generate group name
                                                        string groupName = regexMatch.Value.Replace(subject.Abbr, string.Empty).Replace(teacherCode, string.Empty).Replace(" ", string.Empty);
                                                        // The abbreviation is put back in front, giving a
                                                        // name such as "mat-1/2" with the code and spaces
                                                        // gone.
                                                        groupName = subject.Abbr + groupName;

                                                        // if teacher code contains # than group applies to the whole school
                                                        // otherwise group should be the child of class group
                                                        if (teacherCode.IndexOf("#") > -1)
                                                        {
                                                            // A "#" code ties the group to the level group, any
                                                            // other code to the class group. PrepareGroupName
                                                            // gets that group to build the final name, and the
                                                            // parent chosen below follows the same test.
                                                            groupName = this.PrepareGroupName(levelGroup, groupName);
                                                        }
                                                        else
                                                        {
                                                            groupName = this.PrepareGroupName(classGroup, groupName);
                                                        }

                                                        log.Debug(logPrefix + "group name: " + groupName);

                                                        // An existing sub group is reused only when its
                                                        // parent is this page's class or level group, so
                                                        // equal names under other classes stay separate
                                                        // groups.
                                                        group = DataContainer.Groups.Find(g => { return g.Name == groupName && g.Type == GroupType.Group && g.Parent != null && (g.Parent.Id == classGroup.Id || g.Parent.Id == levelGroup.Id); });

                                                        if (group == null)
                                                        {
                                                            group = new Group()
                                                            {
                                                                Id = ++DataUniqueId,
                                                                Name = groupName,
                                                                Type = GroupType.Group
                                                            };

                                                            log.Debug(logPrefix + "Prepare group name");

                                                            if (teacherCode.IndexOf("#") > -1)
                                                            {
                                                                group.Parent = levelGroup;
                                                            }
                                                            else
                                                            {
                                                                group.Parent = classGroup;
                                                            }

                                                            DataContainer.Groups.Add(group);

                                                            // Collected like created subjects and class groups,
                                                            // so the connection check sees it.
                                                            allGroups.Add(group);
                                                        }

                                                        // assigne the group to the teacher
                                                        log.Debug(logPrefix + "Assign group to the teacher");

                                                        // One TeacherGroup per teacher and group; the
                                                        // subject from the first lesson seen for that pair
                                                        // is the one kept.
                                                        TeacherGroup teacherGroup = teacher.Groups.Find(tg => { return tg.Group.Id == group.Id; });

                                                        if (teacherGroup == null)
                                                        {
                                                            teacherGroup = new TeacherGroup()
                                                            {
                                                                Group = group,
                                                                Subject = subject
                                                            };

                                                            teacher.Groups.Add(teacherGroup);
                                                        }
                                                    }

                                                    // Set on the latest lesson; with no suffix match it
                                                    // is the class group.
                                                    lesson.Group = group;

                                                    teacher = null;
                                                    subject = null;
                                                }

                                                #region Room
                                                // extract room
                                                log.Debug(logPrefix + "Try extract room from: " + subElement);

                                                string roomName = string.Empty;
                                                // Rooms are searched only in this descendant's own
                                                // markup. A room not yet known is created without a
                                                // description.
                                                if (ExtractRoomName(subElement.ToString(), out roomName) == true)
                                                {
                                                    // check whether room is already in the container
                                                    // otherwise create a new one
                                                    Room room = DataContainer.Rooms.Find(r => { return r.Name == roomName; });

                                                    if (room == null)
                                                    {
                                                        room = new Room()
                                                        {
                                                            Id = ++DataUniqueId,
                                                            Name = roomName
                                                        };

                                                        // append to data container
                                                        DataContainer.Rooms.Add(room);
                                                    }

                                                    // A room part met before any "p" span in the cell
                                                    // still creates the room but attaches it to no
                                                    // lesson.
                                                    if (lesson != null)
                                                    {
                                                        lesson.Room = room;
                                                    }

                                                    log.Debug(logPrefix + "Extracted room: " + room.Name);
                                                }
                                                #endregion
                                            } // sub elements foreach

                                            // Skips the unstyled block below, which would
                                            // otherwise treat the same styled span again as a
                                            // single part.
                                            continue;
                                        }

                                        {
                                            // Same steps as the styled branch, applied to the
                                            // child itself: the subject text is the child's own
                                            // value, and the group text is the whole cell.
                                            if (span.Name == "span" && span.Attribute("class") != null && span.Attribute("class").Value == "p"
                                                        && span.Value.IndexOf("#") == -1)
                                            {
                                                log.Debug(logPrefix + "Create an object lesson and add to the list");

                                                lesson = new Lesson()
                                                {
                                                    Number = currentLessonNumber,
                                                    Day = currentLessonDayImport,
                                                    StartTime = currentLessonStartTimeImport,
                                                    EndTime = currentLessonEndTimeImport
                                                };

                                                classTimetable.Lessons.Add(lesson);

                                                log.Debug(logPrefix + "Exclude group number from subject if exists");

                                                // check whether subject has a group number in its name
                                                regex = new Regex("-[1-9]/[1-9]");
                                                // The child's own text is split by the same "-1/2"
                                                // rule as above.
                                                regexMatch = regex.Match(span.Value);

                                                // extract subject abbr
                                                string subjectAbbr = string.Empty;
                                                if (regexMatch.Index > 0)
                                                {
                                                    subjectAbbr = span.Value.Substring(0, regexMatch.Index);
                                                }
                                                else
                                                {
                                                    subjectAbbr = span.Value;
                                                }

                                                log.Debug(logPrefix + "Subject abbreviation: " + subjectAbbr);

                                                subject = DataContainer.Subjects.Find(s => { return string.Compare(s.Abbr, subjectAbbr, true) == 0; });
                                                if (subject == null)
                                                {
                                                    subject = new Subject()
                                                    {
                                                        Id = ++DataUniqueId,
                                                        Abbr = subjectAbbr,
                                                        Name = subjectAbbr
                                                    };

                                                    DataContainer.Subjects.Add(subject);

                                                    allSubjects.Add(subject);
                                                }

                                                lesson.Subject = subject;
                                            }

                                            #region Extract teacher
                                            log.Debug(logPrefix + "Try extract teacher code from: " + span);

                                            Teacher teacher = null;
                                            string teacherCode = string.Empty;

                                            // first try found teacher in span
                                            if (this.ExtractTeacherCode(span.ToString(), out teacherCode))
                                            {
                                                log.Debug(logPrefix + "teacher code: " + teacherCode);

                                                // check whether teacher exists or create a new one
                                                bool teacherIsNew = false;
                                                teacher = PrepareTeacher(teacherCode, span.ToString(), out teacherIsNew);
                                                if (teacherIsNew == true)
                                                {
                                                    allTeachers.Add(teacher);
                                                }

                                                // assigne teacher to lesson
                                                if (lesson != null)
                                                {
                                                    lesson.Teacher = teacher;
                                                }
                                            }
                                            #endregion // Extract teacher

                                            // there might be a group name in span
                                            if (subject != null && teacher != null)
                                            {
                                                Group group = null;

                                                log.Debug(logPrefix + "Try prepare group if necessary");

                                                // check whether there is group name in the span
                                                // try regexp first
                                                regex = new Regex(Regex.Escape(subject.Abbr) + "-[1-9]/[1-9][ ]?" + teacherCode);
                                                // span.Parent is the td cell, so the group regex
                                                // sees all parts of the lesson together.
                                                StringBuilder parentText = new StringBuilder(span.Parent.Value);
                                                parentText.Replace("\n", string.Empty).Replace("\t", string.Empty);

                                                log.Debug(logPrefix + "Try extract group from: " + parentText);

                                                regexMatch = regex.Match(parentText.ToString());

                                                // if there is a group found then is it a new one
                                                // or just add to list
                                                group = classGroup;
                                                if (regexMatch.Length > 0)
                                                {
                                                    log.Debug(logPrefix + "Prepare group name");

                                                    // generate group name
                                                    string groupName = regexMatch.Value.Replace(subject.Abbr, string.Empty).Replace(teacherCode, string.Empty).Replace(" ", string.Empty);
                                                    groupName = subject.Abbr + groupName;

                                                    // if teacher code contains # than group applies to the whole school
                                                    // otherwise group should be the child of class group
                                                    if (teacherCode.IndexOf("#") > -1)
                                                    {
                                                        groupName = this.PrepareGroupName(levelGroup, groupName);
                                                    }
                                                    else
                                                    {
                                                        groupName = this.PrepareGroupName(classGroup, groupName);
                                                    }

                                                    log.Debug(logPrefix + "group name: " + groupName);

                                                    group = DataContainer.Groups.Find(g => {
                                                        return g.Name == groupName && 
                                                                g.Type == GroupType.Group && 
                                                                g.Parent != null && 
                                                                (g.Parent.Id == classGroup.Id || g.Parent.Id == levelGroup.Id);
                                                            });

                                                    if (group == null)
                                                    {
                                                        group = new Group()
                                                        {
                                                            Id = ++DataUniqueId,
                                                            Name = groupName,
                                                            Type = GroupType.Group
                                                        };

                                                        log.Debug(logPrefix + "Prepare group name");
                                                        if (teacherCode.IndexOf("#") > -1)
                                                        {
                                                            group.Parent = levelGroup;
                                                        }
                                                        else
                                                        {
                                                            group.Parent = classGroup;
                                                        }

                                                        DataContainer.Groups.Add(group);

                                                        allGroups.Add(group);
                                                    }

                                                    // assigne the group to the teacher
                                                    log.Debug(logPrefix + "Assign group to the teacher");

                                                    TeacherGroup teacherGroup = teacher.Groups.Find(tg => { return tg.Group.Id == group.Id; });

                                                    if (teacherGroup == null)
                                                    {
                                                        teacherGroup = new TeacherGroup()
                                                        {
                                                            Group = group,
                                                            Subject = subject
                                                        };

                                                        teacher.Groups.Add(teacherGroup);
                                                    }
                                                }

                                                lesson.Group = group;

                                                teacher = null;
                                                subject = null;
                                            }

                                            #region Room
                                            // extract room
                                            log.Debug(logPrefix + "Try extract room from: " + span);

                                            string roomName = string.Empty;
                                            // Room links are a elements, so they are found here as
                                            // direct children of the cell.
                                            if (ExtractRoomName(span.ToString(), out roomName) == true)
                                            {
                                                // check whether room is already in the container
                                                // otherwise create a new one
                                                Room room = DataContainer.Rooms.Find(r => { return r.Name == roomName; });

                                                if (room == null)
                                                {
                                                    room = new Room()
                                                    {
                                                        Id = ++DataUniqueId,
                                                        Name = roomName
                                                    };

                                                    // append to data container
                                                    DataContainer.Rooms.Add(room);
                                                }

                                                if (lesson != null)
                                                {
                                                    lesson.Room = room;
                                                }

                                                log.Debug(logPrefix + "Extracted room: " + room.Name);
                                            }
                                            #endregion
                                        }
                                    } // spans foreach
                                } // if td.value != string.Empty
                                
                            } // if classAttribute.Value == "l"
                        }   // tds foreach
                    }

                    // chech whether there is any connection between teachers
                    if (this.CheckDataSourcesConnections == true)
                    {
                        log.Debug(logPrefix + "Check whether there are any connections between teachers");
                        // An entity that this parse had to create is missing from the data
                        // loaded before, which is reported as a wrong connection between data
                        // sources.
                        if (allTeachers.Any())
                        {
                            // All three checks set the same flag bit, so the code alone does not
                            // tell which kind of entity was created.
                            this.LastError |= ImportErrorCodes.SCHEDULES_TEACHERS_WITH_WRONG_CONNECTION;
                        }

                        log.Debug(logPrefix + "Check whether there are any connections between subjects");
                        if (allSubjects.Any())
                        {
                            this.LastError |= ImportErrorCodes.SCHEDULES_TEACHERS_WITH_WRONG_CONNECTION;
                        }

                        log.Debug(logPrefix + "Check whether there are any connections between groups");
                        if (allGroups.Any())
                        {
                            this.LastError |= ImportErrorCodes.SCHEDULES_TEACHERS_WITH_WRONG_CONNECTION;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error(logPrefix + "Exception: ", ex);

                    // Overwrites LastError, dropping the cell and connection flags set earlier in
                    // this parse; entities already added to the container stay there.
                    LastError = ImportErrorCodes.EXCEPTION;
                    result = false;
                }
            }
            else
            {
                // teachers or rooms failed to load, so the schedules were not read
                result = false;
            }

            // True means no exception and both loaders succeeded. Cell and connection problems
            // only add LastError flags and leave the result true.
            return result;
        }

        /// <summary>
        /// Gets XDocument from HTML file
        /// </summary>
        /// <param name="fileStream"></param>
        protected override XDocument Load(Stream fileStream, Encoding encoding)
        {
            // The helper turns the HTML page into well-formed XML text before parsing, so every
            // query in this class works on an XDocument.
            return XDocument.Parse(XMLHelper.ConvertHTMLToXML(fileStream, encoding));
        }

        /// <summary>
        /// Extracts class group name
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        protected virtual string ExtractClassGroupName(XDocument xmlDoc)
        {
            // Takes the text of the title span's parent, which includes any text beside the span.
            // With zero or several title spans it returns "".
            string className = string.Empty;

            // title should be stored in the span element with tytulnapis class
            List<XElement> spans = xmlDoc.Descendants("span").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "tytulnapis").ToList();

            if (spans.Count() == 1)
            {
                className = spans[0].Parent.Value;
            }

            return className;
        }

        /// <summary>
        /// Extracts room details
        /// </summary>
        /// <param name="text"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        protected virtual void ExtractRoomDetails(string text, out string name, out string description)
        {
            // Example: "101 Lab A" gives name "101" and description "Lab A". Text without a space
            // is all name, and "" leaves both empty.
            name = string.Empty;
            description = string.Empty;

            if (text != string.Empty)
            {
                int indexOfFirstSpacePos = text.IndexOf(" ");

                if (indexOfFirstSpacePos > -1)
                {
                    name = text.Substring(0, indexOfFirstSpacePos);
                    description = text.Substring(indexOfFirstSpacePos + 1);
                }
                else
                {
                    name = text;
                }
            }
        }

        /// <summary>
        /// Extracts room details
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="room"></param>
        protected virtual void ExtractRoomDetails(XDocument xmlDocument, Room room)
        { 
        
        }

        /// <summary>
        /// Extracts teacher details
        /// </summary>
        /// <param name="text"></param>
        /// <param name="name"></param>
        /// <param name="surname"></param>
        /// <param name="code"></param>
        protected virtual void ExtractTeacherDetails(string text, out string name, out string surname, out string code)
        {
            // extract name
            Regex regex = new Regex(".*\\.");
            // Example: "X.Yyy (XY)" gives name "X" from the greedy match up to the last dot. The
            // surname "Yyy" comes from ".Yyy (" with the dot and " (" removed, and the code "XY"
            // comes from "(XY)". A missing dot leaves the name empty; a missing parenthesis leaves
            // the surname and code empty.
            Match regexMatch = regex.Match(text);

            name = regexMatch.Value;
            name = name.Replace(".", string.Empty);

            //extract surname
            regex = new Regex("\\..*\\(");
            regexMatch = regex.Match(text);

            surname = regexMatch.Value;
            surname = surname.Replace(".", string.Empty).Replace(" (", string.Empty);

            // extract code
            regex = new Regex("\\(.*\\)");
            regexMatch = regex.Match(text);

            code = regexMatch.Value;
            code = code.Replace("(", string.Empty).Replace(")", string.Empty);
        }

        /// <summary>
        /// Extracts teacher code from provided text
        /// </summary>
        /// <param name="text"></param>
        /// <param name="code"></param>
        /// <returns></returns>
        protected virtual bool ExtractTeacherCode(string text, out string code)
        {
            // Returns true with the element text at the first pattern that matches, or false with
            // "" when none does.
            code = string.Empty;
            bool result = false;

            // Tried in order: a "#" code in a "p" span, then a link to an n page, then a plain "n"
            // span. The patterns match serialized markup, so attribute order and double quotes
            // must be exactly as written.
            List<string> regexList = new List<string>();
            regexList.Add(@"<span class=""p"">#.+</span>");
            regexList.Add(@"<a href=""n\d+\.html"" class=""n"">.+</a>");
            regexList.Add(@"<span class=""n"">.+</span>");

            foreach(string regexStr in regexList )
            {
                Regex regex = new Regex(regexStr);
                Match regexMatch = regex.Match(text);

                if (regexMatch.Length > 0)
                {
                    // The matched fragment is parsed again so that the element's text becomes the
                    // code, for example "AB" from a link to n3.html with that text; XElement.Value
                    // decodes entities.
                    XElement xmlElement = XElement.Parse(regexMatch.Value);
                    code = xmlElement.Value;

                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts teacher ext id
        /// </summary>
        /// <param name="text"></param>
        /// <param name="extId"></param>
        /// <returns></returns>
        protected virtual bool ExtractTeacherExtId(string text, out string extId)
        {
            extId = string.Empty;
            bool result = false;

            // Example: a link with href "n3.html" and class "n" yields "n3.html". Text without
            // such a link returns false with extId set to "".
            Regex regex = new Regex(@"<a href=""n\d+\.html"" class=""n"">.+</a>");
            Match regexMatch = regex.Match(text);

            if (regexMatch.Length > 0)
            {
                regex = new Regex(@"n\d+\.html");
                regexMatch = regex.Match(regexMatch.Value);

                if (regexMatch.Length > 0)
                {
                    extId = regexMatch.Value;

                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// Finds teacher with provided code or creates a new one
        /// </summary>
        /// <param name="code"></param>
        /// <param name="text"></param>
        /// <param name="createdNew"></param>
        /// <returns></returns>
        protected virtual Teacher PrepareTeacher(string code, string text, out bool createdNew)
        {
            string logPrefix = "PrepareTeacher():";
            Teacher teacher = null;
            createdNew = false;

            // Codes are compared without regard to case. A single hit is returned as is, no hit
            // creates a teacher, and several hits are told apart by the link's ext id. When no ext
            // id matches, Find returns null.
            List<Teacher> teachers = DataContainer.Teachers.FindAll(t => { return string.Compare(t.Code, code, true) == 0; });

            if (teachers.Any())
            {
                if (teachers.Count() == 1)
                {
                    teacher = teachers.First();
                }
                else
                {
                    log.Debug(logPrefix + "There is more than one teacher with the same code");

                    string teacherExtId = string.Empty;
                    // The return value is ignored: without a link, teacherExtId stays "" and only
                    // a teacher whose ExtId is "" could match.
                    this.ExtractTeacherExtId(text, out teacherExtId);

                    log.Debug(logPrefix + "Teacher ext id: " + teacherExtId);

                    teacher = teachers.Find(t => { return t.ExtId == teacherExtId; });
                }
            }
            else
            {
                // createdNew lets Parse collect the teacher for the connection check. Adding the
                // teacher to the container lets the next cell with this code find it.
                teacher = CreateTeacher(code);
                createdNew = true;

                DataContainer.Teachers.Add(teacher);
            }

            return teacher;
        }

        /// <summary>
        /// Creates teacher with provided code
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        protected virtual Teacher CreateTeacher(string code)
        {
            // A schedule cell only gives the code, so the code also fills the name and surname.
            return new Teacher()
            {
                Id = ++DataUniqueId,
                Code = code,
                Name = code,
                Surname = code
            };
        }

        /// <summary>
        /// Extracts room name from provided text
        /// </summary>
        /// <param name="text"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        protected virtual bool ExtractRoomName(string text, out string name)
        {
            name = string.Empty;
            bool result = false;

            // Tried in order: a "#" anchor without href, then a link to an s page, then a plain
            // "s" span. The first hit's element text becomes the name, for example "101" from a
            // link to s5.html with that text.
            List<string> regexList = new List<string>();
            regexList.Add(@"<a class=""s"">#.+</a>");
            regexList.Add(@"<a href=""s\d+\.html"" class=""s"">.+</a>");
            regexList.Add(@"<span class=""s"">.+</span>");

            foreach (string regexStr in regexList)
            {
                Regex regex = new Regex(regexStr);
                Match regexMatch = regex.Match(text);

                if (regexMatch.Length > 0)
                {
                    XElement xmlElement = XElement.Parse(regexMatch.Value);
                    name = xmlElement.Value;

                    return true;
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts lesson time
        /// </summary>
        /// <param name="text"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        protected virtual void ExtractLessonTime(string text, out DateTime? startTime, out DateTime? endTime)
        {
            // Both outputs start as null, so text that does not match reports no times.
            startTime = null;
            endTime = null;

            // Spaces are removed first. Hours run 1 to 29 without a leading zero, and minutes run
            // 00 to 59. Example: "8:00 - 8:45" becomes "8:00-8:45", matches, and is parsed into
            // today's date at 8:00 and 8:45; "08:00-08:45" does not match, so both stay null.
            Regex regex = new Regex(@"^([1-9]|([12]\d)):[0-5]\d-([1-9]|([12]\d)):[0-5]\d$");
            Match regexMatch = regex.Match(text.Replace(" ", string.Empty));

            if (regexMatch.Length > 0)
            {
                regex = new Regex(@"([1-9]|([12]\d)):[0-5]\d");
                MatchCollection matches = regex.Matches(text.Replace(" ", string.Empty));

                // The full-pattern check above guarantees that there are two time matches here.
                startTime = DateTime.Parse(matches[0].Value);
                endTime = DateTime.Parse(matches[1].Value);
            }
        }
        #endregion // Public methods

        #region Server methods
        /// <summary>
        /// Supports schedule file version
        /// </summary>
        /// <param name="stream"></param>
        private void SupportScheduleFile(Stream stream)
        {
            // A schedule page passes only with exactly one non-empty title span plus at least one
            // "nr", "g" and "l" cell and one "p" span, which are the parts Parse reads. The
            // abstract hook then sees the document, and any miss sets the Schedule bit in
            // SourceFileNotSupported.
            string logPrefix = "SupportScheduleFile():";

            XDocument xmlDoc = this.Load(stream);

            // title should be stored in the span element with tytulnapis class
            List<XElement> spans = xmlDoc.Descendants("span").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "tytulnapis").ToList();

            if (spans.Count() == 1)
            {
                // title found
                if (spans[0].Value != string.Empty)
                {
                    // Each of the four lists only has to be non-empty; their contents are not
                    // inspected here.
                    List<XElement> nrIssues = xmlDoc.Descendants("td").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "nr").ToList();
                    List<XElement> gIssues = xmlDoc.Descendants("td").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "g").ToList();
                    List<XElement> lIssues = xmlDoc.Descendants("td").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "l").ToList();
                    List<XElement> pIssues = xmlDoc.Descendants("span").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "p").ToList();

                    if (nrIssues.Count <= 0 || gIssues.Count <= 0 || lIssues.Count <= 0 || pIssues.Count <= 0)
                    {
                        log.Debug(logPrefix + "File is not supported.");

                        this.SourceFileNotSupported |= SourceFileTypes.Schedule;
                    }
                    else
                    {
                        // Resolves to the abstract XDocument overload, not this Stream one, so a
                        // derived class can add its own checks.
                        this.SupportScheduleFile(xmlDoc);
                    }
                }
                else
                {
                    log.Debug(logPrefix + "File is not supported.");

                    this.SourceFileNotSupported |= SourceFileTypes.Schedule;
                }
            }
            else
            {
                log.Debug(logPrefix + "File is not supported.");

                this.SourceFileNotSupported |= SourceFileTypes.Schedule;
            }
        }

        /// <summary>
        /// Supports teacher file version
        /// </summary>
        /// <param name="stream"></param>
        private void SupportTeacherFile(Stream stream)
        {
            // Needs exactly one title span, whose text must then match the derived
            // SupportTeacherFileFilter before the hook runs.
            XDocument xmlDoc = this.Load(stream);

            // title should be stored in the span element with tytulnapis class
            List<XElement> spans = xmlDoc.Descendants("span").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "tytulnapis").ToList();

            if (spans.Count() == 1)
            {
                // check whether title contains the right regular expression
                Regex regex = new Regex(this.SupportTeacherFileFilter());
                // Regex.Match searches anywhere in the title unless the derived pattern anchors
                // itself.
                Match regexMatch = regex.Match(spans[0].Value);

                if (regexMatch.Length == 0)
                {
                    SourceFileNotSupported |= SourceFileTypes.Teacher;
                }
                else
                {
                    this.SupportTeacherFile();
                }
            }
            else
            {
                SourceFileNotSupported |= SourceFileTypes.Teacher;
            }
        }

        /// <summary>
        /// Supports room file version
        /// </summary>
        /// <param name="stream"></param>
        private void SupportRoomFile(Stream stream)
        {
            XDocument xmlDoc = this.Load(stream);

            // title should be stored in the span element with tytulnapis class
            List<XElement> spans = xmlDoc.Descendants("span").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "tytulnapis").ToList();

            // Fails on zero or several title spans, or on a single empty title; otherwise the hook
            // runs.
            if ((spans.Count() != 1) || (spans.Count() == 1 && spans[0].Value == string.Empty))
            {
                SourceFileNotSupported |= SourceFileTypes.Room;
            }
            else
            {
                this.SupportRoomFile();
            }
        }

        /// <summary>
        /// Loads rooms from available files
        /// </summary>
        /// <param name="fileStream"></param>
        /// <returns></returns>
        protected virtual bool LoadRooms(Stream fileStream)
        {
            // Loads each room page in turn and stops at the first page that LoadRoom rejects;
            // rooms loaded before that stay in the container. An exception while listing or
            // extracting pages sets EXCEPTION.
            bool result = true;

            try
            {
                // get files with rooms
                IDictionary filesDictionary = ZipContainer.GetFiles(fileStream, SchedulesFolderName, RoomFileNameFilter);

                foreach (DictionaryEntry entry in filesDictionary)
                {
                    MemoryStream file = new MemoryStream();
                    ZipContainer.ExtractFile(fileStream, entry.Value.ToString(), file);

                    // load room file
                    XDocument xmlDoc = this.Load(file);

                    // extract room
                    result = LoadRoom(xmlDoc);

                    if (result == false)
                    {
                        break;
                    }
                }
            }
            catch
            {
                LastError = ImportErrorCodes.EXCEPTION;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Loads room from provided xml document
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        protected virtual bool LoadRoom(XDocument xmlDoc)
        {
            // The first title span's text is split into name and description. With no title span,
            // spans[0] throws ArgumentOutOfRangeException, which the catch turns into EXCEPTION
            // and false.
            try
            {
                // room details should be store in the span element with tytulnapis class
                List<XElement> spans = xmlDoc.Descendants("span").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "tytulnapis").ToList();

                // extract room details
                string name;
                string description;
                this.ExtractRoomDetails(spans[0].Value, out name, out description);

                // check wehter there is a room with loaded name and description in the list
                Room room = DataContainer.Rooms.Find(r => {
                        // Deduplicates by name and description, both compared without regard to
                        // case, so the same room page twice adds one room.
                        return string.Compare(r.Name, name, true) == 0 && 
                            string.Compare(r.Description, description, true) == 0;
                        });
                
                if (room == null)
                {
                    room = new Room()
                    {
                        Id = ++DataUniqueId,
                        Name = name,
                        Description = description
                    };

                    DataContainer.Rooms.Add(room);
                }

                // True means the room was either found or added.
                return true;
            }
            catch (Exception ex)
            {
                log.Error("LoadRoom()Exception: ", ex);

                LastError = ImportErrorCodes.EXCEPTION;
            }

            return false;
        }

        /// <summary>
        /// Loads teachers from available files
        /// </summary>
        /// <param name="fileStream"></param>
        /// <returns></returns>
        protected bool LoadTeachers(Stream fileStream)
        {
            // Unlike room pages, a teacher page with zero or several title spans is skipped
            // without error and does not stop the loop.
            bool result = true;

            try
            {
                // get files with teachers
                IDictionary filesDictionary = ZipContainer.GetFiles(fileStream, SchedulesFolderName, TeacherFileNameFilter);

                foreach (DictionaryEntry entry in filesDictionary)
                {
                    MemoryStream file = new MemoryStream();
                    ZipContainer.ExtractFile(fileStream, entry.Value.ToString(), file);

                    // load teacher file
                    XDocument xmlDoc = this.Load(file);

                    // teacher details should be store in the span element with tytulnapis class
                    List<XElement> spans = xmlDoc.Descendants("span").Where(x => x.Attribute("class") != null && x.Attribute("class").Value == "tytulnapis").ToList();

                    if (spans.Count == 1)
                    {
                        // extract teacher details
                        string name, surname, code;
                        this.ExtractTeacherDetails(spans[0].Value, out name, out surname, out code);

                        // check wehter there is a teacher with loaded name, id and surname in the list
                        Teacher existing = DataContainer.Teachers.Find(t => { return string.Compare(t.Name, name, true) == 0 && string.Compare(t.Surname, surname, true) == 0 && t.Code == code; });
                        if (existing == null)
                        {
                            existing = new Teacher()
                            {
                                Id = ++DataUniqueId,
                                ExtId = entry.Key.ToString(),
                                Name = name,
                                Surname = surname,
                                Code = code
                            };

                            DataContainer.Teachers.Add(existing);
                        }
                    }
                }
            }
            catch
            {
                // Any failure, including one thrown by an ExtractTeacherDetails override, ends
                // loading and makes Parse skip rooms and schedules.
                LastError = ImportErrorCodes.EXCEPTION;
                result = false;
            }

            return result;
        }
        #endregion // Server methods
    }
}
