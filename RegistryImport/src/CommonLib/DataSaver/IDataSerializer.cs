using System.Collections.Generic;
using System.Text;

namespace RegistryImport.CommonLib.DataSaver
{
    /// <summary>
    /// Handler for events about saved data.
    /// </summary>
    public delegate void SaveDataEventHandler(object sender, SaveDataEventArgs e);
    
    /// <summary>
    /// DataCollection and DataNames are parallel lists. Object j is written to the file named
    /// DataNames[j] inside the dest folder, so both lists must stay aligned when items are added or
    /// removed.
    /// </summary>
    public interface IDataSerializer
    {
        /// <summary>
        /// List of objects that will be serialized. Each 'jth' object has to be assigned to the 'jth' data name and vice versa.
        /// </summary>
        IList<object> DataCollection { get; set; }

        /// <summary>
        /// List of dest file names. Each name should be related to the same index object and reversed.
        /// </summary>
        IList<string> DataNames { get; set; }
        
        /// <summary>
        /// Encoding of output data.
        /// </summary>
        Encoding Encoding { get; set; }

        /// <summary>
        /// Serializes collection objects to files acording to destination files names. The number of destination files should not be less than number of objects in list.
        /// </summary>
        /// <param name="dest">Folder to save the files in</param>
        void Serialize(string dest);
    }
}
