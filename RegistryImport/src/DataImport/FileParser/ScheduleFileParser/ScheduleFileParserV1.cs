namespace RegistryImport.DataImport.FileParser.ScheduleFileParser
{
    using log4net;
    using RegistryImport.DataExport;
    using RegistryImport.DataExport.CommonClass;
    using RegistryImport.DataImport.FileParser;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;

    /// <summary>
    /// ScheduleFileParserV1
    /// </summary>   
    public class ScheduleFileParserV1 : ScheduleFileParser
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ScheduleFileParserV1));

        /// <summary>
        /// Initializes a new instance of the ScheduleFileParserV1 class.
        /// </summary>
        /// <param name="dataContainer">Data container</param>
        /// <param name="dataUniqueId">Unique data id</param>
        public ScheduleFileParserV1(Data dataContainer, int dataUniqueId = 0)
            : base(dataContainer, dataUniqueId)
        {
        }

        /// <summary>
        /// Get class group filter.
        /// </summary>
        /// <returns>Class group filter</returns>
        protected override string GetClassGroupFilter()
        {
            // Matches one or more non-digit characters, so the letter part of a class name is
            // taken and its digits are left for the level filter.
            return "\\D+";
        }

        /// <summary>
        /// Get level group filter.
        /// </summary>
        /// <returns>Level group filter</returns>
        protected override string GetLevelGroupFilter()
        {
            // Matches zero or more digits, so a name with no leading number still matches, with an
            // empty level.
            return "[0-9]*";
        }

        /// <summary>
        /// Get support teacher schedule file filter.
        /// </summary>
        /// <returns>Support teacher schedule file filter</returns>
        protected override string SupportTeacherFileFilter()
        {
            // Requires at least one character, a dot, anything, then a non-empty parenthesised
            // part at the very end, for example "AB.x(Name)".
            return @"^.+\..*\(.+\)$";
        }

        /// <summary>
        /// Support school schedule file.
        /// </summary>
        /// <param name="xmlDoc">Xml document</param>
        protected override void SupportScheduleFile(XDocument xmlDoc)
        {
            string logPrefix = @"SupportScheduleFile():";
            // Only cells whose class attribute is exactly "l" are checked. Cells with no class
            // attribute are skipped, so the Value access below never sees a null.
            List<XElement> tdList = (from td in xmlDoc.Descendants("td")
                                     where (td.Attribute("class") != null) && (td.Attribute("class").Value == @"l")
                                     select td).ToList();

            Regex r;
            Match m;
            int nTag, spanTag;

            foreach (var td in tdList)
            {
                // Index 0 is treated as no match here; a failed Regex match also reports Index 0,
                // so a link at the very start of the cell text is not counted.
                r = new Regex(@"<a href=""n\d+\.html"" class=""n"">");
                m = r.Match(td.ToString());
                if (m.Index > 0)
                {
                    nTag = m.Index;
                    r = new Regex("<span class=\"p\">");
                    m = r.Match(td.ToString());
                    if (m.Index > 0)
                    {
                        spanTag = m.Index;

                        // Only the first cell holding both a link and a span decides the result,
                        // because both branches break out of the loop. If no cell holds both, the
                        // file stays marked as supported.
                        if (spanTag <= nTag)
                        {
                            break;
                        }
                        else
                        {
                            log.Debug(logPrefix + "File is not supported.");
                            // Flags are OR-ed in, so a schedule flag never clears flags already
                            // set for other source file types.
                            this.SourceFileNotSupported |= SourceFileTypes.Schedule;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Support teacher file
        /// </summary>
        protected override void SupportTeacherFile()
        {
        }

        /// <summary>
        /// Support room file
        /// </summary>
        protected override void SupportRoomFile()
        {
        }
    }
}
