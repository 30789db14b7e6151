using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace RegistryImport.DataExport
{
    /// <summary>
    /// Class for making easy exchange data, about teacher.
    /// </summary>
    [XmlRootAttribute("teacher")]
    public class Teacher : Person
    {
        #region Teachers features
        /// <summary>
        /// Teacher code.
        /// </summary>
        private String code;
        #endregion

        #region School
        /// <summary>
        /// School of the teacher.
        /// </summary>
        private School school;
        #endregion

        /// <summary>
        /// List of <see cref="TeacherGroup" /> related with teacher.
        /// </summary>
        private List<TeacherGroup> groups;

        #region Construktor.
        /// <summary>
        /// Initialize a new instance of the <see cref="Teacher" /> class.
        /// </summary>
        public Teacher()
            : base()
        {
            // groups stays null until Groups is first read. Until then GroupsToExport returns null
            // and no teacher_groups element is written.
            code = null;
            groups = null;
        }
        #endregion

        #region Fileds - Teachers features.

        /// <summary>
        /// Get teacher code.
        /// </summary>
        [XmlAttribute("code")]
        public String Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
            }
        }

        #endregion

        #region Fields - School

        /// <summary>
        /// Get or set school of the teacher.
        /// </summary>
        [XmlIgnore]
        public School School
        {
            get
            {
                return school;
            }
            set
            {
                school = value;
            }
        }

        /// <summary>
        /// Get school id.
        /// Only for output, discard on reading data.
        /// </summary>
        [XmlAttribute("school_id")]
        public String SchoolIdAsString
        {
            // Written as school_id. It is null when there is no school, so the attribute is then
            // omitted.
            get
            {
                if (school == null)
                {
                    return null;
                }
                else
                {
                    return school.Id.ToString();
                }
            }
            // XmlSerializer needs a setter to include this property. The value read back is
            // discarded, so School stays null after deserialization.
            set
            {
                // Do nothing.
            }
        }
        #endregion

        #region Fields - Groups - Whole
        /// <summary>
        /// Get list or <see cref="TeacherGroup"/> with subject and group attached.
        /// </summary>
        [XmlIgnore]
        public List<TeacherGroup> Groups
        {
            // Creates the list on first access. Once this has been read, export writes a
            // teacher_groups element even if the list is empty.
            get
            {
                if (groups == null)
                {
                    groups = new List<TeacherGroup>();
                }
                return groups;
            }
        }

        /// <summary>
        /// Get list or <see cref="TeacherGroup"/> as array item.
        /// </summary>
        [XmlArrayItem("teaching")]
        [XmlArray("teacher_groups")]
        public List<TeacherGroup> GroupsToExport
        {
            // Returns the field as it is, without creating it, so the output depends on whether
            // Groups was ever read.
            get
            {
                return groups;
            }
        }
        #endregion
    }
}
