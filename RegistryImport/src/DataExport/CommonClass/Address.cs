/*
 * Holds a postal address as ten independent string properties, each a plain get/set over its own
 * private field with no checks or conversions.
 */
namespace RegistryImport.DataExport.CommonClass
{
    /// <summary>
    /// No part is derived from or checked against another, so for example PostCode and City can
    /// disagree, and any part can be left unset; callers must fill every part they later read.
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Each backing field stays null until its property is assigned.
        /// </summary>
        private string street;
        private string houseNumber;
        private string flatNumber;
        private string postCode;
        private string postOffice;
        private string city;
        private string community;
        private string district;
        private string province;
        private string country;

        public string Street
        {
            get { return street; }
            set { street = value; }
        }

        public string HouseNumber
        {
            get { return houseNumber; }
            set { houseNumber = value; }
        }

        public string FlatNumber
        {
            get { return flatNumber; }
            set { flatNumber = value; }
        }

        public string PostCode
        {
            get { return postCode; }
            set { postCode = value; }
        }

        public string PostOffice
        {
            get { return postOffice; }
            set { postOffice = value; }
        }

        public string City
        {
            get { return city; }
            set { city = value; }
        }

        public string Community
        {
            get { return community; }
            set { community = value; }
        }

        public string District
        {
            get { return district; }
            set { district = value; }
        }

        public string Province
        {
            get { return province; }
            set { province = value; }
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }
    }
}
