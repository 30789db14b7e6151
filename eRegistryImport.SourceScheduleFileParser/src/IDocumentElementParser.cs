/*
 * Contract for a parser that tests an element and parses its own stored element.
 */
using System.Collections.Generic;

namespace eRegistryImport.SourceScheduleFileParser
{
    public interface IDocumentElementParser
    {
        bool IsApplicableFor(string element);
        IDictionary<string, string> Parse();
    }
}
