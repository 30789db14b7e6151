/*
 * Reads a student XML export into the shared DataContainer. Each UCZEN element becomes a Student
 * unless an equal one is already stored, and its guardians, school, level group and class group
 * are found or created and linked to it. The DataUniqueId counter supplies new ids and is
 * incremented for every student and guardian element and for every class group created, so ids
 * continue from whatever value the base class starts it at. Parse records the schools and level
 * groups it had to create. When CheckDataSourcesConnections is set, any such record turns into a
 * failure code after all students are processed. BasicValidation accepts a document only when its
 * single ZRODLO_DANYCH element carries the expected ktg and wersja_xsd values, and then hands it
 * to ExtendedValidation.
 */
using RegistryImport.DataExport;
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace RegistryImport.DataImport.FileParser.StudentsFileParser
{
    /// <summary>
    /// Parser for student exports whose data source declares wersja_xsd "1.00".
    /// </summary>
    public class StudentsFileParserV1 : StudentsFileParser
    {
        /// <summary>
        /// Both arguments are passed unchanged to the base constructor, and this class adds no
        /// fields of its own, so all parse state lives in the base class.
        /// </summary>
        public StudentsFileParserV1(Data dataContainer, int dataUniqueId = 0) : base(dataContainer, dataUniqueId)
        {

        }

        /// <summary>
        /// Returns false with LastError 16 on any exception, or 32 when CheckDataSourcesConnections
        /// is set and this file had to create a school or year level. Anything already added to
        /// DataContainer stays there on failure.
        /// </summary>
        public override bool Parse(Stream fileStream)
        {
            // Resetting LastError first keeps a reused parser from reporting the previous file's
            // error, and a successful parse leaves it at 0.
            LastError = 0;
            // Becomes false in only two places: the link check after the loop and the catch block.
            bool fileStatus = true;

            // The try covers loading as well as the student loop, so a stream that cannot be read
            // gives the same result as a bad attribute value: false with error 16.
            try
            {
                // All queries below read from this in-memory document, so the stream is not read
                // again after this call.
                XDocument doc = Load(fileStream);

                // "added" lists hold schools and level groups created by this file, and they feed
                // the link check at the end.
                var addedSchoolsList = new System.Collections.Generic.List<School>();
                var addedLevelGroupsSchoolsList = new System.Collections.Generic.List<Group>();

                // Descendants finds UCZEN at any depth and yields them in document order. Order
                // matters because each student is checked only against those stored before it, so
                // the first of two equal records is the one kept.
                var studentQuery = from node in doc.Descendants("UCZEN") select node;

                // The loop body runs for every UCZEN. An exception on one student stops the loop,
                // and the students before it remain in DataContainer.
                foreach (var node in studentQuery)
                {
                    // A fresh Student is built for every node and filled with the identifying
                    // fields first. If it turns out to be a duplicate, it is simply dropped.
                    var student = new Student();

                    // The id is consumed before the duplicate test. A skipped duplicate still
                    // advances DataUniqueId, so with a start of 0 the first student gets 1.
                    student.Id = ++DataUniqueId;

                    // Every attribute below follows one pattern: an absent attribute or an empty
                    // value leaves the property at its default, so an empty string is never
                    // stored.
                    var attr = node.Attribute("imie");
                    if (attr != null && attr.Value != string.Empty)
                    {
                        student.Name = attr.Value;
                    }

                    // imie2 is read before the duplicate test because the second name is one of
                    // the four fields compared.
                    attr = node.Attribute("imie2");
                    if (attr != null && attr.Value != string.Empty)
                    {
                        student.SecondName = attr.Value;
                    }

                    attr = node.Attribute("nazwisko");
                    if (attr != null && attr.Value != string.Empty)
                    {
                        student.Surname = attr.Value;
                    }

                    attr = node.Attribute("pesel");
                    // long.TryParse with default settings accepts surrounding white space and a
                    // leading sign, so " 123 " is stored as 123 and "12a" is ignored.
                    long pesel;
                    // A non-numeric pesel leaves Pesel at its default, and that default then takes
                    // part in the duplicate match.
                    if (attr != null && attr.Value != string.Empty && long.TryParse(attr.Value, out pesel))
                    {
                        student.Pesel = pesel;
                    }

                    // A duplicate has the same three names and pesel. It is skipped entirely,
                    // including its guardians, school and class.
                    if (DataContainer.Students.Find(s => (string.Compare(s.Name, student.Name) == 0 && string.Compare(s.SecondName, student.SecondName) == 0 && string.Compare(s.Surname, student.Surname) == 0) && s.Pesel == student.Pesel) == null)
                    {
                        // Reached only when no stored student matches. string.Compare is case- and
                        // culture-sensitive and treats two nulls as equal, so two students that
                        // both lack imie2 still match each other.
                        attr = node.Attribute("nazwisko_rodowe");
                        if (attr != null && attr.Value != string.Empty)
                        {
                            student.FamilyName = attr.Value;
                        }

                        attr = node.Attribute("plec");
                        if (attr != null && attr.Value != string.Empty)
                        {
                            student.Sex = Person.ConvertStringToPersonSex(attr.Value);
                        }

                        // Everything from here on is read only for a student that is not a
                        // duplicate.
                        attr = node.Attribute("data_ur");
                        if (attr != null && attr.Value != string.Empty)
                        {
                            // Parsed with the current culture. An unreadable date throws and
                            // aborts the whole file with error 16.
                            student.BirthDate = DateTime.Parse(attr.Value);
                        }

                        // Birth place, province and country are stored as raw text, with no
                        // conversion.
                        attr = node.Attribute("msc_ur");
                        if (attr != null && attr.Value != string.Empty)
                        {
                            student.BirthPlace = attr.Value;
                        }

                        attr = node.Attribute("woj_ur");
                        if (attr != null && attr.Value != string.Empty)
                        {
                            student.BirthProvince = attr.Value;
                        }

                        attr = node.Attribute("kraj_ur");
                        if (attr != null && attr.Value != string.Empty)
                        {
                            student.BirthCountry = attr.Value;
                        }

                        // Both nationality flags go through the shared Data.ConvertStringToBool,
                        // like the orphan, foster and legal-guardian flags below.
                        attr = node.Attribute("ob_polskie");
                        if (attr != null && attr.Value != string.Empty)
                        {
                            student.PolishNationality = Data.ConvertStringToBool(attr.Value);
                        }

                        attr = node.Attribute("ob_ue");
                        if (attr != null && attr.Value != string.Empty)
                        {
                            student.EurNationality = Data.ConvertStringToBool(attr.Value);
                        }

                        // The student is added before its address and groups are filled in, so the
                        // later assignments update the stored object.
                        DataContainer.Students.Add(student);

                        // Descendants searches the whole UCZEN subtree, so an ADRES_U nested at
                        // any depth counts toward the exactly-one rule.
                        var addressQuery = from nodes in node.Descendants("ADRES_U") select nodes;

                        // The address is read only when exactly one ADRES_U exists anywhere under
                        // the student. If there are none or several, it is left empty.
                        if (addressQuery.Count() == 1)
                        {
                            // The query is lazy, so each ElementAt(0) runs the search again and
                            // returns the single ADRES_U element that Count just confirmed.
                            attr = addressQuery.ElementAt(0).Attribute("miejscowosc");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.City = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("ulica");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.Street = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("nr_domu");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.HouseNumber = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("nr_lok");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.FlatNumber = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("kod");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.PostCode = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("poczta");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.PostOffice = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("gmina");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.Community = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("powiat");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.District = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("woj");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.Province = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("kraj");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.Country = attr.Value;
                            }

                            attr = addressQuery.ElementAt(0).Attribute("tel");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.PhoneNumber = attr.Value;
                            }

                            // e-mail
                            attr = addressQuery.ElementAt(0).Attribute("e_mail");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.Email = attr.Value;
                            }
                        }

                        var environmentQuery = from nodes in node.Descendants("SRODOWISKO") select nodes;

                        // Same rule as the address: exactly one SRODOWISKO, otherwise the orphan
                        // and foster flags keep their defaults.
                        if (environmentQuery.Count() == 1)
                        {
                            // Only sierota and rodzina_zastepcza are taken from SRODOWISKO.
                            attr = environmentQuery.ElementAt(0).Attribute("sierota");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.Orphan = Data.ConvertStringToBool(attr.Value);
                            }

                            // rodzina zastepcza
                            attr = environmentQuery.ElementAt(0).Attribute("rodzina_zastepcza");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                student.FosterFamily = Data.ConvertStringToBool(attr.Value);
                            }
                        }

                        // Every OPIEKUN anywhere under the student is processed in document order,
                        // and there is no limit on how many.
                        var guardianQuery = from nodes in node.Descendants("OPIEKUN") select nodes;

                        foreach (var guardianNode in guardianQuery)
                        {
                            // As with students, a new Guardian is built for every node, and the
                            // four matching fields are filled in before the lookup.
                            var guardian = new Guardian();

                            // An id is consumed even when the guardian turns out to match an
                            // existing one.
                            guardian.Id = ++DataUniqueId;

                            // Name, surname, education and profession are read before the lookup
                            // because they are the exact key used to find an existing guardian.
                            attr = guardianNode.Attribute("imie");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                guardian.Name = attr.Value;
                            }

                            attr = guardianNode.Attribute("nazwisko");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                guardian.Surname = attr.Value;
                            }

                            attr = guardianNode.Attribute("wyksztalcenie");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                guardian.Education = attr.Value;
                            }

                            attr = guardianNode.Attribute("zawod");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                guardian.Profession = attr.Value;
                            }

                            // Guardians are matched on name, surname, education and profession. A
                            // match is reused as is, and its kinship, sex and address are not
                            // updated.
                            var checkGuardian = DataContainer.Guardians.Find(g => g.Name == guardian.Name && g.Surname == guardian.Surname && g.Education == guardian.Education && g.Profession == guardian.Profession);
                            // The guardian match uses string ==, which is ordinal, unlike the
                            // culture-sensitive string.Compare used for students. A null field
                            // matches only null.
                            if (checkGuardian == null)
                            {
                                // Kinship, legal status and sex are read only for a new guardian,
                                // so the first record to mention a guardian fixes these values.
                                attr = guardianNode.Attribute("stopien_pokrew");
                                if (attr != null && attr.Value != string.Empty)
                                {
                                    guardian.Kinship = Guardian.ConvertStringToGuardianKinship(attr.Value);
                                }

                                attr = guardianNode.Attribute("op_prawny");
                                if (attr != null && attr.Value != string.Empty)
                                {
                                    guardian.Legal = Data.ConvertStringToBool(attr.Value);
                                }

                                attr = guardianNode.Attribute("plec");
                                if (attr != null && attr.Value != string.Empty)
                                {
                                    guardian.Sex = Person.ConvertStringToPersonSex(attr.Value);
                                }

                                // The guardian is stored before its ADRES_O is read. As with the
                                // student, the address assignments below change the stored object.
                                DataContainer.Guardians.Add(guardian);

                                // ADRES_O follows the same exactly-one rule, searched under this
                                // OPIEKUN only, so another guardian's address cannot be picked up.
                                var addressGuardianQuery = from nodes in guardianNode.Descendants("ADRES_O") select nodes;

                                if (addressGuardianQuery.Count() == 1)
                                {
                                    attr = addressGuardianQuery.ElementAt(0).Attribute("miejscowosc");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.City = attr.Value;
                                    }

                                    attr = addressGuardianQuery.ElementAt(0).Attribute("ulica");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.Street = attr.Value;
                                    }

                                    attr = addressGuardianQuery.ElementAt(0).Attribute("nr_domu");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.HouseNumber = attr.Value;
                                    }

                                    attr = addressGuardianQuery.ElementAt(0).Attribute("nr_lok");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.FlatNumber = attr.Value;
                                    }

                                    attr = addressGuardianQuery.ElementAt(0).Attribute("poczta");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.PostOffice = attr.Value;
                                    }

                                    attr = addressGuardianQuery.ElementAt(0).Attribute("gmina");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.Community = attr.Value;
                                    }

                                    attr = addressGuardianQuery.ElementAt(0).Attribute("powiat");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.District = attr.Value;
                                    }

                                    attr = addressGuardianQuery.ElementAt(0).Attribute("woj");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.Province = attr.Value;
                                    }

                                    attr = addressGuardianQuery.ElementAt(0).Attribute("kraj");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.Country = attr.Value;
                                    }

                                    // tel
                                    attr = addressGuardianQuery.ElementAt(0).Attribute("tel");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.PhoneNumber = attr.Value;
                                    }

                                    // e-mail
                                    attr = addressGuardianQuery.ElementAt(0).Attribute("e_mail");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        guardian.Email = attr.Value;
                                    }
                                }

                            }
                            else
                            {
                                // From here, guardian refers to the stored instance, so the
                                // relationship below is recorded on the object held in
                                // DataContainer.
                                guardian = checkGuardian;
                            }

                            // A student is linked to a guardian only once, even if the guardian is
                            // listed twice.
                            var checkGuardianRelationShip = guardian.Students.Find(s => s.Student.Id == student.Id);
                            // The link is stored only in guardian.Students. This method adds
                            // nothing to the student in return.
                            if (checkGuardianRelationShip == null)
                            {
                                // Only Student is set on the new GuardianStudent. Whatever other
                                // members the type has keep their defaults.
                                checkGuardianRelationShip = new GuardianStudent();
                                checkGuardianRelationShip.Student = student;

                                guardian.Students.Add(checkGuardianRelationShip);
                            }
                        }

                        // SZKOLA is searched across the whole UCZEN subtree. With none or several,
                        // the student gets no school and no class membership, and nr_ku is not
                        // read.
                        var schoolQuery = from nodes in node.Descendants("SZKOLA") select nodes;
                        if (schoolQuery.Count() == 1)
                        {
                            // A candidate School is filled from the attributes whether or not a
                            // matching school already exists. If a match is found, the candidate
                            // is dropped.
                            var school = new School();

                            attr = schoolQuery.ElementAt(0).Attribute("skrot");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                school.ExtAbbr = attr.Value;
                            }

                            attr = schoolQuery.ElementAt(0).Attribute("typ");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                // The typ, ktg_uczniow and uprawnienia values go through
                                // converters on School.
                                school.Type = School.ConvertStringToSchoolType(attr.Value);
                            }

                            attr = schoolQuery.ElementAt(0).Attribute("nazwa");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                school.Name = attr.Value;
                            }

                            attr = schoolQuery.ElementAt(0).Attribute("numer");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                school.Number = int.Parse(attr.Value);
                            }

                            attr = schoolQuery.ElementAt(0).Attribute("patron");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                school.Patron = attr.Value;
                            }

                            attr = schoolQuery.ElementAt(0).Attribute("regon");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                school.Regon = attr.Value;
                            }

                            attr = schoolQuery.ElementAt(0).Attribute("ktg_uczniow");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                school.StudentsCategory = School.ConvertStringToSchoolStudentsCategory(attr.Value);
                            }

                            attr = schoolQuery.ElementAt(0).Attribute("uprawnienia");
                            if (attr != null && attr.Value != string.Empty)
                            {
                                school.Authority = School.ConvertStringToSchoolAuthority(attr.Value);
                            }

                            // An existing school is matched on ExtName and ExtAbbr. Its address
                            // and other fields are not overwritten.
                            var checkSchool = DataContainer.Schools.Find(s => s.ExtName == school.ExtName && s.ExtAbbr == school.ExtAbbr);

                            // Reached after the lookup by ExtName and ExtAbbr. A school added
                            // earlier in this same file can be matched too, because it is already
                            // in DataContainer.Schools.
                            if (checkSchool == null)
                            {
                                // PrepareSchool's return value replaces the local school, so the
                                // group name is set on the prepared instance.
                                school = PrepareSchool(school);
                                // school.Group is dereferenced directly, which relies on
                                // PrepareSchool returning a school whose Group is set.
                                school.Group.Name = school.Name;

                                // The new school goes into both DataContainer and
                                // addedSchoolsList. Being in the second list is enough to fail the
                                // link check at the end when CheckDataSourcesConnections is set.
                                DataContainer.Schools.Add(school);
                                addedSchoolsList.Add(school);

                                // Searched only within SZKOLA, unlike the student address.
                                var addressQuerySchool = from nodes in schoolQuery.Descendants("ADRES_S") select nodes;

                                // Only miejscowosc is taken from ADRES_S, and only when the school
                                // is new, so a school's city comes from the first student that
                                // creates it.
                                if (addressQuerySchool.Count() == 1)
                                {
                                    attr = addressQuerySchool.ElementAt(0).Attribute("miejscowosc");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        school.City = attr.Value;
                                    }
                                }
                            }
                            else
                            {
                                // A matched school keeps all its stored values. The candidate's
                                // name, type, number and other fields are discarded.
                                school = checkSchool;
                            }

                            // Set in both branches, so the student always points at the instance
                            // stored in DataContainer.Schools.
                            student.School = school;

                            // MIEJSCE is searched only inside the single SZKOLA, and exactly one
                            // is required. Without it, neither the class nor nr_ku is read.
                            var placeQuery = from nodes in schoolQuery.Descendants("MIEJSCE") select nodes;
                            if (placeQuery.Count() == 1)
                            {
                                // Without poziom, no level or class group is created or linked,
                                // but nr_ku is still read further down.
                                attr = placeQuery.ElementAt(0).Attribute("poziom");
                                if (attr != null && attr.Value != string.Empty)
                                {
                                    // The out value is initialized only to satisfy the compiler,
                                    // and PrepareLevelGroup overwrites it.
                                    bool newLevelGroup = false;
                                    // PrepareLevelGroup reports whether it created the group. That
                                    // decides which list it goes to for the link check.
                                    var levelGroup = PrepareLevelGroup(attr.Value, school, out newLevelGroup);

                                    // An existing level group is not recorded, so only groups
                                    // created while parsing this file can trigger the level-group
                                    // part of the link check.
                                    if (newLevelGroup)
                                    {
                                        addedLevelGroupsSchoolsList.Add(levelGroup);
                                    }

                                    // Without symbol, the level group may still have been created,
                                    // but the student joins no class.
                                    attr = placeQuery.ElementAt(0).Attribute("symbol");
                                    if (attr != null && attr.Value != string.Empty)
                                    {
                                        // With a prefix "P", level Attr "1" and symbol "a", the
                                        // name is "P 1a".
                                        var classGroupName = ClassGroupNamePrefix + " " + levelGroup.Attr + attr.Value;

                                        // Class groups are looked up only among this level group's
                                        // children, matching name, symbol and type.
                                        var classGroup = levelGroup.Children.Find(g => g.Name == classGroupName && g.Attr == attr.Value && g.Type == GroupType.Class);

                                        // The lookup uses Children of the level group, while a new
                                        // class group is only given Parent = levelGroup here.
                                        // Whether a second student then finds it in Children
                                        // depends on how Group handles Parent.
                                        if (classGroup == null)
                                        {
                                            classGroup = new Group();
                                            // A class group takes an id only when it is created,
                                            // so a reused class does not advance the counter.
                                            classGroup.Id = ++DataUniqueId;

                                            // Attr keeps the raw symbol, for example "a", while
                                            // Name keeps the composed "P 1a". Both take part in
                                            // the lookup above.
                                            classGroup.Attr = attr.Value;

                                            classGroup.Name = classGroupName;

                                            // The class is tied to the resolved school instance,
                                            // the same one assigned to student.School.
                                            classGroup.School = school;
                                            classGroup.Type = GroupType.Class;
                                            classGroup.Parent = levelGroup;

                                            // rok_szk_o and profil are read only when the class
                                            // group is created, so later students in the same
                                            // class cannot change them.
                                            attr = placeQuery.ElementAt(0).Attribute("rok_szk_o");
                                            if (attr != null && attr.Value != string.Empty)
                                            {
                                                // A non-numeric year throws and aborts the file with
                                                // error 16. The same applies to number, nr_dz and
                                                // nr_ku.
                                                classGroup.SchoolYear = int.Parse(attr.Value);
                                            }

                                            attr = placeQuery.ElementAt(0).Attribute("profil");
                                            if (attr != null && attr.Value != string.Empty)
                                            {
                                                classGroup.Profile = attr.Value;
                                            }

                                            // The class group goes into DataContainer.Groups only.
                                            // It is never added to the added lists, so it never
                                            // triggers the link check.
                                            DataContainer.Groups.Add(classGroup);
                                        }

                                        // Class membership is created once. nr_dz and status come
                                        // from the first record that adds it.
                                        StudentGroup sg = student.Groups.Find(s => s.Group.Id == classGroup.Id);
                                        // The Find compares by group id, so a repeated record for
                                        // the same class adds no second membership.
                                        if (sg == null)
                                        {
                                            sg = new StudentGroup();
                                            sg.Group = classGroup;

                                            // The membership is added before nr_dz and status are
                                            // parsed. If nr_dz is not numeric, the membership
                                            // remains on the student with its default number when
                                            // the exception aborts the file.
                                            student.Groups.Add(sg);

                                            attr = placeQuery.ElementAt(0).Attribute("nr_dz");
                                            if (attr != null && attr.Value != string.Empty)
                                            {
                                                sg.Number = int.Parse(attr.Value);
                                            }

                                            attr = placeQuery.ElementAt(0).Attribute("status");
                                            if (attr != null && attr.Value != string.Empty)
                                            {
                                                sg.Status = StudentGroup.ConvertStringToStudentStatus(attr.Value);
                                            }
                                        }
                                    }
                                }

                                // Read whenever MIEJSCE exists, even without a level or symbol.
                                attr = placeQuery.ElementAt(0).Attribute("nr_ku");
                                // If nr_ku is given for a duplicate-free student, it overwrites
                                // any earlier value. An empty value leaves the previous one
                                // unchanged.
                                if (attr != null && attr.Value != string.Empty)
                                {
                                    student.StudentBookNumber = int.Parse(attr.Value);
                                }
                            }
                        }
                    }
                }

                // A school or level group that this file had to create does not exist in the data
                // already loaded, so it counts as a missing link.
                if (this.CheckDataSourcesConnections)
                {
                    // Only the presence of an entry matters. One school created by this file is
                    // enough to fail, however many students were read correctly.
                    if (addedSchoolsList.Any())
                    {
                        LastError = (int)FileReader.FileReaderError.DATA_NO_CONNECTIONS; // nieistniejące połączenia pomiędzy źródłami danych
                        // The data has already been added to DataContainer at this point.
                        // Returning false does not undo it.
                        fileStatus = false;
                    }

                    // Level groups are checked only if the schools passed, so LastError holds the
                    // first failure.
                    if (this.LastError == 0)
                    {
                        // LastError is still 0 here unless the school check just set it, because
                        // it was reset at the start and the catch block has not run.
                        if (addedLevelGroupsSchoolsList.Any())
                        {
                            // This is the same error code as for schools, so a caller cannot tell
                            // from LastError whether a school or a level group was missing.
                            LastError = (int)FileReader.FileReaderError.DATA_NO_CONNECTIONS; // nieistniejące połączenia pomiędzy źródłami danych
                            fileStatus = false;
                        }
                    }
                }
            }
            catch
            {
                // This also catches load and validation exceptions. Partial data added before the
                // exception is kept.
                this.LastError = (int)FileReader.FileReaderError.FILE_CANNOT_READ; // błąd parsowania pliku XML
                // The catch has no exception type, so any failure in this method is reported as a
                // read error, including a failing conversion helper and a null dereference.
                fileStatus = false;
            }

            // True means no exception occurred and, when links are checked, nothing had to be
            // created. False leaves the reason in LastError.
            return fileStatus;
        }

        /// <summary>
        /// Accepts only a file with exactly one ZRODLO_DANYCH whose ktg is "Sekretariat Optivum"
        /// and whose wersja_xsd is "1.00". Only then does it defer to ExtendedValidation.
        /// </summary>
        protected override bool BasicValidation(XDocument xmlDoc)
        {
            // Starts as false, so every failed check below simply falls through to the return
            // instead of throwing.
            bool status = false;
            // sprawdzenie podstawowych znaczników pliku xml

            var dataSourceQuery = from nodes in xmlDoc.Descendants("ZRODLO_DANYCH") select nodes;

            // ZRODLO_DANYCH may appear at any depth, but there must be exactly one. With zero or
            // several, the file is rejected.
            if (dataSourceQuery.Count() == 1)
            {
                var attr = dataSourceQuery.ElementAt(0).Attribute("ktg");
                // A missing ktg fails the check. string.Compare here is case-sensitive, so a value
                // that differs only in case is rejected.
                if (attr != null && string.Compare(attr.Value, "Sekretariat Optivum") == 0)
                {
                    attr = dataSourceQuery.ElementAt(0).Attribute("wersja_xsd");
                    // This is an exact string match, so "1.0" or "1.00 " is rejected even though
                    // it names the same version number.
                    if (attr != null && attr.Value == "1.00")
                    {
                        // The outcome of ExtendedValidation becomes the whole result, so this
                        // method can return true only if that method also does.
                        status = this.ExtendedValidation(xmlDoc);
                    }
                }
            }

            return status;
        }
    }
}
