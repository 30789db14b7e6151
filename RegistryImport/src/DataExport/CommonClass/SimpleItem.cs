namespace RegistryImport.DataExport.CommonClass
{
    using System.Xml.Serialization;

    /// <summary>
    /// Class for import
    /// </summary>
    public class SimpleItem
    {
        /// <summary>
        /// Export id
        /// </summary>
        private int? id;

        /// <summary>
        /// Stores the external identifier
        /// </summary>
        private string extId;

        /// <summary>
        /// Stores the name
        /// </summary>
        private string name;

        /// <summary>
        /// Stores the Id
        /// </summary>
        [XmlIgnore]
        public int? Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Gets or sets the external Id.
        /// </summary>
        [XmlIgnore]
        public string ExtId
        {
            get
            {
                return extId;
            }

            set
            {
                extId = value;
            }
        }

        /// <summary>
        /// Gets id as string
        /// </summary>
        [XmlAttribute("id")]
        public string IdAsString
        {
            get
            {
                // A null id leaves the attribute out of the XML output, since the serializer skips
                // null attribute values.
                if (id == null) return null;
                else return id.ToString();
            }
            set
            {
                // An empty or missing attribute maps back to null, not to 0. A non-numeric value
                // makes int.Parse throw a FormatException.
                if (string.IsNullOrEmpty(value))
                {
                    id = null;
                }
                else
                {
                    id = int.Parse(value);
                }
            }
        }

        /// <summary>
        /// Stores the name
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Overridden of the <see cref="object.ToString" />. Returns the name.
        /// </summary>
        /// <returns>Return the name</returns>
        public override string ToString()
        {
            // May return null when no name is set.
            return name;
        }
    }
}
