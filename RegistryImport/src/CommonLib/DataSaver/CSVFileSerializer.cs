namespace RegistryImport.CommonLib.DataSaver
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// CSV file serializer
    /// </summary>
    public class CSVFileSerializer : DataSerializer
    {
        /// <summary>
        /// Column separator
        /// </summary>
        private string dataSeparator;

        /// <summary>
        /// String format for each column's data
        /// </summary>
        private string dataAppendFormat;

        /// <summary>
        /// Initializes a new instance of the CSVFileSerializer class.
        /// </summary>
        public CSVFileSerializer()
            : base()
        {
            this.dataSeparator = @",";
            // Every value is wrapped in double quotes; a quote inside a value is doubled.
            this.dataAppendFormat = "\"{0}\"";
        }

        /// <summary>
        /// Gets or sets the data separator.
        /// </summary>
        public string DataSeparator
        {
            get
            {
                return this.dataSeparator;
            }

            protected set
            {
                this.dataSeparator = value;
            }
        }

        /// <summary>
        /// Gets or sets the data append format.
        /// </summary>
        protected string DataAppendFormat
        {
            get
            {
                return this.dataAppendFormat;
            }

            set
            {
                this.dataAppendFormat = value;
            }
        }

        /// <summary>
        /// Writes save data to file
        /// </summary>
        /// <param name="dest">Name of destination file.</param>
        public override void Serialize(string dest)
        {
            // Overwrites any existing file. The writer is closed in finally even if a property
            // getter throws partway through.
            StreamWriter writer = new StreamWriter(dest, false, base.Encoding);
            try
            {
                for (int i = 0; i < base.DataCollection.Count(); i++)
                {
                    var item = base.DataCollection[i];
                    StringBuilder line = new StringBuilder();

                    for (int j = 0; j < base.DataNames.Count(); j++)
                    {
                        var fieldName = base.DataNames[j];
                        var type = item.GetType();
                        // Names are matched to public properties of each item's runtime type, so
                        // one collection may mix types.
                        var prop = type.GetProperty(fieldName);

                        // A name with no matching property is skipped, separator and all, so
                        // columns shift left. If the last name is missing, the row ends with a
                        // trailing separator.
                        if (prop != null)
                        {
                            // Convert.ToString turns null into an empty string, so a missing value
                            // is written as "".
                            var val = Convert.ToString(prop.GetValue(item, null));
                            line.AppendFormat(this.dataAppendFormat, val.Replace("\"", "\"\""));

                            if (j < base.DataNames.Count() - 1)
                            {
                                line.Append(this.dataSeparator);
                            }
                        }
                    }

                    // Rows are separated by a lone "\n", and there is no newline after the last
                    // row.
                    if (i < base.DataCollection.Count() - 1)
                    {
                        line.Append("\n");
                    }

                    writer.Write(line.ToString());
                }
            }
            finally
            {
                writer.Close();
            }
        }
    }
}
