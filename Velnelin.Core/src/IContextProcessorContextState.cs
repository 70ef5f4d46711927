/*
 * String-keyed state bag with an object indexer plus typed Get and TryGet reads.
 */
namespace Velnelin.Core
{
    public interface IContextProcessorContextState
    {
        object this[string key] { get; set; }

        T Get<T>(string key) where T : class;
        bool TryGet<T>(string key, out T value);
    }
}
