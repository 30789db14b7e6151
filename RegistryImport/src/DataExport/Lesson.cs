/*
 * Holds one lesson in a form that XmlSerializer can write and read. The typed properties are
 * marked XmlIgnore, and each has a string or short twin that carries it as an XML attribute: the
 * day as a number from 0 to 6, the start and end as HH:mm:ss times, and the room, group, teacher
 * and subject as their Id text. The Id twins drop whatever is read back, so deserializing restores
 * the day, number and times but leaves all four related objects null.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;

namespace RegistryImport.DataExport
{
    /// <summary>
    /// Names the root element only when a Lesson is serialized on its own.
    /// </summary>
    [XmlRootAttribute("lesson")]
    public class Lesson
    {
        /// <summary>
        /// The Monday default keeps DayAsShort and DayAsString working on a new instance. Both of
        /// them read day.Value, so they throw InvalidOperationException once day is null.
        /// </summary>
        private DayOfWeek? day = DayOfWeek.Monday;
        private int number = 1;
        /// <summary>
        /// The default times are parsed with the invariant culture so the machine's date order
        /// can't change them. Only the time of day reaches the XML, as "08:00:00" and "08:45:00".
        /// </summary>
        private DateTime? startTime = DateTime.Parse("08/08/2011 08:00:00", CultureInfo.InvariantCulture);
        private DateTime? endTime = DateTime.Parse("08/08/2011 08:45:00", CultureInfo.InvariantCulture);
        private Room room;
        private Group group;
        private Teacher teacher;
        private Subject subject;
        private string description;

        [XmlIgnore]
        public DayOfWeek? Day
        {
            get
            {
                return this.day;
            }
            set
            {
                this.day = value;
            }
        }

        [XmlAttribute("day")]
        public short DayAsShort
        {
            get
            {
                // This casts the DayOfWeek numbering, where Sunday is 0 and Saturday is 6, so
                // Monday is written as "1".
                return (short)this.day.Value;
            }
            set
            {
                // An out-of-range value such as 7 or -1 clears the day instead of failing. The
                // next serialization then throws in the getter above.
                if (value >= 0 && value <= 6)
                {
                    this.day = (DayOfWeek)value;
                }
                else
                {
                    this.day = null;
                }
            }
        }

        [XmlIgnore]
        public string DayAsString
        {
            get
            {
                // The name follows the current culture, so the same day gives different text on
                // differently configured machines.
                return DateTimeFormatInfo.CurrentInfo.GetDayName(this.day.Value);
            }
        }

        [XmlAttribute("number")]
        public int Number
        {
            get
            {
                return this.number;
            }
            set
            {
                this.number = value;
            }
        }

        [XmlIgnore]
        public DateTime? StartTime
        {
            get
            {
                return this.startTime;
            }
            set
            {
                this.startTime = value;
            }
        }

        [XmlAttribute("start_time")]
        public string StartTimeAsString
        {
            get
            {
                // Written as an xsd:time, the form the setter reads. This throws while StartTime
                // is null.
                return this.startTime.Value.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            }
            set
            {
                // XmlSerializer calls this setter only when the attribute is present, so an empty
                // value is the only way to clear the time from XML.
                if (string.IsNullOrEmpty(value))
                {
                    this.startTime = null;
                }
                else
                {
                    // A time-only string such as "08:00:00" is parsed onto today's date. Text that
                    // can't be parsed throws FormatException.
                    this.startTime = DateTime.Parse(value, CultureInfo.InvariantCulture);
                }
            }
        }

        [XmlIgnore]
        public DateTime? EndTime
        {
            get
            {
                return this.endTime;
            }
            set
            {
                this.endTime = value;
            }
        }

        [XmlAttribute("end_time")]
        public string EndTimeAsString
        {
            get
            {
                // Same rule as StartTimeAsString: an xsd:time, and it throws while EndTime is
                // null.
                return this.endTime.Value.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    this.endTime = null;
                }
                else
                {
                    this.endTime = DateTime.Parse(value, CultureInfo.InvariantCulture);
                }
            }
        }

        [XmlIgnore]
        public Room Room
        {
            get
            {
                return this.room;
            }
            set
            {
                this.room = value;
            }
        }

        [XmlAttribute("room_id")]
        public string RoomIdAsString
        {
            get 
            {
                // Returning null leaves the room_id attribute out of the XML altogether. The same
                // holds for the other three Id attributes below.
                if (this.room == null)
                {
                    return null;
                }
                else
                { 
                    return this.room.Id.ToString();
                }
            }
            // The empty setter exists because XmlSerializer handles only properties it can both
            // read and write. The Id read back is thrown away, and Room is left unset.
            set 
            {
            }
        }

        [XmlIgnore]
        public Group Group
        {
            get
            {
                return this.group;
            }
            set
            {
                this.group = value;
            }
        }

        [XmlAttribute("group_id")]
        public string GroupIdAsString
        {
            get 
            {
                if (this.group == null)
                {
                    return null;
                }
                else
                {
                    return this.group.Id.ToString();
                }
            }
            set 
            {
            }
        }

        [XmlIgnore]
        public Teacher Teacher
        {
            get
            {
                return this.teacher;
            }
            set
            {
                this.teacher = value;
            }
        }

        [XmlAttribute("teacher_id")]
        public string TeacherIdAsString
        {
            get 
            {
                if (this.teacher == null)
                {
                    return null;
                }
                else
                {
                    return this.teacher.Id.ToString();
                }
            }
            set 
            {
            }
        }

        [XmlIgnore]
        public Subject Subject
        {
            get
            {
                return this.subject;
            }
            set
            {
                this.subject = value;
            }
        }

        [XmlAttribute("subject_id")]
        public string SubjectIdAsString
        {
            get 
            {
                if (this.subject == null)
                {
                    return null;
                }
                else
                {
                    return this.subject.Id.ToString();
                }
            }
            set 
            {
            }
        }

        [XmlIgnore]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }
    }
}
