using RegistryImport.DataExport.CommonClass;

namespace RegistryImport.DataExport
{
    /// <summary>
    /// Person sex.
    /// </summary>
    public enum PersonSex
    {
        /// <summary>
        /// Męski.
        /// </summary>
        [Description("M")]
        Male,

        /// <summary>
        /// Damski.
        /// </summary>
        [Description("F")]
        Female
    }
}
