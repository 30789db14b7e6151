/*
 * Lists grouping levels from Province down to Profile, each tagged with a one-letter Description
 * code, and no two members share a letter.
 */
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    public enum GroupType : int
    {
        [Description("Z")]
        Province,
        [Description("Y")]
        Community,
        [Description("X")]
        City,
        [Description("T")]
        SchoolComplex,
        [Description("S")]
        School,
        [Description("L")]
        Level,
        [Description("C")]
        Class,
        [Description("G")]
        Group,
        [Description("E")]
        Sex,
        [Description("P")]
        Profile
    }
}
