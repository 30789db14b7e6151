namespace RegistryImport.DataExport
{
    using System.Xml.Serialization;

    /// <summary>
    /// GuardianStudent
    /// </summary>
    public class GuardianStudent
    {
        /// <summary>
        /// Parent student
        /// </summary>
        private Student student;

        /// <summary>
        /// Gets or sets student.
        /// </summary>
        [XmlIgnore]
        public Student Student
        {
            get
            {
                return student;
            }

            set
            {
                student = value;
            }
        }

        /// <summary>
        /// Gets or sets student id.
        /// </summary>
        [XmlAttribute("id")]
        public string StudentIdAsString
        {
            get
            {
                // Only the student id is written. The setter does nothing, so reading the XML back
                // leaves the student unset.
                if (student == null) return null;
                else return student.Id.ToString();
            }
            set
            {
            }
        }
    }
}
