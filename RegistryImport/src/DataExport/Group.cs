namespace RegistryImport.DataExport
{
    using RegistryImport.DataExport.CommonClass;
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Group item
    /// </summary>
    [XmlRoot("group")]
    public class Group : ExtItem
    {
        /// <summary>
        /// Group type
        /// </summary>
        private GroupType? type;

        /// <summary>
        /// School year
        /// </summary>
        private int? schoolYear;

        /// <summary>
        /// Profile
        /// </summary>
        private string profile;

        /// <summary>
        /// Attribute
        /// </summary>
        private string attr;

        /// <summary>
        /// Parent group
        /// </summary>
        private Group parent;

        /// <summary>
        /// School which this group belong
        /// </summary>
        private School school;

        /// <summary>
        /// List of children
        /// </summary>
        private List<Group> children;

        /// <summary>
        /// List of group leaders
        /// </summary>
        private List<GroupLeader> leaders;

        /// <summary>
        /// Gets or sets type.
        /// </summary>
        [XmlIgnore]
        public GroupType? Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Gets type.
        /// </summary>
        [XmlAttribute("type")]
        public string TypeAsString
        {
            get
            {
                // The type is written to XML through its description text. The setter does
                // nothing, so the type is not read back when deserializing.
                return type.ToDescription();
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets school year.
        /// </summary>
        [XmlIgnore]
        public int? SchoolYear
        {
            get
            {
                return this.schoolYear;
            }

            set
            {
                this.schoolYear = value;
            }
        }

        /// <summary>
        /// Gets school year.
        /// </summary>
        [XmlAttribute("school_year")]
        public string SchoolYearAsString
        {
            get
            {
                // Like the other AsString pairs, null means the attribute is left out, and an
                // empty value is read back as null.
                if (schoolYear == null) return null;
                else return schoolYear.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    schoolYear = null;
                }
                else
                {
                    schoolYear = int.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets profile.
        /// </summary>
        [XmlAttribute("profile")]
        public string Profile
        {
            get
            {
                return this.profile;
            }

            set
            {
                this.profile = value;
            }
        }

        /// <summary>
        /// Gets or sets attribute.
        /// </summary>
        [XmlAttribute("attr")]
        public string Attr
        {
            get
            {
                return this.attr;
            }

            set
            {
                this.attr = value;
            }
        }

        /// <summary>
        /// Gets or sets school.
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
        /// Gets school id.
        /// </summary>
        [XmlAttribute("school_id")]
        public string SchoolIdAsString
        {
            get
            {
                // Only the school id is written, and the setter does nothing, so the school link
                // is rebuilt by the code that builds the groups, not by deserialization.
                if (school == null) return null;
                else return school.Id.ToString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets children.
        /// </summary>
        [XmlIgnore]
        public List<Group> Children
        {
            // Created on first access, so callers never see null; there is no setter because
            // children are added only through Parent.
            get
            {
                if (children == null)
                {
                    children = new List<Group>();
                }

                return children;
            }
        }

        /// <summary>
        /// Gets or sets leaders.
        /// </summary>
        [XmlIgnore]
        public List<GroupLeader> Leaders
        {
            get
            {
                if (leaders == null)
                {
                    leaders = new List<GroupLeader>();
                }

                return leaders;
            }
        }

        /// <summary>
        /// Gets leaders.
        /// </summary>
        [XmlArrayItem("bind_leader")]
        [XmlArray("group_leaders")]
        public List<GroupLeader> LeadersToExport
        {
            // Returns the raw field, so an untouched leader list stays null and no empty
            // group_leaders element is written; reading Leaders first creates an empty list.
            get
            {
                return leaders;
            }
        }

        /// <summary>
        /// Gets or sets parent group.
        /// </summary>
        [XmlIgnore]
        public Group Parent
        {
            get
            {
                return parent;
            }

            // Setting a parent also adds this group to the parent's children. Setting it twice
            // adds it twice, and changing the parent does not remove the group from the old
            // parent's list.
            set
            {
                parent = value;

                if (value != null)
                {
                    value.Children.Add(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets parent group as string.
        /// </summary>
        [XmlAttribute("parent_id")]
        public string ParentIdAsString
        {
            get
            {
                // Only the parent id is written. The setter does nothing, so the hierarchy is not
                // rebuilt when the XML is read back.
                if (parent == null) return null;
                else return parent.Id.ToString();
            }
            set
            {
            }
        }
    }
}
