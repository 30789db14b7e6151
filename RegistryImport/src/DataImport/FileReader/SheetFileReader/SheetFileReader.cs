/*
 * Reads sheet files exported as XML: it hands the data container and parser types to the base
 * reader and limits it to the .xml extension and filter.
 */
using System;
using System.Collections.Generic;

namespace RegistryImport.DataImport.FileReader.SheetFileReader
{
    public class SheetFileReader : FileReader
    {
        public SheetFileReader(RegistryImport.DataExport.Data dataContainer,
                                               List<Type> parsers) 
            : base(dataContainer, parsers)
        {
            FileExt = "xml";
            FileFilter = "Pliki xml (*.xml)|*.xml";
        }

    }
}
