/*
 * Holds one school's descriptive data and shapes it for XmlSerializer as a single school element
 * made only of attributes. Typed values such as the nullable number, the three enums and the
 * parent Group are marked XmlIgnore. They reach the XML through string companion properties whose
 * getters build the attribute text, returning null when the value is unset so no attribute is
 * written. Those companions have empty setters, so reading XML back leaves the typed values unset.
 * The static converters turn Polish text labels into the enums and yield null for anything they do
 * not match.
 */
using System;
using System.Xml.Serialization;
using RegistryImport.DataExport;
using RegistryImport.DataExport.CommonClass;
using RegistryImport.DataExport.Interfaces;

namespace RegistryImport.DataExport
{
    /// <summary>
    /// Element name used when a School is serialized as the root object.
    /// </summary>
    [XmlRoot("school")]
    public class School : SimpleItem, IInstitution
    {
        // (optional) An alternate place name used to describe the place.
        private string extName;

        // (optional) Number of school or boarding school.
        private int? number;

        // (optional) Abbreviated place name.
        private string abbr;

        // (optional) An alternate abbreviated place name used to describe the place.
        private string extAbbr;

        // (optional) Type of school.
        private SchoolType? type;

        // (optional) Patron.
        private string patron;

        // (optional) A code assigned to the unit by the REGON registry.
        private string regon;

        // (optional) School students category.
        private SchoolStudentsCategory? studentsCategory;

        // (optional) Authority.
        private SchoolAuthority? authority;

        //(optional) School complex name.
        private string complexName;

        // (optional) Unit address.
        private Address address;

        // (optional) parent group.
        private Group group;

        //Properties*************************************************
        [XmlAttribute("ext_name")]
        public string ExtName
        {
            get { return extName; }
            set { extName = value; }
        }
        
        /// <summary>
        /// XmlSerializer cannot write a nullable int as an attribute, so this typed value stays out
        /// of the XML and NumberAsString carries it instead.
        /// </summary>
        [XmlIgnore]
        public int? Number
        {
            get { return number; }
            set { number = value; }
        }

        /// <summary>
        /// Writes Number as text, e.g. 12 gives "12", and a null Number leaves the number attribute
        /// out. The empty setter is there because XmlSerializer only handles public read-write
        /// properties, and it discards any incoming value.
        /// </summary>
        [XmlAttribute("number")]
        public string NumberAsString
        {
            get {
                if (number == null)
                    return null;
                else
                    return number.ToString();
            }
            set { }
        }

        /// <summary>
        /// Emits the parent Group's Id as text so the link survives as a flat group_id attribute.
        /// With no Group set the attribute is left out, and like the other companions the setter
        /// ignores input.
        /// </summary>
        [XmlAttribute("group_id")]
        public string GroupIdAsString
        {
            get {
                if (this.Group == null)
                    return null;
                else
                    return this.Group.Id.ToString();
            }
            set { }
        }

        [XmlAttribute("abbr")]
        public string Abbr
        {
            get { return abbr; }
            set { abbr = value; }
        }
        
        [XmlAttribute("ext_abbr")]
        public string ExtAbbr
        {
            get { return extAbbr; }
            set { extAbbr = value; }
        }
        
        [XmlIgnore]
        public SchoolType? Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Passes Type to the ToDescription extension for the attribute text, and a null Type omits
        /// the type attribute.
        /// </summary>
        [XmlAttribute("type")]
        public string TypeAsString
        {
            get {
                if (type == null)
                    return null;
                else
                    return type.ToDescription();
            }
            set { }
        }

        [XmlAttribute("patron")]
        public string Patron
        {
            get { return patron; }
            set { patron = value; }
        }

        [XmlAttribute("regon")]
        public string Regon
        {
            get { return regon; }
            set { regon = value; }
        }
        
        [XmlIgnore]
        public SchoolStudentsCategory? StudentsCategory
        {
            get { return studentsCategory; }
            set { studentsCategory = value; }
        }

