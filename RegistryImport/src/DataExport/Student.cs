namespace RegistryImport.DataExport
{
    using RegistryImport.DataExport.CommonClass;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml.Serialization;

    /// <summary>
    /// Student
    /// </summary>
    [XmlRoot("student")]
    public class Student : Person
    {
        /// <summary>
        /// Person family name
        /// </summary>
        private string familyName;

        /// <summary>
        /// Date of birth
        /// </summary>
        private DateTime? birthDate;

        /// <summary>
        /// Place of birth
        /// </summary>
        private string birthPlace;

        /// <summary>
        /// Province of birthplace
        /// </summary>
        private string birthProvince;

        /// <summary>
        /// Country of birthplace
        /// </summary>
        private string birthCountry;

        /// <summary>
        /// Polish nationality
        /// </summary>
        private bool? polishNationality;

        /// <summary>
        /// Countries of europe union nationality
        /// </summary>
        private bool? eurNationality;

        /// <summary>
        /// Student book number
        /// </summary>
        private int? studentBookNumber;

        /// <summary>
        /// Orphan
        /// </summary>
        private bool? orphan;

        /// <summary>
        /// Foster family
        /// </summary>
        private bool? fosterFamily;

        /// <summary>
        /// Shool which student belongs
        /// </summary>
        private School school;

        /// <summary>
        /// List of groups which student belongs
        /// </summary>
        private List<StudentGroup> groups;

        /// <summary>
        /// Gets or sets person family name.
        /// </summary>
        [XmlAttribute("family_name")]
        public string FamilyName
        {
            get
            {
                return this.familyName;
            }

            set
            {
                this.familyName = value;
            }
        }

        /// <summary>
        /// Gets or sets student login.
        /// </summary>
        [XmlAttribute("login")]
        public override string Login
        {
            get
            {
                // Overridden only to repeat the login attribute on Student; it behaves the same as
                // in Person.
                return base.Login;
            }

            set
            {
                base.Login = value;
            }
        }

        /// <summary>
        /// Gets or sets birth date.
        /// </summary>
        [XmlIgnore]
        public DateTime? BirthDate
        {
            get
            {
                return this.birthDate;
            }

            set
            {
                this.birthDate = value;
            }
        }

        /// <summary>
        /// Gets or birth date as string.
        /// </summary>
        [XmlAttribute("birth_date")]
        public string BirthDateAsString
        {
            get
            {
                // Written and read as an xsd:date, whatever the regional settings.
                if (birthDate == null) return null;
                else return birthDate.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    birthDate = null;
                }
                else
                {
                    birthDate = DateTime.Parse(value, CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Gets or sets birth place.
        /// </summary>
        [XmlAttribute("birth_place")]
        public string BirthPlace
        {
            get
            {
                return this.birthPlace;
            }

            set
            {
                this.birthPlace = value;
            }
        }

        /// <summary>
        /// Gets or sets birth province.
        /// </summary>
        [XmlAttribute("birth_province")]
        public string BirthProvince
        {
            get
            {
                return this.birthProvince;
            }

            set
            {
                this.birthProvince = value;
            }
        }

        /// <summary>
        /// Gets or sets birth country.
        /// </summary>
        [XmlAttribute("birth_country")]
        public string BirthCountry
        {
            get
            {
                return this.birthCountry;
            }

            set
            {
                this.birthCountry = value;
            }
        }

        /// <summary>
        /// Gets or sets polish nationality.
        /// </summary>
        [XmlIgnore]
        public bool? PolishNationality
        {
            get
            {
                return this.polishNationality;
            }

            set
            {
                this.polishNationality = value;
            }
        }

        /// <summary>
        /// Gets polish nationality as string.
        /// </summary>
        [XmlAttribute("polish_nationality")]
        public string PolishNationalityAsString
        {
            get
            {
                // Written as lowercase "true" or "false" to match XML boolean form. bool.Parse in
                // the setter accepts either case, and any other text throws.
                if (polishNationality == null) return null;
                else return polishNationality.ToString().ToLower();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    polishNationality = null;
                }
                else
                {
                    polishNationality = bool.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets am eu nationality flag.
        /// </summary>
        [XmlIgnore]
        public bool? EurNationality
        {
            get
            {
                return this.eurNationality;
            }

            set
            {
                this.eurNationality = value;
            }
        }

        /// <summary>
        /// Gets As europe nationality as string.
        /// </summary>
        [XmlAttribute("eu_nationality")]
        public string EurNationalityAsString
        {
            get
            {
                if (eurNationality == null) return null;
                else return eurNationality.ToString().ToLower();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    eurNationality = null;
                }
                else
                {
                    eurNationality = bool.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets student book number.
        /// </summary>
        [XmlIgnore]
        public int? StudentBookNumber
        {
            get
            {
                return this.studentBookNumber;
            }

            set
            {
                this.studentBookNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets student book number.
        /// </summary>
        [XmlAttribute("student_book_number")]
        public string StudentBookNumberAsString
        {
            get
            {
                // A null book number leaves the attribute out. Non-numeric text read back throws.
                if (studentBookNumber == null) return null;
                else return studentBookNumber.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    studentBookNumber = null;
                }
                else
                {
                    studentBookNumber = int.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets orphan flag.
        /// </summary>
        [XmlIgnore]
        public bool? Orphan
        {
            get
            {
                return this.orphan;
            }

            set
            {
                this.orphan = value;
            }
        }

        /// <summary>
        /// Gets as orphan as string.
        /// </summary>
        [XmlAttribute("orphan")]
        public string OrphanAsString
        {
            get
            {
                if (orphan == null) return null;
                else return orphan.ToString().ToLower();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    orphan = null;
                }
                else
                {
                    orphan = bool.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets foster family flag.
        /// </summary>
        [XmlIgnore]
        public bool? FosterFamily
        {
            get
            {
                return this.fosterFamily;
            }

            set
            {
                this.fosterFamily = value;
            }
        }

        /// <summary>
        /// Gets As foster family as string.
        /// </summary>
        [XmlAttribute("foster_family")]
        public string FosterFamilyAsString
        {
            get
            {
                if (fosterFamily == null) return null;
                else return fosterFamily.ToString().ToLower();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    fosterFamily = null;
                }
                else
                {
                    fosterFamily = bool.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets city.
        /// </summary>
        [XmlAttribute("city")]
        public string City
        {
            get
            {
                // Each address property reads through Address, which creates an empty address on
                // first use. Serializing a student therefore always gives it an Address, even one
                // with only null fields.
                return Address.City;
            }

            set
            {
                Address.City = value;
            }
        }

        /// <summary>
        /// Gets or sets street.
        /// </summary>
        [XmlAttribute("street")]
        public string Street
        {
            get
            {
                return Address.Street;
            }

            set
            {
                Address.Street = value;
            }
        }

        /// <summary>
        /// Gets or sets house number.
        /// </summary>
        [XmlAttribute("house_number")]
        public string HouseNumber
        {
            get
            {
                return Address.HouseNumber;
            }

            set
            {
                Address.HouseNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets flat number.
        /// </summary>
        [XmlAttribute("flat_number")]
        public string FlatNumber
        {
            get
            {
                return Address.FlatNumber;
            }

            set
            {
                Address.FlatNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets post code.
        /// </summary>
        [XmlAttribute("post_code")]
        public string PostCode
        {
            get
            {
                return Address.PostCode;
            }

            set
            {
                Address.PostCode = value;
            }
        }

        /// <summary>
        /// Gets or sets post office.
        /// </summary>
        [XmlAttribute("post_office")]
        public string PostOffice
        {
            get
            {
                return Address.PostOffice;
            }

            set
            {
                Address.PostOffice = value;
            }
        }

        /// <summary>
        /// Gets or sets community.
        /// </summary>
        [XmlAttribute("community")]
        public string Community
        {
            get
            {
                return Address.Community;
            }

            set
            {
                Address.Community = value;
            }
        }

        /// <summary>
        /// Gets or sets district.
        /// </summary>
        [XmlAttribute("district")]
        public string District
        {
            get
            {
                return Address.District;
            }

            set
            {
                Address.District = value;
            }
        }

        /// <summary>
        /// Gets or sets province.
        /// </summary>
        [XmlAttribute("province")]
        public string Province
        {
            get
            {
                return Address.Province;
            }

            set
            {
                Address.Province = value;
            }
        }

        /// <summary>
        /// Gets or sets country.
        /// </summary>
        [XmlAttribute("country")]
        public string Country
        {
            get
            {
                return Address.Country;
            }

            set
            {
                Address.Country = value;
            }
        }

        /// <summary>
        /// Gets Or sets shool which student belongs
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
                // Only the school id is written. The setter does nothing, so the school link is
                // not restored from XML.
                if (school == null) return null;
                else return school.Id.ToString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets list of groups which student belongs
        /// </summary>
        [XmlIgnore]
        public List<StudentGroup> Groups
        {
            // Created on first access so callers can add to it directly; there is no setter.
            get
            {
                if (groups == null)
                {
                    groups = new List<StudentGroup>();
                }

                return groups;
            }
        }

        /// <summary>
        /// Gets list of groups which student belongs
        /// </summary>
        [XmlArrayItem("bind_group")]
        [XmlArray("student_groups")]
        public List<StudentGroup> GroupsToExport
        {
            // Returns the raw field, so an untouched group list stays null and no empty
            // student_groups element is written.
            get
            {
                return groups;
            }
        }
    }
}
