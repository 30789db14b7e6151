/*
 * Abstract base for parsers of lesson-plan sheet files that fixes the naming conventions its
 * subclasses share. The constructor passes the data container and unique id to the base parser. It
 * then sets the class-group prefix, the cross-class group prefix and group names for levels one to
 * six, so subclasses see them filled before their own constructor bodies run.
 */
using RegistryImport.DataExport;
using RegistryImport.Tools;

namespace RegistryImport.DataImport.FileParser.ScheetFileParser
{
    /// <summary>
    /// Klasa bazowa parsera plików programów lekcji
    /// </summary>
    public abstract class ScheetFileParser : FileParser
    {
        #region Fields (1)

        private string crossClassGroupPrefix;

        #endregion Fields

        #region Constructors (1)

        public ScheetFileParser(RegistryImport.DataExport.Data dataContainer,
                                                int dataUniqueId = 0)
            : base(dataContainer, dataUniqueId)
        {
            ClassGroupNamePrefix = "Klasa";
            this.CrossClassGroupPrefix = "- grupa";

            // Keys are level digits as strings, "1" to "6", and a level outside this range gets no
            // group name here.
            LevelGroupNames.Add("1", "Klasy pierwsze");
            LevelGroupNames.Add("2", "Klasy drugie");
            LevelGroupNames.Add("3", "Klasy trzecie");
            LevelGroupNames.Add("4", "Klasy czwarte");
            LevelGroupNames.Add("5", "Klasy piąte");
            LevelGroupNames.Add("6", "Klasy szóste");
        }
        #endregion Constructors
        #region Properties (1)

        /// <summary>
        /// Get/set - prefix identyfikujący grupę między-oddziałową
        /// </summary>
        public string CrossClassGroupPrefix
        {
            get { return crossClassGroupPrefix; }
            set { crossClassGroupPrefix = value; }
        }
        #endregion Properties
        #region Nested types (1)

        /// <summary>
        /// Error codes of the sheet parsers, each carrying the FileReaderError bit that it means.
        /// </summary>
        public enum ParserError : int
        {
            /// <summary>
            /// Values equal the FileReaderError codes, so casting between the two enums by int
            /// keeps the meaning.
            /// </summary>
            NoError = (int)FileReader.FileReaderError.NO_ERROR,
            BadFormat = (int)FileReader.FileReaderError.INCORRECT_INPUT_FILE
        }
        #endregion Nested types
    } // end class
}
