/*
 * Student categories, young people or adults, whose Description codes School writes as
 * students_category.
 */
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    public enum SchoolStudentsCategory : int
    {
        [Description("Y")]
        YoungPeople,
        [Description("A")]
        Adults
    }
}
