/*
 * Person fields shared by implementers, each mapped to an XmlAttribute name such as name, surname
 * or pesel.
 */
using System.Xml.Serialization;

namespace RegistryImport.DataExport.Interfaces
{
    public interface IPerson
    {
        /// <summary>
        /// Name (first name) of a teacher | student
        /// </summary>
        [XmlAttribute("name")]
        string Name { get; set; }

        [XmlAttribute("second_name")]
        string SecondName { get; set; }

        [XmlAttribute("surname")]
        string Surname { get; set; }

        [XmlAttribute("login")]
        string Login { get; set; }

        /// <summary>
        /// Pesel is a nullable long, so a person may have none.
        /// </summary>
        [XmlAttribute("pesel")]
        long? Pesel { get; set; }
    }
}
