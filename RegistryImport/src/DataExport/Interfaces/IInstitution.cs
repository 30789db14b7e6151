using System.Xml.Serialization;

namespace RegistryImport.DataExport.Interfaces
{
    /// <summary>
    /// Abbr is the only institution field a login algorithm can read through this interface. School
    /// implements it.
    /// </summary>
    public interface IInstitution
    {
        /// <summary>
        /// (optional) Abbreviated place name.
        /// </summary>
        string Abbr { get; set; }
    }
}
