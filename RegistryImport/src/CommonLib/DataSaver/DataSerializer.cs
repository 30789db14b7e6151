namespace RegistryImport.CommonLib.DataSaver
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Abstract class for data serializer
    /// </summary>
    public abstract class DataSerializer : IDataSerializer
    {
        /// <summary>
        /// Collection of data
        /// </summary>
        private IList<object> dataCollection;

        /// <summary>
        /// Collection of data names
        /// </summary>
        private IList<string> dataNames;

        /// <summary>
        /// Encoding
        /// </summary>
        private Encoding encoding = Encoding.Default;

        /// <summary>
        /// Gets or sets the data collection.
        /// </summary>
        public IList<object> DataCollection
        {
            get
            {
                return this.dataCollection;
            }

            set
            {
                this.dataCollection = value;
            }
        }

        /// <summary>
        /// Gets or sets the data names.
        /// </summary>
        public IList<string> DataNames
        {
            get
            {
                return this.dataNames;
            }

            set
            {
                this.dataNames = value;
            }
        }

        /// <summary>
        /// Gets or sets the encoding.
        /// </summary>
        public Encoding Encoding
        {
            get
            {
                return this.encoding;
            }

            set
            {
                this.encoding = value;
            }
        }

        /// <summary>
        /// Save data to file.
        /// </summary>
        /// <param name="dest">Path to destination file</param>
        public abstract void Serialize(string dest);
    }
}
