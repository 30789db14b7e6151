using System;

using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    /// <summary>
    /// Container for grouping teacher, subject and group together.
    /// Use's only for export.
    /// </summary>
    [XmlRootAttribute("teaching")]
    public class TeacherGroup
    {
        /// <summary>
        /// Reference to <see cref="Subject" />.
        /// </summary>
        private Subject subject;
        /// <summary>
        /// Reference to <see cref="Group" />.
        /// </summary>
        private Group group;

        #region Constructor.
        /// <summary>
        /// Initialize a new instance of the <see cref="TeacherGroup" /> class.
        /// </summary>
        public TeacherGroup()
        {
            group = null;
            subject = null;
        }
        #endregion

        /// <summary>
        /// Get or set Subject reference. Use in context of parsing data.
        /// </summary>
        [XmlIgnore]
        public Subject Subject
        {
            // Ignored by the serializer. Only the id is written, as subject_id.
            get
            {
                return subject;
            }
            set
            {
                subject = value;
            }
        }

        /// <summary>
        /// Get id of subject. Use only in context of exporting data.
        /// </summary>
        [XmlAttribute("subject_id")]
        public String SubjectIdAsString
        {
            // Output only. It is null without a subject, which omits the attribute.
            get
            {
                if (subject == null)
                {
                    return null;
                }
                else
                {
                    return subject.Id.ToString();
                }
            }
            // Kept only so XmlSerializer treats the property as read/write. Ids read back are
            // dropped, so Subject and Group stay null after deserialization.
            set
            {
                //Do nothig.
            }
        }

        /// <summary>
        /// Get or set group reference. Use in context of parsing data.
        /// </summary>
        [XmlIgnore]
        public Group Group
        {
            get
            {
                return group;
            }
            set
            {
                group = value;
            }
        }

        /// <summary>
        /// Get id of group. Use only in context of exporting data.
        /// </summary>
        [XmlAttribute("group_id")]
        public String GroupIdAsString
        {
            get
            {
                // Same rule as SubjectIdAsString: with no group the group_id attribute is omitted.
                if (group == null)
                {
                    return null;
                }
                else
                {
                    return group.Id.ToString();
                }
            }
            set
            {
                //Do nothig.
            }
        }
    }
}
