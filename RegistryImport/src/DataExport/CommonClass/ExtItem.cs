namespace RegistryImport.DataExport.CommonClass
{
    using System.Xml.Serialization;

    /// <summary>
    /// Class for import
    /// </summary>
    public class ExtItem : SimpleItem
    {
        /// <summary>
        /// Edu unique id
        /// </summary>
        private int? eduid;

        /// <summary>
        /// Constructor (Initial values)
        /// </summary>
        public ExtItem()
        {
            eduid = null;
        }

        /// <summary>
        /// Gets eduid
        /// </summary>
        [XmlIgnore]
        public int? Eduid
        {
            get { return eduid; }
            set { eduid = value; }
        }

        /// <summary>
        /// Gets eduid as string
        /// </summary>
        [XmlAttribute("eduid")]
        public string EduidAsString
        {
            get
            {
                // A null eduid leaves the attribute out. When read back, an empty string becomes
                // null and non-numeric text throws.
                if (eduid == null) return null;
                else return eduid.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    eduid = null;
                }
                else
                {
                    eduid = int.Parse(value);
                }
            }
        }
    }
}
