namespace eRegistryImport.SourceScheduleFileParser.RoomParser
{
    /// <summary>
    /// Parser for one text fragment of a room page; RoomDocumentElementParserFactory finds its
    /// implementations by reflection.
    /// </summary>
    public interface IRoomDocumentElementParser : IDocumentElementParser
    {
    }
}
