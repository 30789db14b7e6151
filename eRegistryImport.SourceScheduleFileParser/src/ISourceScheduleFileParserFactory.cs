/*
 * Builds a whole-document schedule parser chosen by a name string.
 */
namespace eRegistryImport.SourceScheduleFileParser
{
    public interface ISourceScheduleFileParserFactory
    {
        ISourceScheduleFileParser Create(string name);
    }
}
