using System.Collections.Generic;
using RegistryImport.DataExport;
using RegistryImport.DataExport.Interfaces;

namespace RegistryImport.DataImport.LoginAlgorithm
{
    /// <summary>
    /// The persons list may be omitted, in which case it is null. Implementations must handle null
    /// and must not assume earlier logins are available.
    /// </summary>
    public interface ILoginAlgorithm
    {
        /// <summary>
        /// Create a new login for a person.
        /// </summary>
        /// <param name="personData">Data of the person for whom we create a new login.</param>
        /// <param name="personInstitution">Data of the institution to which belongs the person.</param>
        /// <param name="persons">Collection of published students.</param>
        string Create(Student personData, IInstitution personInstitution, List<Student> persons = null);
    }
}
