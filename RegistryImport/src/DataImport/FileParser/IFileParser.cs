using System;
using System.Collections.Generic;
using System.IO;

namespace RegistryImport.DataImport.FileParser
{
    /// <summary>
    /// Stream-based parsing. Call SupportVersion before Parse. When either returns false,
    /// GetLastError gives the code. Error values from FileReaderError and ScheduleFileReaderError
    /// are distinct bits, so a combined value should be tested with a bitwise AND, not equality.
    /// </summary>
    public interface IFileParser
    {
        /// <summary>
        /// (optional) Sign the data.
        /// </summary>
        int DataUniqueId { get; set; }

        /// <summary>
        /// (optional) Check if all data which comes from SOURCE file exists into DEST file, and also if there are connections between those data.
        /// </summary>
        Boolean CheckDataSourcesConnections { get; set; }

        /// <summary>
        /// Data from input file which cannot be shown in user interface.
        /// </summary>
        IList<Object> UnrecognizedData { get; set; }

        /// <summary>
        /// Check up whether a file is suitable for this parser.
        /// </summary>
        /// <param name="fileStream">A file in the stream</param>
        /// <returns>TRUE if the file is suitable for the parser; otherwise FALSE</returns>
        Boolean SupportVersion(Stream fileStream);

        /// <summary>
        /// Import from file
        /// </summary>
        /// <param name="fileStream">A file in the stream</param>
        /// <returns>TRUE if file was imported successfuly; otherwise
        /// FALSE</returns>
        Boolean Parse(Stream fileStream);

        /// <summary>
        /// Check up if in previous action occurred an error.
        /// </summary>
        /// <returns>An error if occurred; otherwise NO_ERROR</returns>
        Int32 GetLastError();
    }
}
