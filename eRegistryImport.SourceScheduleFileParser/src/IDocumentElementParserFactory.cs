/*
 * Picks and builds the element parser suited to one text element.
 */
namespace eRegistryImport.SourceScheduleFileParser
{
    public interface IDocumentElementParserFactory
    {
        IDocumentElementParser Create(string element);
    }
}
