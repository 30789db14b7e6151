/*
 * Chooses a room element parser for a text fragment. At construction it scans every loaded
 * assembly for concrete IRoomDocumentElementParser classes and keeps one prototype of each. Create
 * asks the prototypes in turn which of them apply, then builds a fresh instance of the first
 * applicable type around the fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace eRegistryImport.SourceScheduleFileParser.RoomParser
{
    public class RoomDocumentElementParserFactory : IDocumentElementParserFactory
    {
        private readonly IList<IRoomDocumentElementParser> parsers = new List<IRoomDocumentElementParser>();

        public RoomDocumentElementParserFactory()
        {
            Init();
        }

        public IDocumentElementParser Create(string element)
        {
            var availableParsers = parsers.Where(x => x.IsApplicableFor(element)).ToList();

            if (!availableParsers.Any())
            {
                throw new ArgumentOutOfRangeException(element, "The text element ss not applicable by any parser.");
            }

            // The chosen type needs a public constructor taking one string. If a fragment fits
            // several patterns, such as both Type2 and Type4, the type discovered earlier wins.
            return Activator.CreateInstance(availableParsers.First().GetType(), element) as IRoomDocumentElementParser;
        }

        private void Init()
        {
            var types =
                AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => x.GetTypes()).Where(
                    x => typeof (IRoomDocumentElementParser).IsAssignableFrom(x) && x.IsClass && !x.IsAbstract);

            foreach (var type in types)
            {
                // The true flag lets the protected parameterless constructors run. These
                // prototypes carry no input and are only asked IsApplicableFor.
                parsers.Add(Activator.CreateInstance(type, true) as IRoomDocumentElementParser);
            }
        }
    }
}
