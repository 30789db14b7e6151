using System;
using RegistryImport.DataExport.CommonClass;
using System.Xml.Serialization;

namespace RegistryImport.DataExport
{
    /// <summary>
    /// A null Abbr is left out of the XML instead of being written as an empty abbr attribute.
    /// </summary>
    public class Subject : ExtItem
    {
        /// <summary>
        /// Subject abbreviation.
        /// </summary>
        private String abbr;

        /// <summary>
        /// Get and set subject abbreviation.
        /// </summary>
        [XmlAttribute("abbr")]
        public String Abbr
        {
            get
            {
                return abbr;
            }
            set
            {
                abbr = value;
            }
        }
    }
}
