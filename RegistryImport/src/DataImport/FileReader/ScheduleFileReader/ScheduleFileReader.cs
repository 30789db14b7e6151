namespace RegistryImport.DataImport.FileReader.ScheduleFileReader
{
    using log4net;
    using RegistryImport.DataExport;
    using RegistryImport.DataImport.FileParser;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Schedule file reader
    /// </summary>
    public class ScheduleFileReader : FileReader
    {
        /// <summary>
        /// Initializes a new instance of the ScheduleFileReader class.
        /// </summary>
        /// <param name="dataContainer">Data container</param>
        /// <param name="parsers">List of parsers</param>
        public ScheduleFileReader(Data dataContainer, List<Type> parsers)
            : base(dataContainer, parsers)
        {
            // Schedules arrive only as zip archives; the filter string below is shown to the user
            // in the file dialog and follows the "label|pattern" form.
            FileExt = "zip";
            FileFilter = "Pliki zip (*.zip)|*.zip";
        }
    }
}
