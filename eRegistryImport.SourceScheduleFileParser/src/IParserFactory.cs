/*
 * Generic factory that builds a T without taking any arguments.
 */
namespace eRegistryImport.SourceScheduleFileParser
{
    public interface IParserFactory<T>
    {
        T Create();
    }
}
