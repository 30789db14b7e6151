/*
 * Base for parsers that each recognise one HTML fragment by a regular expression and turn its
 * captures into a string-keyed dictionary. Subclasses set Pattern in InitPattern, which both
 * constructors call. IsApplicableFor tests any string, while Parse matches the string given at
 * construction and hands the match to GetParseResult.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace eRegistryImport.SourceScheduleFileParser
{
    public abstract class DocumentElementParser : IDocumentElementParser
    {
        protected abstract IDictionary<string, string> GetParseResult(Match match);
        protected abstract void InitPattern();

        protected DocumentElementParser()
        {
            InitPattern();
        }

        /// <summary>
        /// InputElement is stored before InitPattern runs. The parameterless form leaves it null,
        /// so such an instance can only answer IsApplicableFor.
        /// </summary>
        protected DocumentElementParser(string inputElement)
        {
            InputElement = inputElement;
            InitPattern();
        }

        protected string Pattern { get; set; }
        protected string InputElement { get; private set; }

        public bool IsApplicableFor(string element)
        {
            var match = PrepareRegexMatch(element);

            return match.Success;
        }

        public IDictionary<string, string> Parse()
        {
            var regexMatch = PrepareRegexMatch(InputElement);

            if (!regexMatch.Success)
            {
                // If the pattern is not found in the stored input, Parse throws
                // NotSupportedException rather than returning an empty dictionary.
                throw new System.NotSupportedException();
            }

            return GetParseResult(regexMatch);
        }

        protected virtual Match PrepareRegexMatch(string element)
        {
            // The pattern is not anchored, so a match anywhere inside the element counts. A new
            // Regex is built on every call.
            var regex = new Regex(Pattern);
            var match = regex.Match(element);

            return match;
        }
    }
}
