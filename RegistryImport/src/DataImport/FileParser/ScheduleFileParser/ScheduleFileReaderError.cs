/*
 * Schedule reader errors as single bits: 1 << 11 = 2048 and 1 << 12 = 4096.
 */
namespace RegistryImport.DataImport.FileParser.ScheduleFileParser
{
    public enum ScheduleFileReaderError : int
    {
        SOURCE_FOLDER_DOESNT_EXISTS = 1 << 11,
        SOURCE_FILES_DOESNT_EXISTS = 1 << 12
    }
}
