/*
 * Holds a timetable's date range and lessons for XML serialization as a "timetable" element. Dates
 * are kept as nullable DateTime values and written through string properties as culture-dependent
 * short dates. A missing date yields null, so its attribute is left out.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RegistryImport.DataExport
{
    [XmlRoot("timetable")]
    public class Timetable
    {
        private DateTime? startDate;
        private DateTime? endDate;
        private List<Lesson> lessons;

        [XmlIgnore]
        public DateTime? StartDate {
            get { return startDate; }
            set { startDate = value; }
        }
        [XmlAttribute("start_date")]
        public string StartDateFormated {
            get {
               return startDate.HasValue
                    ? startDate.Value.ToShortDateString()
                    : null;
            }
            // The empty setter makes the property read/write for XmlSerializer, but any value read
            // back from XML is discarded and StartDate stays unchanged.
            set {  }
        }

        [XmlIgnore]
        public DateTime? EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }
        [XmlAttribute("end_date")]
        public string EndDateFormated
        {
            get
            {
                return endDate.HasValue 
                    ? endDate.Value.ToShortDateString() 
                    : null;
            }
            set {  }
        }

        [XmlArray("lessons")]
        [XmlArrayItem("lesson")]
        public List<Lesson> Lessons
        {
            // The list is created on first access, so callers and the serializer can add lessons
            // without a setter.
            get
            {
                if (lessons == null) {
                    lessons = new List<Lesson>();
                }
                return lessons;
            }
        }
    }
}
