namespace RegistryImport.DataImport.FileReader
{
    using RegistryImport.DataExport;
    using RegistryImport.DataImport.FileParser;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// File reader
    /// </summary>
    public abstract class FileReader : IFileReader
    {
        /// <summary>
        /// List of parsers
        /// </summary>
        private List<Type> parsers;

        /// <summary>
        /// File extension
        /// </summary>
        private string fileExt;

        /// <summary>
        /// File filter
        /// </summary>
        private string fileFilter;

        /// <summary>
        /// Data container
        /// </summary>
        private Data dataContainer;

        /// <summary>
        /// Unique id of data
        /// </summary>
        private int dataUniqueId;

        /// <summary>
        /// Flag determining if checked connections to data sources
        /// </summary>
        private bool checkDataSourcesConnections;

        /// <summary>
        /// Identified parser
        /// </summary>
        private IFileParser identifiedParser;

        /// <summary>
        /// Initializes a new instance of the FileReader class.
        /// </summary>
        /// <param name="dataContainer">Data container</param>
        /// <param name="parsers">List of parsers</param>
        public FileReader(Data dataContainer, List<Type> parsers)
        {
            // The parser list holds types, not instances; a fresh parser is built for each
            // candidate type at validation time.
            this.dataContainer = dataContainer;
            this.parsers = parsers;
            this.dataUniqueId = 0;
        }

        /// <summary>
        /// Gets or sets the file extension.
        /// </summary>
        public string FileExt
        {
            get
            {
                return this.fileExt;
            }

            set
            {
                this.fileExt = value;
            }
        }

        /// <summary>
        /// Gets or sets the file filter.
        /// </summary>
        public string FileFilter
        {
            get
            {
                return this.fileFilter;
            }

            set
            {
                this.fileFilter = value;
            }
        }

        /// <summary>
        /// Gets or sets the data unique id.
        /// </summary>
        public int DataUniqueId
        {
            get
            {
                return this.dataUniqueId;
            }

            set
            {
                this.dataUniqueId = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the check data sources connections.
        /// </summary>
        public bool CheckDataSourcesConnections
        {
            get
            {
                return this.checkDataSourcesConnections;
            }

            set
            {
                this.checkDataSourcesConnections = value;
            }
        }

        /// <summary>
        /// Gets or sets the data container.
        /// </summary>
        protected Data DataContainer
        {
            get
            {
                return this.dataContainer;
            }

            set
            {
                this.dataContainer = value;
            }
        }

        /// <summary>
        /// Gets or sets the parsers.
        /// </summary>
        protected List<Type> Parsers
        {
            get
            {
                return this.parsers;
            }

            set
            {
                this.parsers = value;
            }
        }

        /// <summary>
        /// Checks possibility to load data from source file.
        /// </summary>
        /// <param name="filePath">File name</param>
        /// <returns>Returns true if validation successful</returns>
        public bool Validate(string filePath)
        {
            // With an empty parser list this stays false and no parser is identified.
            bool success = false;

            foreach (Type parser in this.parsers)
            {
                // Each parser is built with the current data container and unique id; Parse
                // hands the unique id on again.
                IFileParser parserInstance = this.PrepareParser(parser);

                // The file is reopened for every candidate parser, so each one reads from the
                // start of the stream.
                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    // The parser is kept even when it rejects the file, so after a failed
                    // Validate, GetLastError and Parse refer to the last parser tried.
                    identifiedParser = parserInstance;
                    success = parserInstance.SupportVersion(stream);

                    // The INCORRECT_INPUT_FILE flag of the parser's last error stops the search at
                    // once, without trying the remaining parsers; any other error lets the next
                    // parser try.
                    if (success || (identifiedParser.GetLastError() & (int)FileReaderError.INCORRECT_INPUT_FILE) == (int)FileReaderError.INCORRECT_INPUT_FILE)
                    {
                        break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Load data from file.
        /// </summary>
        /// <param name="filePath">File name</param>
        /// <returns>Returns true if parse successful</returns>
        public bool Parse(string filePath)
        {
            // Without an identified parser, that is before Validate has been called, this returns
            // true and loads nothing.
            bool success = true;

            if (identifiedParser != null)
            {
                // Copied here rather than at construction, so values set after Validate still
                // reach the parser.
                identifiedParser.CheckDataSourcesConnections = this.checkDataSourcesConnections;
                identifiedParser.DataUniqueId = this.dataUniqueId;

                using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    success = identifiedParser.Parse(stream);
                    // The parser's id is read back after parsing, so a later reader can continue
                    // from the id this parse ended at.
                    dataUniqueId = identifiedParser.DataUniqueId;
                }
            }

            return success;
        }

        /// <summary>
        /// Get last error which can be caused during file processing.
        /// </summary>
        /// <returns>Value of last error</returns>
        public int GetLastError()
        {
            // Returns 0 when no parser has been identified yet.
            int lastError = 0;

            if (identifiedParser != null)
            {
                lastError = identifiedParser.GetLastError();
            }

            return lastError;
        }

        /// <summary>
        /// Get unrecognized data
        /// </summary>
        /// <returns>List of unrecognized data</returns>
        public IList<object> GetUnrecognizedData()
        {
            // Returns null, not an empty list, when no parser has been identified.
            IList<object> unrecognizedData = null;

            if (identifiedParser != null)
            {
                unrecognizedData = identifiedParser.UnrecognizedData;
            }

            return unrecognizedData;
        }

        /// <summary>
        /// Prepare parser with file stream
        /// </summary>
        /// <param name="parser">Type of parser</param>
        /// <returns>File parser</returns>
        private IFileParser PrepareParser(Type parser)
        {
            Object[] param = { this.dataContainer, this.dataUniqueId };
            // Each parser type must have a public constructor taking (Data, int) in that order, or
            // CreateInstance throws.
            var fileParser = (IFileParser)Activator.CreateInstance(parser, param);

            return fileParser;
        }
    }
}
