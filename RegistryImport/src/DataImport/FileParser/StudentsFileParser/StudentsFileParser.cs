/*
 * Reads a student registry XML export into the shared Data container. SupportVersion loads the
 * stream and hands the document to BasicValidation, which each subclass defines; in the V2
 * subclass that check inspects the single ZRODLO_DANYCH element and then calls ExtendedValidation,
 * which requires every UCZEN to hold exactly one SZKOLA with exactly one MIEJSCE. Parse does not
 * run these checks itself. It walks each UCZEN and builds Student, Guardian, School and Group
 * objects, taking ids from the running DataUniqueId counter and reusing matching objects already
 * in the container. Failures never escape: each public method returns false and reports the reason
 * through LastError.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using RegistryImport.DataExport;

namespace RegistryImport.DataImport.FileParser
{
    namespace StudentsFileParser
    {
        /// <summary>
        /// Shared base for student-file parsers: it fills the naming defaults used when class
        /// groups are built and provides SupportVersion, leaving Parse and BasicValidation to
        /// concrete subclasses.
        /// </summary>
        public abstract class StudentsFileParser : FileParser
        {
            /// <summary>
            /// Both arguments go to the base parser unchanged, with dataUniqueId as the starting
            /// value of the id counter. The body only seeds the group naming tables, so a subclass
            /// constructor can add entries or override them afterwards.
            /// </summary>
            public StudentsFileParser(Data dataContainer, int dataUniqueId = 0) : base(dataContainer, dataUniqueId)
            {
                // Parse later builds a class group name as this prefix, a space, the level group's
                // Attr and the class symbol; with Attr "2" and symbol "b" that gives "Klasa 2b".
                ClassGroupNamePrefix = "Klasa";
                // inicjalizuj podstawowe nazwy grup poziomów
                LevelGroupNames.Add("1", "Klasy pierwsze");
                LevelGroupNames.Add("2", "Klasy drugie");
                LevelGroupNames.Add("3", "Klasy trzecie");
                LevelGroupNames.Add("4", "Klasy czwarte");
                LevelGroupNames.Add("5", "Klasy piąte");
                LevelGroupNames.Add("6", "Klasy szóste");
            }

            /// <summary>
            /// Decides whether the document's format is accepted at all; SupportVersion returns its
            /// answer directly, so an implementation that throws is reported as FILE_CANNOT_READ.
            /// </summary>
            protected abstract bool BasicValidation(XDocument xmlDoc);

            /// <summary>
            /// Structural check on the students: the loop stops at the first student that breaks a
            /// rule, sets INCORRECT_INPUT_FILE and returns false; later students are not examined.
            /// A file with no UCZEN element also returns false, but LastError is left as it was, so
            /// a caller cannot tell this case apart from the earlier result by the error code.
            /// </summary>
            protected virtual bool ExtendedValidation(XDocument xmlDoc)
            {
                bool result = true;
                // Descendants searches at any depth, so UCZEN elements nested under any wrapper
                // element are all found, not only direct children of the root.
                var students = xmlDoc.Descendants("UCZEN").ToList();
                if (students.Count > 0) // sprawdź, czy jest chociaż jeden uczeń w pliku
                {
                    foreach (var student in students)
                    {
                        var schools = student.Descendants("SZKOLA").ToList();
                        // A student with zero SZKOLA elements fails as well as one with two or
                        // more, because the count must equal one exactly; Parse skips school and
                        // class data under the same condition.
                        if (schools.Count() == 1) // sprawdź podstawową reprezentację jednostki do której uczęszcza uczeń (załóżmy, że w pliku wymagany jest tylko jeden poziom uczenia - to, co reprezentuje grupę uczniów w pliku musi być zakwalifikowane jako szkoła, nie moze to byc jakis "departament" czy "dzial" - uczniowie maja sie uczyc w szkolach...)
                        {
                            // Because schools holds exactly one element here, this collects the
                            // MIEJSCE elements found anywhere under that single school, the same
                            // shape Parse reads later.
                            var levels = schools.Descendants("MIEJSCE").ToList();
                            // The success branch is empty on purpose: result stays true and the
                            // loop moves on to the next student.
                            if (levels.Count() == 1) // sprawdź, czy XML ma dokładnie jeden element opisujący poziom/klasę, do której uczęszcza w tej jednostce uczeń
                            {
                                // nie ma innego sposobu typowania wg. dokumentacji...
                            }
                            else
                            {
                                // The break leaves the loop at once, so only the first offending
                                // student determines the outcome.
                                LastError = (int)FileReader.FileReaderError.INCORRECT_INPUT_FILE;
                                result = false;
                                break;
                            }
                        }
                        else
                        {
                            LastError = (int)FileReader.FileReaderError.INCORRECT_INPUT_FILE;
                            result = false;
                            break;
                        }
                    }
                }
                else
                {
                    // An empty student list counts as a failed check, yet no error code is
                    // recorded here.
                    result = false;
                }
                return result;
            }

            /// <summary>
            /// Any exception raised while loading or validating, such as malformed XML, is caught
            /// and turned into FILE_CANNOT_READ with a false result. The initial true value is
            /// always overwritten, either by BasicValidation or by the catch block.
            /// </summary>
            public override bool SupportVersion(Stream fileStream)
            {
                bool result = true;
                try
                {
                    // Load is inherited from the base parser; its result is used only for
                    // validation here and is not kept.
                    XDocument xmlDoc = Load(fileStream);
                    result = BasicValidation(xmlDoc);
                }
                catch
                {
                    LastError = (int)FileReader.FileReaderError.FILE_CANNOT_READ;
                    result = false;
                }
                return result;
            }
        }

        /// <summary>
        /// Concrete parser for the student file format that BasicValidation below accepts; it fills
        /// DataContainer with students, guardians, schools and groups.
        /// </summary>
        public class StudentsFileParserV2 : StudentsFileParser
        {
            /// <summary>
            /// Adds no state of its own; the base constructor seeds the prefix and level names.
            /// </summary>
            public StudentsFileParserV2(Data dataContainer, int dataUniqueId = 0) : base(dataContainer, dataUniqueId)
            {
            }

            /// <summary>
            /// Builds the object graph student by student. Objects go into DataContainer as soon as
            /// they are created, so when an exception later aborts the method (for example
            /// DateTime.Parse or int.Parse on bad text), whatever was added up to that point stays
            /// in the container while the method returns false with FILE_CANNOT_READ. The same
            /// holds when the final connection check fails: the schools and groups it complains
            /// about have already been added.
            /// </summary>
            public override bool Parse(Stream fileStream)
            {
                // The reset is required because the connection check at the end tests LastError ==
                // 0 to decide whether to run the group check; a stale error from an earlier call
                // would skip it.
                LastError = 0;
                bool result = true;
                try
                {
                    XDocument xmlDoc = Load(fileStream);
                    
                    // A src list holds what this file created. The final check requires that this
                    // file created nothing, i.e. that all it refers to was already loaded.
                    var srcSchools = new System.Collections.Generic.List<School>();
                    var srcGroups = new System.Collections.Generic.List<Group>();

                    // Every UCZEN at any depth is processed in document order, so ids are handed
                    // out in that order too.
                    var students = xmlDoc.Descendants("UCZEN").ToList();
                    foreach (var student_d in students)
                    {
                        // wczytaj informacje o uczniu
                        var student = new Student();
                        // The id is taken before the duplicate check, so a student that turns out
                        // to exist already still uses up a number: with DataUniqueId at 10, a
                        // duplicate gets 11 and is dropped, and the next new student gets 12.
                        student.Id = ++DataUniqueId;
                        // Each attribute follows the same pattern: a missing or empty attribute
                        // leaves the property at its default, so only non-empty values overwrite
                        // anything.
                        XAttribute srcAttribute = student_d.Attribute("imie");
                        if (srcAttribute != null)
                        {
                            if (srcAttribute.Value != string.Empty)
                            {
                                student.Name = srcAttribute.Value;
                            }
                        }
                        srcAttribute = student_d.Attribute("imie2");
                        if (srcAttribute != null)
                        {
                            if (srcAttribute.Value != string.Empty)
                            {
                                student.SecondName = srcAttribute.Value;
                            }
                        }
                        srcAttribute = student_d.Attribute("nazwisko");
                        if (srcAttribute != null)
                        {
                            if (srcAttribute.Value != string.Empty)
                            {
                                student.Surname = srcAttribute.Value;
                            }
                        }
                        srcAttribute = student_d.Attribute("pesel");
                        if (srcAttribute != null)
                        {
                            if (srcAttribute.Value != string.Empty)
                            {
                                long srcPesel;
                                // A value that does not parse as a whole number is ignored and
                                // Pesel keeps its default, which then takes part in the duplicate
                                // match below as that default value.
                                if (long.TryParse(srcAttribute.Value, out srcPesel))
                                {
                                    student.Pesel = srcPesel;
                                }
                            }
                        }

                        // ignoruj pozostałe dane o uczniu, jeżeli był już wcześniej wpisany do bazy danych
                        var candidate = DataContainer.Students.Find(s => string.Compare(s.Name, student.Name) == 0 && 
                                                      string.Compare(s.SecondName, student.SecondName) == 0 &&
                                                      string.Compare(s.Surname, student.Surname) == 0 &&
                                                      s.Pesel == student.Pesel);
                        // The match above uses only the four fields read so far; string.Compare
                        // returns 0 for two nulls, so students with the same absent names and the
                        // same Pesel count as equal. On a match, nothing else from this UCZEN is
                        // read: address, guardians, school and class are skipped and the freshly
                        // built Student is discarded.
                        if (candidate == null)
                        {
                            srcAttribute = student_d.Attribute("nazwisko_rodowe");
                            if (srcAttribute != null)
                            {
                                if (srcAttribute.Value != string.Empty)
                                {
                                    student.FamilyName = srcAttribute.Value;
                                }
                            }
                            srcAttribute = student_d.Attribute("plec");
                            if (srcAttribute != null)
                            {
                                if (srcAttribute.Value != string.Empty)
                                {
                                    // Text-to-enum conversion is left to the Person helper; this
                                    // loop stores whatever it returns.
                                    student.Sex = Person.ConvertStringToPersonSex(srcAttribute.Value);
                                }
                            }
                            srcAttribute = student_d.Attribute("data_ur");
                            if (srcAttribute != null)
                            {
                                if (srcAttribute.Value != string.Empty)
                                {
                                    // DateTime.Parse follows the current culture's date format,
                                    // and a value it cannot read throws, which ends the whole
                                    // Parse through the catch block.
                                    student.BirthDate = System.DateTime.Parse(srcAttribute.Value);
                                }
                            }
                            srcAttribute = student_d.Attribute("msc_ur");
                            if (srcAttribute != null)
                            {
                                if (srcAttribute.Value != string.Empty)
                                {
                                    student.BirthPlace = srcAttribute.Value;
                                }
                            }
                            srcAttribute = student_d.Attribute("woj_ur");
                            if (srcAttribute != null)
                            {
                                if (srcAttribute.Value != string.Empty)
                                {
                                    student.BirthProvince = srcAttribute.Value;
                                }
                            }
                            srcAttribute = student_d.Attribute("kraj_ur");
                            if (srcAttribute != null)
                            {
                                if (srcAttribute.Value != string.Empty)
                                {
                                    student.BirthCountry = srcAttribute.Value;
                                }
                            }
                            srcAttribute = student_d.Attribute("ob_polskie");
                            if (srcAttribute != null)
                            {
                                if (srcAttribute.Value != string.Empty)
                                {
                                    // Flag attributes are turned into bool through the shared Data
                                    // helper; the same helper handles the EU citizenship, orphan,
                                    // foster family and legal guardian flags.
                                    student.PolishNationality = Data.ConvertStringToBool(srcAttribute.Value); 
                                }
                            }
                            srcAttribute = student_d.Attribute("ob_ue");
                            if (srcAttribute != null)
                            {
                                if (srcAttribute.Value != string.Empty)
                                {
                                    student.EurNationality = Data.ConvertStringToBool(srcAttribute.Value);
                                }
                            }

                            // dodaj ucznia do kontenera informacji
                            DataContainer.Students.Add(student);

                            // załacz dane adresowe ucznia
                            var addresses =  student_d.Descendants("ADRES_U").ToList();
                            // The student was added to the container just above, and because the
                            // same object is filled in afterwards, the address fields still reach
                            // it. Address data is read only when exactly one ADRES_U exists under
                            // the student; zero or several leave every address field empty.
                            if (addresses.Count() == 1)
                            {
                                srcAttribute = addresses[0].Attribute("miejscowosc");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.City = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("ulica");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.Street = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("nr_domu");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.HouseNumber = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("nr_lok");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.FlatNumber = srcAttribute.Value;
                                    }
                                }
                                // The postal code is kept as text, so leading zeros and separators
                                // survive unchanged.
                                srcAttribute = addresses[0].Attribute("kod");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.PostCode = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("poczta");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.PostOffice = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("gmina");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.Community = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("powiat");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.District = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("woj");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.Province = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("kraj");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.Country = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("tel");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.PhoneNumber = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = addresses[0].Attribute("e_mail");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.Email = srcAttribute.Value;
                                    }
                                }
                            }

                            // Orphan and foster family flags are read only when exactly one
                            // SRODOWISKO element exists; otherwise both keep their defaults.
                            var extras = student_d.Descendants("SRODOWISKO").ToList();
                            if (extras.Count() == 1)
                            {
                                srcAttribute = extras[0].Attribute("sierota");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.Orphan = Data.ConvertStringToBool(srcAttribute.Value);
                                    }
                                }
                                srcAttribute = extras[0].Attribute("rodzina_zastepcza");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        student.FosterFamily = Data.ConvertStringToBool(srcAttribute.Value);
                                    }
                                }
                            }

                            // załącz dane opiekunów ucznia
                            var guards = student_d.Descendants("OPIEKUN").ToList();
                            // Each OPIEKUN under the student yields a candidate guardian. The
                            // candidate is either added as new or replaced by a matching guardian
                            // already in the container, and in both cases it is then linked to
                            // this student.
                            foreach (var guard_d in guards)
                            {
                                var guard = new Guardian();
                                // As with students, the id is used up even when the candidate is
                                // later replaced by an existing guardian.
                                guard.Id = ++DataUniqueId;

                                srcAttribute = guard_d.Attribute("imie");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        guard.Name = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = guard_d.Attribute("nazwisko");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        guard.Surname = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = guard_d.Attribute("wyksztalcenie");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        guard.Education = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = guard_d.Attribute("zawod");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        guard.Profession = srcAttribute.Value;
                                    }
                                }

                                // załącz opiekuna do kontenera opiekunów jeżeli wcześniej nie został do niego włączony
                                var guardian = DataContainer.Guardians.Find(g => g.Name == guard.Name && 
                                                                             g.Surname == guard.Surname && 
                                                                             g.Education == guard.Education && 
                                                                             g.Profession == guard.Profession);
                                // The lookup compares name, surname, education and profession with
                                // plain equality. When it finds a guardian, the kinship, legal
                                // flag, sex and address in this element are ignored and the
                                // existing object is used, so two siblings naming the same
                                // guardian share one Guardian instance.
                                if (guardian == null)
                                {
                                    srcAttribute = guard_d.Attribute("stopien_pokrew");
                                    if (srcAttribute != null)
                                    {
                                        if (srcAttribute.Value != string.Empty)
                                        {
                                            guard.Kinship = Guardian.ConvertStringToGuardianKinship(srcAttribute.Value);
                                        }
                                    }
                                    srcAttribute = guard_d.Attribute("op_prawny");
                                    if (srcAttribute != null)
                                    {
                                        if (srcAttribute.Value != string.Empty)
                                        {
                                            guard.Legal = Data.ConvertStringToBool(srcAttribute.Value);
                                        }
                                    }
                                    srcAttribute = guard_d.Attribute("plec");
                                    if (srcAttribute != null)
                                    {
                                        if (srcAttribute.Value != string.Empty)
                                        {
                                            guard.Sex = Person.ConvertStringToPersonSex(srcAttribute.Value);
                                        }
                                    }
                                    // The guardian is added before its address is filled in, just
                                    // as the student was; later assignments still show through the
                                    // shared reference.
                                    DataContainer.Guardians.Add(guard);

                                    // załaduj adres do opiekuna
                                    addresses = guard_d.Descendants("ADRES_O").ToList();
                                    // Only a single ADRES_O is read; it sets the same fields as
                                    // the student address except the postal code, which is not
                                    // read for guardians.
                                    if (addresses.Count() == 1)
                                    {
                                        srcAttribute = addresses[0].Attribute("miejscowosc");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.City = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("ulica");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.Street = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("nr_domu");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.HouseNumber = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("nr_lok");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.FlatNumber = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("poczta");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.PostOffice = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("gmina");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.Community = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("powiat");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.District = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("woj");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.Province = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("kraj");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.Country = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("tel");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.PhoneNumber = srcAttribute.Value;
                                            }
                                        }
                                        srcAttribute = addresses[0].Attribute("e_mail");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                guard.Email = srcAttribute.Value;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // From here on, guard refers to the object that lives in the
                                    // container, so the link below is added to that object and not
                                    // to the discarded candidate.
                                    guard = guardian;
                                }
                                // przypisz ucznia do opiekuna
                                var guardian_student = guard.Students.Find(s => s.Student.Id == student.Id);
                                // The lookup by student id stops the same student from being
                                // linked twice: if one UCZEN lists two OPIEKUN elements that match
                                // the same guardian, the second finds the link the first created
                                // and adds nothing.
                                if (guardian_student == null)
                                {
                                    guardian_student = new GuardianStudent();
                                    guardian_student.Student = student;
                                    guard.Students.Add(guardian_student);
                                }
                            }

                            // załacz dane o grupie/grupach ucznia
                            var departments = student_d.Descendants("SZKOLA").ToList();
                            // A student without exactly one SZKOLA gets no school, no class group
                            // and no student book number.
                            if (departments.Count() == 1)
                            {
                                // A temporary School filled from the SZKOLA attributes; it is kept
                                // only if no matching school exists in the container.
                                var school = new School();

                                srcAttribute = departments[0].Attribute("skrot");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        school.ExtAbbr = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = departments[0].Attribute("typ");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        school.Type = School.ConvertStringToSchoolType(srcAttribute.Value);
                                    }
                                }
                                srcAttribute = departments[0].Attribute("nazwa");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        school.Name = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = departments[0].Attribute("numer");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        // int.Parse throws on non-numeric text, which aborts the
                                        // whole Parse, unlike the Pesel attribute, which is parsed
                                        // with TryParse.
                                        school.Number = int.Parse(srcAttribute.Value);
                                    }
                                }
                                srcAttribute = departments[0].Attribute("patron");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        school.Patron = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = departments[0].Attribute("regon");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        school.Regon = srcAttribute.Value;
                                    }
                                }
                                srcAttribute = departments[0].Attribute("ktg_uczniow");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        school.StudentsCategory = School.ConvertStringToSchoolStudentsCategory(srcAttribute.Value); 
                                    }
                                }
                                srcAttribute = departments[0].Attribute("uprawnienia");
                                if (srcAttribute != null)
                                {
                                    if (srcAttribute.Value != string.Empty)
                                    {
                                        school.Authority = School.ConvertStringToSchoolAuthority(srcAttribute.Value);
                                    }
                                }

                                // sprawdź, czy wcześniej zostala zasilona placówka 
                                var candidate_school = DataContainer.Schools.Find(s => s.ExtName == school.ExtName && s.ExtAbbr == school.ExtAbbr);
                                // Matching uses ExtName and ExtAbbr only; when a match exists,
                                // every other attribute just read from this SZKOLA is dropped.
                                if (candidate_school == null)
                                {
                                    // zasil brakujace informacje placówki
                                    school = PrepareSchool(school);
                                    // PrepareSchool must return a school whose Group is non-null,
                                    // because the group is named after the school right here.
                                    school.Group.Name = school.Name;
                                    // dodaj do kontenera informacji
                                    DataContainer.Schools.Add(school);
                                    // Schools created here are recorded for the final check: a
                                    // school the loaded data lacks means no connection.
                                    srcSchools.Add(school);

                                    // Only the city is taken from a single ADRES_S element; other
                                    // address attributes of the school are not read.
                                    var addresses_s = departments[0].Descendants("ADRES_S").ToList();
                                    if (addresses_s.Count() == 1)
                                    {
                                        srcAttribute = addresses_s[0].Attribute("miejscowosc");
                                        if (srcAttribute != null)
                                        {
                                            if (srcAttribute.Value != string.Empty)
                                            {
                                                school.City = srcAttribute.Value;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Later students in the file with the same school identity
                                    // land here and share the first school object.
                                    school = candidate_school;
                                }
                                // przypisz ucznia do szkoly
                                student.School = school;

                                // sprawdź, czy XML ma dokładnie jeden element opisujący poziom/klasę, do której uczęszcza w tej jednostce uczeń
                                // załóżmy, że w pliku wymagany jest tylko jeden poziom uczenia
                                // to, co reprezentuje grupę uczniów w pliku musi być zakwalifikowane jako szkoła, nie moze to byc jakis "departament" czy "dzial" - uczniowie maja sie uczyc w szkolach...
                                var levels = departments[0].Descendants("MIEJSCE").ToList();
                                // Exactly one MIEJSCE is required, the same rule
                                // ExtendedValidation enforces; with zero or several, neither the
                                // class link nor the student book number is read.
                                if (levels.Count() == 1)
                                {
                                    var level= levels[0];

                                    // załóżmy, że jednej osobie nie wypada uczyć się w szkole wyżej niż na jednym poziomie
                                    srcAttribute = level.Attribute("poziom");
                                    // Without a non-empty poziom attribute no level or class group
                                    // is touched, but the student book number below is still read,
                                    // since that code sits outside this branch.
                                    if (srcAttribute != null)
                                    {
                                        if (srcAttribute.Value != string.Empty)
                                        {
                                            // sprawdź, czy istnieje już grupa o takim poziomie kształcenia (dodatkowy warunek: czy to placówka, w której to grupa występuje)
                                            bool isCreated = false;
                                            // isCreated tells a year group made for this school
                                            // now apart from one that already existed. Only the
                                            // ones created now count as missing links in the
                                            // final check.
                                            var levelGroup = PrepareLevelGroup(srcAttribute.Value, school, out isCreated);
                                            if (isCreated)
                                            {
                                                srcGroups.Add(levelGroup);
                                            }

                                            // z poziomu kształcenia sakładaj grupę właściwą ucznia (odpowiednik klasy) i dodaj powiązanie z uczniiem
                                            srcAttribute = level.Attribute("symbol");
                                            // The class symbol is required for a class group; a
                                            // level without a symbol may still produce a level
                                            // group through PrepareLevelGroup but links the
                                            // student to nothing.
                                            if (srcAttribute != null)
                                            {
                                                if (srcAttribute.Value != string.Empty)
                                                {
                                                    // The name combines the prefix from the constructor,
                                                    // the level group's Attr and the symbol, as in the
                                                    // constructor's example; the same text is used for
                                                    // lookup and for creation.
                                                    var classGroupName = ClassGroupNamePrefix + " " + levelGroup.Attr + srcAttribute.Value;
                                                    // The search looks only among this level group's
                                                    // children and requires name, Attr and the Class
                                                    // type to match, so the same symbol under a
                                                    // different level or school gives a separate group.
                                                    var classGroup = levelGroup.Children.Find(g => (g.Name == classGroupName && g.Attr == srcAttribute.Value && g.Type == GroupType.Class));
                                                    if (classGroup == null)
                                                    {
                                                        // załóż nową grupę (klase pozali nie została ona dla tej placówki utworzona wczesniej)
                                                        classGroup = new Group();
                                                        // The class group draws from the same id counter as
                                                        // students and guardians, so all ids in the
                                                        // container stay distinct for the one counter.
                                                        classGroup.Id = ++DataUniqueId;
                                                        classGroup.Attr = srcAttribute.Value;
                                                        classGroup.Name = classGroupName;
                                                        classGroup.School = school;
                                                        classGroup.Type = GroupType.Class;
                                                        // The Parent link ties the class to its level group,
                                                        // which is how the groups are ordered when they are
                                                        // sorted later.
                                                        classGroup.Parent = levelGroup; // rodzicem tej grupy jest ten jej poziom
                                                        srcAttribute = level.Attribute("rok_szk_o");
                                                        if (srcAttribute != null)
                                                        {
                                                            if (srcAttribute.Value != string.Empty)
                                                            {
                                                                // The school year must be a whole number; any other
                                                                // text throws and ends the parse.
                                                                classGroup.SchoolYear = int.Parse(srcAttribute.Value);
                                                            }
                                                        }
                                                        srcAttribute = level.Attribute("profil");
                                                        if (srcAttribute != null)
                                                        {
                                                            if (srcAttribute.Value != string.Empty)
                                                            {
                                                                classGroup.Profile = srcAttribute.Value;
                                                            }
                                                        }
                                                        // Class groups created here are not added to
                                                        // srcGroups, so they never trigger the connection
                                                        // check at the end; only level groups and schools
                                                        // do.
                                                        DataContainer.Groups.Add(classGroup);
                                                    }
                                                    
                                                    // The lookup by group id keeps at most one
                                                    // StudentGroup link per class group for a student,
                                                    // and the register number and status are set only
                                                    // when the link is first made.
                                                    var student_group = student.Groups.Find(sg => sg.Group.Id == classGroup.Id);
                                                    if (student_group == null)
                                                    {
                                                        // powiaż ucznia z utowrzoną (lub wcześniej istniejącą) grupą klasową
                                                        student_group = new StudentGroup();
                                                        student_group.Group = classGroup;
                                                        student.Groups.Add(student_group);
                                                        // The number in the class register is read only for
                                                        // a new link; int.Parse throws on non-numeric text.
                                                        srcAttribute = level.Attribute("nr_dz");
                                                        if (srcAttribute != null)
                                                        {
                                                            if (srcAttribute.Value != string.Empty)
                                                            {
                                                                student_group.Number = int.Parse(srcAttribute.Value);
                                                            }
                                                        }
                                                        srcAttribute = level.Attribute("status");
                                                        if (srcAttribute != null)
                                                        {
                                                            if (srcAttribute.Value != string.Empty)
                                                            {
                                                                student_group.Status = StudentGroup.ConvertStringToStudentStatus(srcAttribute.Value);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The student book number is read whenever the single MIEJSCE
                                    // exists, independent of whether poziom or symbol were
                                    // present.
                                    srcAttribute = level.Attribute("nr_ku");
                                    if (srcAttribute != null)
                                    {
                                        if (srcAttribute.Value != string.Empty)
                                        {
                                            // A non-numeric student book number throws and ends
                                            // the whole parse, even after the student has been
                                            // linked.
                                            student.StudentBookNumber = int.Parse(srcAttribute.Value);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // sprawdź, czy dane źródłowe są zdefiniowane w odwołniach w plikach zależnych
                    if (CheckDataSourcesConnections)
                    {
                        // odwołania do placowek
                        if (srcSchools.Any())
                        {
                            // placówka na którą wskazuje plik z danymi o strukturze placówki na etapie analizy odwołań do innych plików nie istnieje
                            LastError = (int)FileReader.FileReaderError.DATA_NO_CONNECTIONS;
                            // The school check comes first; once it fails, LastError is non-zero
                            // and the group check below is skipped, so a file missing both reports
                            // one DATA_NO_CONNECTIONS.
                            result = false;
                        }
                        // odwołania do grup
                        if (LastError == 0)
                        {
                            // Only level groups that PrepareLevelGroup reported as newly created
                            // are counted here; reusing a level group that already existed does
                            // not count as a missing link.
                            if (srcGroups.Any())
                            {
                                // grupa na którą wskazuje plik z danymi o strukturze placówki na etapie analizy odwołań do innych plików nie istnieje
                                LastError = (int)FileReader.FileReaderError.DATA_NO_CONNECTIONS;
                                result = false;
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception from parsing, conversion or container calls ends up here,
                    // replacing any error code set earlier in this call.
                    LastError = (int)FileReader.FileReaderError.FILE_CANNOT_READ;
                    result = false;
                }
                // True means every UCZEN was processed and, when CheckDataSourcesConnections is
                // set, that the file created no schools or level groups.
                return result;
            }

            /// <summary>
            /// Accepts the document only when it has exactly one ZRODLO_DANYCH element whose ktg
            /// matches one fixed category text and whose wersja_xsd matches one accepted value; the
            /// student structure check runs only after both pass. A rejection at either attribute
            /// returns false without setting LastError.
            /// </summary>
            protected override bool BasicValidation(XDocument xmlDoc)
            {
                bool result = false;
                var sources = xmlDoc.Descendants("ZRODLO_DANYCH").ToList();
                if (sources.Count == 1) // sprawdź podstawową reprezentację źródła danych
                {
                    XAttribute srcAttribute = sources[0].Attribute("ktg");
                    // A missing ktg attribute fails here. string.Compare with two arguments is
                    // culture-aware and case-sensitive, so text in different letter case does not
                    // match.
                    if (srcAttribute != null && string.Compare(srcAttribute.Value, "Sekretariat BELVELIO") == 0) // tylko jedna kategoria źródła jest dopuszczalna dla tego typu danych
                    {
                        // źródło ma odpowiednią kategorię

                        // sprawdź, czy wersja specyfikacji XSD za pomocą której wygenerowano plik nadawałaby się do obsłużenie przez system
                        srcAttribute = sources[0].Attribute("wersja_xsd");
                        // The version check is exact string equality, so a value such as "1.0" is
                        // rejected even though it names the same number.
                        if (srcAttribute != null && srcAttribute.Value == "1.00")
                        {
                            // Only here can ExtendedValidation set INCORRECT_INPUT_FILE, so that
                            // error code means the source header was accepted and the student
                            // structure was not.
                            result = ExtendedValidation(xmlDoc);
                        }
                    }
                }
                // False covers every rejection: a wrong element count, a wrong category, a wrong
                // version and a failed structure check.
                return (result);
            }
        }
    }
}
