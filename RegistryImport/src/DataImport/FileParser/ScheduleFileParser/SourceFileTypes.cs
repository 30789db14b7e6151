/*
 * Flags that combine source file kinds, e.g. Schedule | Room = 5, with None = 0.
 */
using System;

namespace RegistryImport.DataImport.FileParser.ScheduleFileParser
{
    [FlagsAttribute]
    public enum SourceFileTypes : int
    {
        None = 0,
        Schedule = 1 << 0,
        Teacher = 1 << 1,
        Room = 1 << 2
    }
}
