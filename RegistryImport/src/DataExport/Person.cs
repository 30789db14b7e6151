namespace RegistryImport.DataExport
{
    using  RegistryImport.DataExport.CommonClass;
    using RegistryImport.DataExport.Interfaces;
    using System;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Person
    /// </summary>
    public class Person : ExtItem, IPerson
    {   
        /// <summary>
        /// Person second name
        /// </summary>
        private string secondName;

        /// <summary>
        /// Person surname
        /// </summary>
        private string surname;

        /// <summary>
        /// Person login
        /// </summary>
        private string login;

        /// <summary>
        /// Person password
        /// </summary>
        private string password;

        /// <summary>
        /// Person email
        /// </summary>
        private string email;

        /// <summary>
        /// Person sex
        /// </summary>
        private PersonSex? sex;

        /// <summary>
        /// Person pesel
        /// </summary>
        private long? pesel;

        /// <summary>
        /// Person phone number
        /// </summary>
        private string phoneNumber;

        /// <summary>
        /// Person address
        /// </summary>
        private Address address;

        /// <summary>
        /// Intializes a new instance of the Person
        /// </summary>
        public Person()
            : base()
        {   
            sex = null;
            pesel = null;
        }

        /// <summary>
        /// Gets or sets person surname.
        /// </summary>
        [XmlAttribute("surname")]
        public string Surname
        {
            get
            {
                return this.surname;
            }

            set
            {
                this.surname = value;
            }
        }

        /// <summary>
        /// Gets or sets person login.
        /// </summary>
        [XmlAttribute("login")]
        public virtual string Login
        {
            get
            {
                return this.login;
            }

            set
            {
                this.login = value;
            }
        }

        /// <summary>
        /// Gets or sets person password.
        /// </summary>
        [XmlAttribute("password")]
        public string Password
        {
            get
            {
                return this.password;
            }

            set
            {
                this.password = value;
            }
        }

        /// <summary>
        /// Gets or sets person email.
        /// </summary>
        [XmlAttribute("email")]
        public string Email
        {
            get
            {
                return this.email;
            }

            set
            {
                this.email = value;
            }
        }

        /// <summary>
        /// Gets or sets person sex.
        /// </summary>
        [XmlIgnore]
        public PersonSex? Sex
        {
            get
            {
                return this.sex;
            }

            set
            {
                this.sex = value;
            }
        }

        /// <summary>
        /// Gets person sex
        /// </summary>
        [XmlAttribute("sex")]
        public string SexCode
        {
            get
            {
                if (sex == null) return null;
                else return sex.ToDescription();
            }
            set
            {
            }
        }

        /// <summary>
        /// Gets or sets the person pesel
        /// </summary>
        [XmlIgnore]
        public long? Pesel
        {
            get
            {
                return pesel;
            }
            set
            {
                // Only positive values of at most 11 digits are stored, a PESEL that starts with
                // 0 included. Anything else, null included, is silently ignored and the old value
                // is kept.
                if (value > 0 && value != null && value.Value.ToString("D11").Length == 11)
                {
                    pesel = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets person pesel as string.
        /// </summary>
        [XmlAttribute("pesel")]
        public string PeselAsString
        {
            get
            {
                if (pesel == null) return null;
                else return pesel.Value.ToString("D11");
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    pesel = null;
                }
                else
                {
                    // Unlike Pesel, this setter does not check the length, so any parseable long
                    // is stored. Non-numeric text throws.
                    pesel = long.Parse(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets phone number.
        /// </summary>
        [XmlAttribute("phone_number")]
        public string PhoneNumber
        {
            get
            {
                return this.phoneNumber;
            }

            set
            {
                this.phoneNumber = value;
            }
        }

        /// <summary>
        /// Gets address.
        /// </summary>
        [XmlIgnore]
        public Address Address
        {
            // Created on first access, so Address is never null. Reading it, as the Student
            // address properties do, always creates one.
            get
            {
                if (address == null)
                {
                    address = new Address();
                }

                return this.address;
            }
        }

        /// <summary>
        /// Gets or sets person second name.
        /// </summary>
        [XmlAttribute("second_name")]
        public string SecondName
        {
            get
            {
                return secondName;
            }

            set
            {
                secondName = value;
            }
        }

        /// <summary>
        /// Convert string representing person sex.
        /// </summary>
        /// <param name="text">Person sex as string</param>
        /// <returns>Person sex</returns>
        public static PersonSex? ConvertStringToPersonSex(string text)
        {
            PersonSex? sex = null;

            // A null text would throw at ToLower, and an empty one gives null.
            if (text != string.Empty)
            {
                // Only the exact words "męska" and "żeńska" match, ignoring case under the current
                // culture; any other text yields null.
                if (String.Compare(text.ToLower(), "męska") == 0)
                {
                    sex = PersonSex.Male;
                }
                else if (String.Compare(text.ToLower(), "żeńska") == 0)
                {
                    sex = PersonSex.Female;
                }
            }

            return sex;
        }

        /// <summary>
        /// Convert person to string
        /// </summary>
        /// <returns>Formatted string</returns>
        public override string ToString()
        {
            // A null name or surname prints as empty, leaving a stray space.
            return string.Format("{0} {1}", Name, surname);
        }
    }
}
