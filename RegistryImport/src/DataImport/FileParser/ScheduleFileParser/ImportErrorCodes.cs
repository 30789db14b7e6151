namespace RegistryImport.DataImport.FileParser.ScheduleFileParser
{
    using RegistryImport.DataImport.FileReader;

    /// <summary>
    /// Error codes of ScheduleFileParser. Each carries the FileReaderError or
    /// ScheduleFileReaderError bit that it means, so the reader hands them on unchanged.
    /// </summary>
    public static class ImportErrorCodes
    {
        public const int FILE_STRUCTURE_NOT_SUPPORTED = (int)FileReaderError.FILE_VERSION_UNSUPPORTED;
        public const int ONE_OF_THE_REQUIRED_FILE_NOT_FOUND = (int)ScheduleFileReaderError.SOURCE_FILES_DOESNT_EXISTS;
        public const int SCHEDULES_DIRECTORY_NOT_FOUND = (int)ScheduleFileReaderError.SOURCE_FOLDER_DOESNT_EXISTS;
        public const int EXCEPTION = (int)FileReaderError.PARSE_ERROR;
        public const int TIMETABLE_CELLS_RECOGNITION_ERROR = (int)FileReaderError.UNRECOGNIZED_DATA_IN_INPUT_FILE;
        public const int SCHEDULES_TEACHERS_WITH_WRONG_CONNECTION = (int)FileReaderError.DATA_NO_CONNECTIONS;
    }
}