        [XmlAttribute("students_category")]
        public string StudentsCategoryAsString
        {
            // Follows the same pattern for the student category: null omits students_category, and
            // any other value goes through ToDescription.
            get {
                if (studentsCategory == null)
                    return null;
                else
                    return studentsCategory.ToDescription();
            }
            set { }
        }

        [XmlIgnore]
        public SchoolAuthority? Authority
        {
            get { return authority; }
            set { authority = value; }
        }

        [XmlAttribute("authority")]
        public string AuthorityAsString
        {
            // Follows the same pattern for authority, and a null value omits the authority
            // attribute.
            get {
                if (authority == null)
                    return null;
                else
                    return authority.ToDescription();
            }
            set { }
        }

        [XmlAttribute("complex_name")]
        public string ComplexName
        {
            get { return complexName; }
            set { complexName = value; }
        }
        
        [XmlIgnore]
        public Address Address
        {
            // Creates an empty Address on first read, so this getter never returns null.
            get {
                if (address == null)
                    address = new Address();
                return address;
            }
            set { address = value; }
        }
        /// <summary>
        /// Only this Group's Id reaches the XML, through GroupIdAsString, and the object itself is
        /// not written.
        /// </summary>
        [XmlIgnore]
        public Group Group
        {
            get { return group; }
            set { group = value; }
        }

        /// <summary>
        /// Flattens the address's City into a city attribute. Reading goes through the Address
        /// getter, so a School that had no Address gets an empty one created.
        /// </summary>
        [XmlAttribute("city")]
        public string City
        {
            get {
                string result = null;
                if(this.Address != null)
                    result = this.Address.City;
                return result;
            }
            // Writing also goes through the Address getter, so setting City on a new School
            // creates the Address first instead of failing on null.
            set { this.Address.City = value; }
        }


        //Class Methods*************************************************
        public static SchoolType? ConvertStringToSchoolType(string text)
        {
            SchoolType? result = null;
            // Empty text skips the switch. Other text is lower-cased with the current culture and
            // must equal one of five labels exactly, e.g. "Gimnazjum" gives Gymnasium. Unmatched
            // text gives null, and so does every SchoolType beyond these five. A null argument
            // passes this check and throws at ToLower.
            if (text != String.Empty)
            {
                switch (text.ToLower())
                {
                    case "przedszkole":
                        result = SchoolType.Kindergarten;
                        break;
                    case "podstawowa":
                        result = SchoolType.PrimarySchool;
                        break;
                    case "gimnazjum":
                        result = SchoolType.Gymnasium;
                        break;
                    case "ponadgimnazjalna":
                        result = SchoolType.ExtGymnasium;
                        break;
                    case "policealna":
                        result = SchoolType.ExtHighSchool;
                        break;
                }
            }
            return result;
        }

        public static SchoolStudentsCategory? ConvertStringToSchoolStudentsCategory(string text)
        {
            SchoolStudentsCategory? result = null;
            // Matches the two category labels after lower-casing, slash and Polish letters
            // included, e.g. "Dorośli" gives Adults. Empty or unmatched text gives null, and null
            // text throws at ToLower.
            if (text != String.Empty)
            {
                switch (text.ToLower())
                {
                    case "dzieci/młodzież":
                        result = SchoolStudentsCategory.YoungPeople;
                        break;
                    case "dorośli":
                        result = SchoolStudentsCategory.Adults;
                        break;
                }
            }
            return result;
        }

        public static SchoolAuthority? ConvertStringToSchoolAuthority(string text)
        {
            SchoolAuthority? result = null;
            if (text != String.Empty)
            {
                // Labels must match exactly after lower-casing, including the "upr." abbreviation
                // and single spaces. For example, "Publiczna" gives Public, while extra spaces
                // give null.
                switch (text.ToLower())
                {
                    case "publiczna":
                        result = SchoolAuthority.Public;
                        break;
                    case "niepubliczna z upr. publicznej":
                        result = SchoolAuthority.NonPublicWithPublicAuth;
                        break;
                    case "niepubliczna bez upr. publicznej":
                        result = SchoolAuthority.NonPublicWithoutPublicAuth;
                        break;
                }
            }
            return result;
        }
    }
}
