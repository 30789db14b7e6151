/*
 * Two guardian kinships, Father and Mother, each with a one-letter Description code.
 */
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    public enum GuardianKinship : int
    {
        [Description("F")]
        Father,
        [Description("M")]
        Mother
    }
}
