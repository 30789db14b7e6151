/*
 * Reads one XML export into the shared DataExport.Data container. SupportVersion accepts only a
 * document with exactly one ZRODLO_DANYCH element carrying the expected ktg text and wersja_xsd
 * 1.00, and Parse then fills Groups, Teachers, Subjects and Schools. Parse runs in a fixed order
 * (SPECJALNOSC groups, NAUCZYCIEL teachers, PRZEDMIOT and ZAJMIEDZ subjects, then SZKOLA schools
 * with their ODDZIAL classes) because the school pass looks the earlier items up by id, code,
 * abbreviation or name. Generated ids come from DataUniqueId, which ids read from the file can
 * raise.
 */
using System;
using System.IO;
using System.Linq;
using RegistryImport.DataExport;

using System.Xml.Linq;

namespace RegistryImport.DataImport.FileParser.ScheetFileParser
{
    /// <summary>
    /// Every lookup in Parse searches the whole container, so items added by earlier files into the
    /// same container are matched and reused as well.
    /// </summary>
    public class ScheetFileParserV1 : ScheetFileParser
    {
        /// <summary>
        /// dataUniqueId is the starting value that generated ids are counted up from; it is passed
        /// to the base together with the container.
        /// </summary>
        public ScheetFileParserV1(DataExport.Data dataContainer, int dataUniqueId = 0)
            : base(dataContainer, dataUniqueId)
        {
        }

        /// <summary>
        /// Returns true only if the document loads and has a single ZRODLO_DANYCH whose ktg and
        /// wersja_xsd both match exactly; a second ZRODLO_DANYCH anywhere in the document also
        /// gives false. A load failure sets LastError to BadFormat.
        /// </summary>
        public override bool SupportVersion(Stream fileStream)
        {
            var result = false;
            try
            {
                XDocument doc = Load(fileStream);
                var elements = doc.Descendants("ZRODLO_DANYCH").ToList();

                // Count must be exactly 1: zero or several source elements both reject the file.
                if (elements.Count() == 1)
                {
                    var attr = elements[0].Attribute("ktg");

                    if (attr != null && string.Compare(attr.Value, "Arkusz Organizacyjny 2000+") == 0)
                    {
                        attr = elements[0].Attribute("wersja_xsd");

                        if (attr != null && attr.Value == "1.00")
                        {
                            // wsparcie tego formatu
                            result = true;
                        }
                    }
                }

            }
            catch
            {
                LastError = (int)ParserError.BadFormat;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Fills the container in one pass over the loaded document and returns false with
        /// LastError BadFormat if anything throws, for example int.Parse on a non-numeric id; items
        /// added before the exception stay in the container.
        /// </summary>
        public override bool Parse(Stream fileStream)
        {
            // Resetting first means a successful Parse reports NoError even after an earlier
            // failed call.
            LastError = (int)ScheetFileParser.ParserError.NoError;
            var result = true;

            try
            {
                XDocument doc = Load(fileStream);

                // poziomy - specjalności
                var elements = doc.Descendants("SPECJALNOSC").ToList();

                // Each SPECJALNOSC becomes a Profile group with no parent or school yet; a
                // SPEC_ODDZ in a class later claims it by this id.
                foreach (var e in elements)
                {
                    // utworzenie nowego Group
                    Group profileGroup = new Group();
                    profileGroup.Type = GroupType.Profile;
                    DataContainer.Groups.Add(profileGroup);

                    // id
                    var attr = e.Attribute("id");
                    // File ids push DataUniqueId up to the largest one seen, so ids generated
                    // later with ++DataUniqueId come after them. Example: starting at 0, ids 5 and
                    // 12 leave DataUniqueId at 12, and the next generated id is 13.
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        profileGroup.Id = int.Parse(attr.Value);

                        if (profileGroup.Id > DataUniqueId)
                        {
                            DataUniqueId = (int)profileGroup.Id;
                        }
                    }

                    // nazwa
                    attr = e.Attribute("nazwa");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        profileGroup.Name = attr.Value;
                    }
                }

                // nauczyciele
                elements = doc.Descendants("NAUCZYCIEL").ToList();
                foreach (var e in elements)
                {
                    // utworzenie nowego Teacher
                    Teacher teacher = new Teacher();
                    // Teachers carry no id in the file, so each gets the next generated id. They
                    // are later matched by kod (assignments) or by first name and surname (form
                    // tutors).
                    teacher.Id = ++DataUniqueId;
                    DataContainer.Teachers.Add(teacher);

                    // kod
                    var attr = e.Attribute("kod");
                    // The code is the key that kod_naucz in PRZYDZIAL elements is matched against
                    // later.
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        teacher.Code = attr.Value;
                    }

                        // imie
                    attr = e.Attribute("imie");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        teacher.Name = attr.Value;
                    }

                    // nazwisko
                    attr = e.Attribute("nazwisko");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        teacher.Surname = attr.Value;
                    }
                }

