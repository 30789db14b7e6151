namespace RegistryImport.DataImport.FileParser.ScheduleFileParser
{
    using RegistryImport.DataImport.FileReader;

    /// <summary>
    /// Error codes of ScheduleFileParserV2, each carrying the FileReaderError bit that it means.
    /// </summary>
    public static class FileParserError
    {
        public const int FileXmlFormatInvalid = (int)FileReaderError.PARSE_ERROR;
        public const int FileDataUnrecognized = (int)FileReaderError.UNRECOGNIZED_DATA_IN_INPUT_FILE;
        public const int FileXmlNodeMissed = (int)FileReaderError.DATA_NO_CONNECTIONS;
    }
}
