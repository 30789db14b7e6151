/*
 * Contract for parsers that test and process a whole XML schedule document.
 */
using System.Xml.Linq;

namespace eRegistryImport.SourceScheduleFileParser
{
    public interface ISourceScheduleFileParser
    {
        bool IsApplicableFor(XDocument document);
        void Parse(XDocument document);
    }
}
