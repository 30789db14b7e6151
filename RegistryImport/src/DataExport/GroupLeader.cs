namespace RegistryImport.DataExport
{
    using System.Xml.Serialization;

    /// <summary>
    /// Group leader
    /// </summary>
    public class GroupLeader
    {
        /// <summary>
        /// Leader
        /// </summary>
        private Teacher leader;

        /// <summary>
        /// Gets or sets teacher.
        /// </summary>
        [XmlIgnore]
        public Teacher Leader
        {
            get
            {
                return leader;
            }

            set
            {
                leader = value;
            }
        }

        /// <summary>
        /// Gets or sets teacher id.
        /// </summary>
        [XmlAttribute("id")]
        public string LeaderIdAsString
        {
            get
            {
                // The id is written to XML only through this property. The setter does nothing, so
                // deserializing never restores the teacher link.
                if (leader == null) return null;
                else return leader.Id.ToString();
            }
            set
            {
            }
        }
    }
}
