/*
 * Sets up the base reader for students files with the sou extension and the matching dialog
 * filter, passing the container and parser types through.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RegistryImport.DataExport;

namespace RegistryImport.DataImport.FileReader.StudentsFileReader
{
    public class StudentsFileReader : FileReader
    {
        public StudentsFileReader(Data dataContainer, List<Type> parsers)
            : base(dataContainer, parsers)
        {
            FileExt = "sou";
            FileFilter = "Pliki sou (*.sou)|*.sou";
        }
    }
}
