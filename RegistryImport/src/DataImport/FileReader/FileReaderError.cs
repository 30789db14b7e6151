namespace RegistryImport.DataImport.FileReader
{
    /// <summary>
    /// NO_ERROR is 0 and every other value is a single bit from 1 to 128. For example, PARSE_ERROR
    /// | FILE_CANNOT_READ is 24, so test each bit rather than comparing the whole value.
    /// </summary>
    public enum FileReaderError : int
    {
        /// <summary>
        /// No error.
        /// </summary>
        NO_ERROR = 0,

        /// <summary>
        /// File doesnt exists.
        /// </summary>
        FILE_DOESNT_EXISTS = 1 << 0,

        /// <summary>
        /// File version is unsupported. 
        /// </summary>
        FILE_VERSION_UNSUPPORTED = 1 << 1,

        /// <summary>
        /// Incorrect input file.
        /// </summary>
        INCORRECT_INPUT_FILE = 1 << 2,

        /// <summary>
        /// Parse error.
        /// </summary>
        PARSE_ERROR = 1 << 3,

        /// <summary>
        /// File cannot be red.
        /// </summary>
        FILE_CANNOT_READ = 1 << 4,

        /// <summary>
        /// Data has no connections.
        /// </summary>
        DATA_NO_CONNECTIONS = 1 << 5,

        /// <summary>
        /// Unknown error.
        /// </summary>
        UNKNOWN_ERROR = 1 << 6,

        /// <summary>
        /// Unrecognized data in input file.
        /// </summary>
        UNRECOGNIZED_DATA_IN_INPUT_FILE = 1 << 7
    }
}
