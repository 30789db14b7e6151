/*
 * School types, each tagged with a distinct Description code of one to three letters, which School
 * writes as its type attribute. Only the first five members can come from
 * School.ConvertStringToSchoolType. The rest, from SchoolComplex to Nursery, must be assigned
 * directly.
 */
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    public enum SchoolType : int
    {
        [Description("K")]
        Kindergarten,
        [Description("PS")]
        PrimarySchool,
        [Description("G")]
        Gymnasium,
        [Description("EG")]
        ExtGymnasium,
        [Description("EH")]
        ExtHighSchool,
        [Description("SC")]
        SchoolComplex,
        [Description("H")]
        HighSchool,
        [Description("PH")]
        ProfiledHighSchool,
        [Description("CH")]
        ComplementedHighSchool,
        [Description("S")]
        SpecialSchool,
        [Description("TH")]
        TechnicalHighSchool,
        [Description("CTH")]
        ComplementedTechnicalHighSchool,
        [Description("T")]
        TradeSchool,
        [Description("N")]
        Nursery
    }
}
