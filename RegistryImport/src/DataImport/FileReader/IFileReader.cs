using System;
using System.Collections.Generic;

namespace RegistryImport.DataImport.FileReader
{
    /// <summary>
    /// Path-based counterpart of IFileParser. Validate is meant to read only enough of the file to
    /// accept or reject it. Parse loads the whole file. After either returns false, GetLastError
    /// gives the FileReaderError bits. GetUnrecognizedData holds input that could not be mapped.
    /// </summary>
    public interface IFileReader
    {
        #region Properties

        /// <summary>
        /// File extension.
        /// </summary>
        String FileExt { get; set; }

        /// <summary>
        /// File filter.
        /// </summary>
        String FileFilter { get; set; }

        /// <summary>
        /// (optional) Sign the data.
        /// </summary>
        Int32 DataUniqueId { get; set; }

        /// <summary>
        /// (optional) Check if all data which comes from SOURCE file exists into DEST file, and also if there is connection between datas.
        /// </summary>
        Boolean CheckDataSourcesConnections { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Check up whether the file is suitable for this reader with NOT loading all the content of the source file.
        /// </summary>
        /// <param name="filePath">Path to the file to check.</param>
        /// <returns>TRUE if the file is suitable for reader; otherwise FALSE</returns>
        Boolean Validate(String filePath);

        /// <summary>
        /// Import from file.
        /// </summary>
        /// <param name="filePath">Path to the file to import.</param>
        /// <returns>TRUE if file was imported successfuly; otherwise FALSE</returns>
        Boolean Parse(String filePath);

        /// <summary>
        /// Check up if in previous action occurred an error.
        /// </summary>
        Int32 GetLastError();

        /// <summary>
        /// Gets unrecognized data.
        /// </summary>
        IList<Object> GetUnrecognizedData();

        #endregion
    }
}
