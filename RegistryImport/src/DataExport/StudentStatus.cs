/*
 * Four student statuses, each tagged with a distinct one-letter Description code.
 */
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    public enum StudentStatus : int
    {
        [Description("S")]
        Pupil,
        [Description("G")]
        Graduate,
        [Description("T")]
        Transferred,
        [Description("D")]
        Deleted
    }
}
