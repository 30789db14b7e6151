/*
 * Names the two login creation strategies a caller can select.
 */
using System.Xml.Serialization;
using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataImport.LoginAlgorithm
{
    public enum LoginCreationAlgorithm
    {
        Fronter,
        NameAndSurname
    }

}
