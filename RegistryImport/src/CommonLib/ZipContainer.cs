using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Ionic.Zip;

namespace RegistryImport.CommonLib
{
    public static class ZipContainer
    {
        /// <summary>
        /// Wyszukuje określone pliki, których ścieżka zawiera dany szablon 
        /// oraz które znajdują się w pewnej określonej podścieżce (opcjonalne).
        /// </summary>
        /// <param name="zipStream">Strumień do pliku ZIP.</param>
        /// <param name="path">Podściezka w ramach archiwum ZIP, która musi zawierać dany plik.</param>
        /// <param name="searchPattern">Szablon, który powinna pasować ścieżka szukanego pliku.</param>
        /// <returns>Zwraca klucz-wartość gdzie klucz to odpowiednik dopasowanej ścieżki (bez części wyszukiwanej),
        /// wartością jest orginalna ścieżka znalezionego pliku. 
        /// Przykład, kluczem jest to: out.xml, a wartością to: OUT_APP/out.xml.</returns>
        public static IDictionary GetFiles(Stream zipStream, string path, string searchPattern)
        {
            IDictionary fileList = new Dictionary<string, string>();
            using (ZipFile zipFile = ReadZipFile(zipStream))
            foreach (ZipEntry entry in zipFile.Entries)
            {
                // Wyszukuje ścieżkę zawierającą wzorzec - pierwsze zachodzenia upewnia w tym, że 
                //plik o podanej ściezce znajduje się w ograniczonej do niej podścieżce.
                if (entry.FileName.IndexOf(path + "/") > -1)
                { // Sprawdzenie czy to nie folder
                    string key = entry.FileName.Replace(path + '/', String.Empty);
                    if (key != String.Empty)
                    {
                        // Sprawdzam czy ścieżka pliku (bez fragmentu i slasha) pasuje do szablonu
                        Regex searchRegex = new Regex(searchPattern);
                        Match searchMatch = searchRegex.Match(key);
                        if (searchMatch.Length > 0)
                        {
                            fileList.Add(key, entry.FileName);
                        }
                    }
                }
            }
            return fileList;
        }

        /// <summary>
        /// Odczytuje plik ZIP zapisany w obiekcie Stream.
        /// </summary>
        /// <param name="zipStream">Strumień do pliku ZIP.</param>
        /// <returns>Obiekt do obsługi plików ZIP.</returns>
        private static ZipFile ReadZipFile(Stream zipStream)
        {
            zipStream.Position = 0;
            return ZipFile.Read(zipStream);
        }

        /// <summary>
        /// Wyciąga określony plik z archiwum do obietku Stream.
        /// </summary>
        /// <param name="zipStream">Strumień do pliku ZIP.</param>
        /// <param name="path">Ścieżka w archiwum do pliku, który chcemy wyciągnąć.</param>
        /// <param name="extractedFile">Obiekt do którego chcemy wyciągnąć plik.</param>
        public static void ExtractFile(Stream zipStream, String path, System.IO.Stream extractedFile) {
            using (ZipFile zipFile = ReadZipFile(zipStream))
            foreach (ZipEntry entry in zipFile.Entries)
            {
                if (entry.FileName.IndexOf(path) > -1)
                {
                    entry.Extract(extractedFile);
                    break;
                }
            }
        }
    }
}
