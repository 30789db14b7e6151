namespace RegistryImport.CommonLib.DataSaver
{
    /// <summary>
    /// CSV file serializer for Excel
    /// </summary>
    public class CSVExcelFileSerializer : CSVFileSerializer
    {
        /// <summary>
        /// Initializes a new instance of the CSVExcelFileSerializer class.
        /// </summary>
        public CSVExcelFileSerializer()
            : base()
        {
            // A semicolon instead of a comma, the separator Excel expects under regional settings
            // that use a comma as the decimal mark; values stay quoted.
            this.DataSeparator = @";";
        }
    }
}