                // przedmioty
                elements = doc.Descendants("PRZEDMIOT").ToList();
                // PRZEDMIOT subjects keep their file ids, which PRZED elements in the plans refer
                // to.
                foreach (var e in elements)
                {
                    // utworzenie nowego Subject
                    Subject subject = new Subject();
                    DataContainer.Subjects.Add(subject);

                    // id
                    var attr = e.Attribute("id");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        subject.Id = int.Parse(attr.Value);

                        // Same running maximum as for profile groups, so subject ids also stay
                        // below generated ids that follow them.
                        if (subject.Id > DataUniqueId)
                        {
                            DataUniqueId = (int)subject.Id;
                        }
                    }

                    // skrot
                    attr = e.Attribute("skrot");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        subject.Abbr = attr.Value;
                    }

                    // nazwa
                    attr = e.Attribute("nazwa");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        subject.Name = attr.Value;
                    }
                }

                // specjalnosci przedmioty
                elements = doc.Descendants("ZAJMIEDZ").ToList();

                // ZAJMIEDZ entries have no file id and get generated ones; they are found later
                // only by skrot, through kod_zm in PRZYDZIAL.
                foreach (var e in elements)
                {
                    // utworzenie nowego Subject
                    Subject subject = new Subject();
                    subject.Id = ++DataUniqueId;
                    DataContainer.Subjects.Add(subject);

                    // skrot
                    var attr = e.Attribute("skrot");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        subject.Abbr = attr.Value;
                    }

                    // nazwa
                    attr = e.Attribute("nazwa");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        subject.Name = attr.Value;
                    }
                }

                // szkoly - oddzialy
                elements = doc.Descendants("SZKOLA").ToList();

                // Each SZKOLA is read into a temporary School, which is then swapped for an equal
                // one already in the container when there is one.
                foreach (var e in elements)
                {
                    // utworzenie nowego School
                    School school = new School();

                    // skrot
                    var attr = e.Attribute("skrot");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        school.ExtAbbr = attr.Value;
                    }

                    // nazwa
                    attr = e.Attribute("nazwa");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        school.Name = attr.Value;
                    }

                    // miasto
                    attr = e.Attribute("miejscowosc");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        school.City = attr.Value;
                    }

                    // regon
                    attr = e.Attribute("regon");
                    if ((attr != null) && (attr.Value != String.Empty))
                    {
                        school.Regon = attr.Value;
                    }

                    // A school counts as existing when ExtAbbr, Name and Regon all match;
                    // string.Compare treats two nulls as equal, so schools missing the same
                    // attributes also match.
                    School currentSchool = DataContainer.Schools.Find(s => string.Compare(s.ExtAbbr, school.ExtAbbr) == 0 && string.Compare(s.Name, school.Name) == 0 && s.Regon == school.Regon);

                    if (currentSchool == null)
                    {
                        // Only a new school goes through PrepareSchool, and its group is then
                        // named after the school; a reused school keeps its group as it is.
                        school = PrepareSchool(school);
                        school.Group.Name = school.Name;

                        // dodanie nowej szkoły
                        DataContainer.Schools.Add(school);
                    }
                    else
                    {
                        school = currentSchool;
                    }

                    // oddzialy

                    var elementsOddz = e.Descendants("ODDZIAL").ToList();

                    // Each ODDZIAL is one class. levelGroup and classGroup stay null when klasa,
                    // or symbol, is missing, and the plan code below depends on which of them was
                    // set.
                    foreach (var o in elementsOddz)
                    {
                        // utworzenie nowej klasy
                        Group levelGroup = null;
                        Group classGroup = null;

                        // klasa
                        attr = o.Attribute("klasa");
                        if ((attr != null) && (attr.Value != String.Empty))
                        {
                            // utworzenie nowej grupy dla klasy lub odczytanie istniejacej
                            levelGroup = PrepareLevelGroup(attr.Value, school);

                            // symbol
                            attr = o.Attribute("symbol");
                            if ((attr != null) && (attr.Value != String.Empty))
                            {
                                string symbolName = attr.Value;
                                // With a level Attr of "2" and symbol "a", the name is the prefix,
                                // a space and "2a".
                                var classGroupName = ClassGroupNamePrefix + " " + levelGroup.Attr + symbolName;

                                // utworzenie klas w danej szkole - sprawdzamy czy nie istnieje, jesli nie to tworzymy
                                classGroup = levelGroup.Children.Find(g => g.Name == classGroupName && g.Attr == symbolName && g.Type == GroupType.Class);

                                if (classGroup == null)
                                {
                                    classGroup = new Group();
                                    classGroup.Id = ++DataUniqueId;
                                    classGroup.Attr = symbolName;
                                    classGroup.Name = classGroupName;
                                    classGroup.School = school;
                                    classGroup.Type = GroupType.Class;
                                    classGroup.Parent = levelGroup;

                                    DataContainer.Groups.Add(classGroup);
                                }

                                // A missing imie_w or nazwisko_w stays an empty string, so such a
                                // tutor matches only a teacher whose name parts are also empty.
                                string groupLeaderName = string.Empty;
                                attr = o.Attribute("imie_w");
                                if ((attr != null) && (attr.Value != String.Empty))
                                {
                                    groupLeaderName = attr.Value;
                                }

                                string groupLeaderSurname = string.Empty;
                                attr = o.Attribute("nazwisko_w");
                                if ((attr != null) && (attr.Value != String.Empty))
                                {
                                    groupLeaderSurname = attr.Value;
                                }

                                // nadanie grupie wychowawców

                                Teacher teacher = DataContainer.Teachers.Find(t => string.Compare(t.Name, groupLeaderName) == 0 && string.Compare(t.Surname, groupLeaderSurname) == 0);

                                // Adds a tutor only once per class, even when the same ODDZIAL
                                // appears several times; a tutor missing from the teachers is
                                // left out.
                                if (teacher != null && classGroup.Leaders.Find(cgl => cgl.Leader.Id == teacher.Id) == null)
                                {
                                    // wychowawcy
                                    GroupLeader gl = new GroupLeader();
                                    gl.Leader = teacher;
                                    classGroup.Leaders.Add(gl);
                                }
                            }
                        }

                        // szczegóły dotyczące specjalności
                        var elementsSpecOddz = o.Descendants("SPEC_ODDZ").ToList();

                        // Each SPEC_ODDZ chooses the group its plans are attached to: the class
                        // itself by default, or the profile group with the given id when it
                        // exists.
                        foreach (var s in elementsSpecOddz)
                        {
                            var profileGroup = classGroup;

                            // id grupy - specjalności
                            attr = s.Attribute("id");
                            if ((attr != null) && (attr.Value != String.Empty))
                            {
                                // The id is parsed inside the lookup, so a non-numeric id throws
                                // and ends Parse with BadFormat.
                                var g = DataContainer.Groups.Find(pg => pg.Id == int.Parse(attr.Value));
                                if (g != null)
                                {

                                    // A profile group with no parent and no school has not been
                                    // claimed yet; the first class that names it becomes its
                                    // parent and gives it its school and a class-specific name.
                                    // Later classes naming the same id reuse it unchanged.
                                    if ((g.Parent == null) && (g.School == null))
                                    {
                                        g.Parent = classGroup;
                                        g.School = school;
                                        g.Name = PrepareGroupName(classGroup, g.Name);
                                    }

                                    profileGroup = g;
                                }
                            }

                            // szczegóły dotyczące planu

                            var elementsPlan = s.Descendants("PLNAUCZ").ToList();

                            // Each PLNAUCZ is one plan for a level; its PRZED elements list
                            // subjects by PRZEDMIOT id.
                            foreach (var p in elementsPlan)
                            {
                                // klasa
                                attr = p.Attribute("klasa");
                                // Only plans for this class's level are used. Both sides are
                                // parsed as integers, so "02" matches level "2". If the class had
                                // no klasa attribute, levelGroup is null here and no plan is used.
                                if ((attr != null) && (attr.Value != String.Empty) && levelGroup != null && int.Parse(attr.Value) == int.Parse(levelGroup.Attr))
                                {
                                    var elementsSubject = p.Descendants("PRZED").ToList();

                                    foreach (var ps in elementsSubject)
                                    {
                                        attr = ps.Attribute("id");
                                        if ((attr != null) && (attr.Value != String.Empty))
                                        {
                                            // przedmiot
                                            Subject scheduleSubject = DataContainer.Subjects.Find(s2 => s2.Id == int.Parse(attr.Value));
                                            if (scheduleSubject != null)
                                            {

                                                // groupCount becomes the largest grupa among
                                                // PRZYDZIAL elements that have a kod_zm attribute
                                                // with an empty value; elements without kod_zm or
                                                // with a non-empty one do not count. Example: grupa
                                                // 1 and 2 with kod_zm="" give 2.
                                                int groupCount = 0;

                                                var elementsClasses = ps.Descendants("PRZYDZIAL").ToList();
                                                foreach (var ec in elementsClasses)
                                                {
                                                    attr = ec.Attribute("grupa");
                                                    if ((attr != null) && (attr.Value != String.Empty))
                                                    {
                                                        // grupa is parsed before kod_zm is checked, so a
                                                        // non-numeric grupa throws even on elements that are
                                                        // not counted.
                                                        if (int.Parse(attr.Value) > groupCount)
                                                        {
                                                            attr = ec.Attribute("kod_zm");
                                                            if ((attr != null) && (attr.Value == String.Empty))
                                                            {
                                                                groupCount = int.Parse(ec.Attribute("grupa").Value);
                                                            }
                                                        }
                                                    }
                                                }

                                                // Second pass: each PRZYDZIAL picks the group its
                                                // teacher is assigned to, starting from
                                                // profileGroup.
                                                foreach (var ec in elementsClasses)
                                                {
                                                    Group group = profileGroup;

                                                    attr = ec.Attribute("kod_zm");
                                                    // A non-empty kod_zm names a ZAJMIEDZ subject by
                                                    // skrot; its group hangs under the level rather than
                                                    // the class, so classes on the same level share it.
                                                    if ((attr != null) && (attr.Value != String.Empty))
                                                    {
                                                        Subject subject = DataContainer.Subjects.Find(s3 => string.Compare(s3.Abbr, attr.Value) == 0);

                                                        if (subject != null)
                                                        {
                                                            // dla subiektu trzeba utworzyc grupy języka zachodniego
                                                            var groupName = PrepareGroupName(levelGroup, subject.Name);

                                                            attr = ec.Attribute("grupa");
                                                            if ((attr != null) && (attr.Value != String.Empty))
                                                            {
                                                                // A positive grupa adds the cross-class prefix and
                                                                // the number. Example: grupa 2 gives the level-based
                                                                // subject name followed by the prefix and " 2",
                                                                // while grupa 0 or a missing grupa leaves the plain
                                                                // name.
                                                                if (int.Parse(attr.Value) > 0)
                                                                {
                                                                    groupName += " " + CrossClassGroupPrefix + " " + attr.Value;
                                                                }                                                         
                                                            }

                                                            // tworzenie grupy przedmiotowej
                                                            group = DataContainer.Groups.Find(g => string.Compare(g.Name, groupName) == 0 && g.Type == GroupType.Group && g.Parent != null && (g.Parent.Id == levelGroup.Id));
                                                            if (group == null)
                                                            {
                                                                group = new Group();
                                                                group.Id = ++DataUniqueId;
                                                                group.Parent = levelGroup;
                                                                group.Name = groupName;
                                                                group.Type = GroupType.Group;
                                                                group.School = school;
                                                                DataContainer.Groups.Add(group);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // jesli subiekt nie jest podany to podział na grupy wynika z planu oddziału
                                                        if (groupCount > 1)
                                                        {
                                                            attr = ec.Attribute("grupa");
                                                            if ((attr != null) && (attr.Value != String.Empty))
                                                            {
                                                                var teamTeachingGroupNumber = int.Parse(attr.Value);
                                                                // Only numbers from 1 to groupCount create a split
                                                                // group; any other value keeps profileGroup.
                                                                if ((teamTeachingGroupNumber > 0) && (teamTeachingGroupNumber <= groupCount))
                                                                {
                                                                    // Example: Abbr "MAT", grupa 2 and groupCount 3 give
                                                                    // "MAT-2/3", which PrepareGroupName then combines
                                                                    // with profileGroup.
                                                                    var groupName = scheduleSubject.Abbr + "-" + teamTeachingGroupNumber.ToString() + "/" + groupCount.ToString();
                                                                    groupName = PrepareGroupName(profileGroup, groupName);

                                                                    // tworzenie grupy przedmiotowej
                                                                    group = DataContainer.Groups.Find(g => string.Compare(g.Name, groupName) == 0 && g.Type == GroupType.Group && g.Parent != null && (g.Parent.Id == profileGroup.Id));
                                                                    if (group == null)
                                                                    {
                                                                        group = new Group();
                                                                        group.Id = ++DataUniqueId;
                                                                        group.Parent = profileGroup;
                                                                        group.Name = groupName;
                                                                        group.Type = GroupType.Group;
                                                                        group.School = school;
                                                                        DataContainer.Groups.Add(group);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }


                                                    // nauczyciele
                                                    attr = ec.Attribute("kod_naucz");
                                                    if ((attr != null) && (attr.Value != String.Empty))
                                                    {

                                                        // nauczyciel
                                                        Teacher teacher = DataContainer.Teachers.Find(t => string.Compare(t.Code, attr.Value) == 0);

                                                        if (teacher != null)
                                                        {
                                                            // School is overwritten on every assignment, so a
                                                            // teacher assigned in several schools keeps the last
                                                            // one processed.
                                                            teacher.School = school;
                                                            // A teacher gets at most one TeacherGroup per group
                                                            // and subject pair, however many PRZYDZIAL elements
                                                            // repeat it.
                                                            if (teacher.Groups.Find(tg => tg.Group.Id == group.Id && tg.Subject.Id == scheduleSubject.Id) == null)
                                                            {
                                                                // przypisanie do grupy
                                                                TeacherGroup teacherGroup = new TeacherGroup();
                                                                teacherGroup.Group = group;
                                                                teacherGroup.Subject = scheduleSubject;
                                                                teacher.Groups.Add(teacherGroup);
                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch
            {
                // Any exception from loading, parsing numbers or lookups ends here, so a partly
                // read file reports only BadFormat.
                LastError = (int)ParserError.BadFormat;
                result = false;
            }

            return result;

        }
    }
}
