/*
 * Three school authority kinds, each with a one-letter Description code that School writes to its
 * authority attribute.
 */
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    public enum SchoolAuthority : int
    {
        [Description("P")]
        Public,
        [Description("A")]
        NonPublicWithPublicAuth,
        [Description("N")]
        NonPublicWithoutPublicAuth
    }
}
