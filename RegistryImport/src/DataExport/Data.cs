/*
 * Holds everything exported to one XML document under a data root: source, creation time and
 * schema version as attributes, then one array element per collection of schools, groups,
 * students, guardians, subjects, teachers, rooms and timetables. Callers fill the collections
 * through the lazily created list properties, which the serializer ignores. The serializer instead
 * reads the matching ToExport properties, which return the raw fields. ExportToXML stamps the
 * creation time and then serializes, and Clear empties the lists so the instance can be refilled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

namespace RegistryImport.DataExport
{
    [XmlRoot("data")]
    public class Data
    {
        private string source;
        private DateTime created;
        private string xsdVersion;
        private List<School> schools;
        private List<Group> groups;
        private List<Student> students;
        private List<Guardian> guardians;
        private List<Subject> subjects;
        private List<Teacher> teachers;
        private List<Room> rooms;
        private List<Timetable> timetables;

        /// <summary>
        /// The schema version is fixed here and the source names the executing assembly's version,
        /// so a freshly built object already carries both attributes; a deserialized document can
        /// overwrite them through the setters.
        /// </summary>
        public Data()
        {
            xsdVersion = "1.0";
            source = "eRegistryImport " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        [XmlAttribute("source")]
        public string Source
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// Kept out of the XML directly; CreatedAsString carries the same value in a
        /// culture-independent form instead.
        /// </summary>
        [XmlIgnore]
        public DateTime Created
        {
            get { return created; }
            set { created = value; }
        }

        [XmlAttribute("created")]
        public string CreatedAsString
        {
            // Written and read as an xsd:dateTime, whatever the regional settings.
            get { return created.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture); }
            // Parsing uses the invariant culture to match the getter; the format has no offset or
            // fraction, so the time zone and sub-second part are not kept across a round trip.
            set { created = DateTime.Parse(value, CultureInfo.InvariantCulture); }
        }

        [XmlAttribute("xsd_version")]
        public string XsdVersion
        {
            get { return xsdVersion; }
            set { xsdVersion = value; }
        }

        /// <summary>
        /// Created on first access so callers can add items without a null check; XmlIgnore stops
        /// this accessor from being serialized alongside SchoolsToExport, and every other
        /// collection follows the same pattern.
        /// </summary>
        [XmlIgnore]
        public List<School> Schools
        {
            get
            {
                if (schools == null)
                {
                    schools = new List<School>();
                }
                return schools;
            }
        }

        /// <summary>
        /// Returns the field without creating it, so a collection never touched stays null and its
        /// array element is left out of the XML rather than written empty.
        /// </summary>
        [XmlArray("schools")]
        [XmlArrayItem("school")]
        public List<School> SchoolsToExport
        {
            get { return schools; }
        }

        [XmlIgnore]
        public List<Group> Groups
        {
            get
            {
                if (groups == null)
                {
                    groups = new List<Group>();
                }
                return groups;
            }
        }

        [XmlArrayItem("group")]
        [XmlArray("groups")]
        public List<Group> GroupsToExport
        {
            get { return groups; }
        }

        [XmlIgnore]
        public List<Student> Students
        {
            get
            {
                if (students == null)
                {
                    students = new List<Student>();
                }
                return students;
            }
        }

        [XmlArray("students")]
        [XmlArrayItem("student")]
        public List<Student> StudentsToExport
        {
            get { return students; }
        }


        [XmlIgnore]
        public List<Guardian> Guardians
        {
            get
            {
                if (guardians == null)
                {
                    guardians = new List<Guardian>();
                }
                return guardians;
            }
        }

        [XmlArrayItem("guardian")]
        [XmlArray("guardians")]
        public List<Guardian> GuardiansToExport
        {
            get { return guardians; }
        }

        [XmlIgnore]
        public List<Subject> Subjects
        {
            get
            {
                if (subjects == null)
                {
                    subjects = new List<Subject>();
                }
                return subjects;
            }
        }

        [XmlArray("subjects")]
        [XmlArrayItem("subject")]
        public List<Subject> SubjectsToExport
        {
            get { return subjects; }
        }


        [XmlIgnore]
        public List<Teacher> Teachers
        {
            get
            {
                if (teachers == null)
                {
                    teachers = new List<Teacher>();
                }
                return teachers;
            }
        }

        [XmlArrayItem("teacher")]
        [XmlArray("teachers")]
        public List<Teacher> TeachersToExport
        {
            get { return teachers; }
        }

        [XmlIgnore]
        public List<Room> Rooms
        {
            get
            {
                if (rooms == null)
                {
                    rooms = new List<Room>();
                }
                return rooms;
            }
        }

        [XmlArray("rooms")]
        [XmlArrayItem("room")]
        public List<Room> RoomsToExport
        {
            get { return rooms; }
        }

        [XmlIgnore]
        public List<Timetable> Timetables
        {
            get
            {
                if (timetables == null)
                {
                    timetables = new List<Timetable>();
                }
                return timetables;
            }
        }

        [XmlArray("timetables")]
        [XmlArrayItem("timetable")]
        public List<Timetable> TimetablesToExport
        {
            get { return timetables; }
        }

        /// <summary>
        /// Maps the words tak and nie, compared after lower-casing, to true and false; empty text
        /// and any other word give null, so a caller can tell an unknown value apart from false.
        /// For example "TAK" becomes "tak" and yields true, while "yes" yields null. A null
        /// argument passes the empty check and reaches ToLower, which throws.
        /// </summary>
        public static bool? ConvertStringToBool(string text)
        {
            bool? b = null;
            if (text != string.Empty)
            {
                if (string.Compare(text.ToLower(), "tak") == 0)
                {
                    b = true;
                }
                else if (string.Compare(text.ToLower(), "nie") == 0)
                {
                    b = false;
                }
            }
            return b;
        }

        public void ExportToXML(string fileName)
        {
            // The timestamp is set just before serializing, so the created attribute records the
            // export time rather than the construction time.
            created = DateTime.Now;
            RegistryImport.CommonLib.CryptoSerializer<Data>.SerializeToXML(this, fileName);
        }

        /// <summary>
        /// Only lists that already exist are emptied and they stay non-null, so after Clear they
        /// are written as empty array elements while lists never created are still omitted.
        /// </summary>
        public void Clear()
        {
            if (schools != null)
            {
                schools.Clear();
            }
            if (groups != null)
            {
                groups.Clear();
            }
            if (students != null)
            {
                students.Clear();
            }
            if (guardians != null)
            {
                guardians.Clear();
            }
            if (subjects != null)
            {
                subjects.Clear();
            }
            if (teachers != null)
            {
                teachers.Clear();
            }
            if (rooms != null)
            {
                rooms.Clear();
            }
            if (timetables != null)
            {
                timetables.Clear();
            }
        }
    }
}
