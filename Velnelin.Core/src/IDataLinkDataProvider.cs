/*
 * Typed data provider whose items are data links held in data link collections.
 */
namespace Velnelin.Core
{
    public interface IDataLinkDataProvider : ITypedDataProvider<IDataLink, IDataLinkCollection>
    {
    }
}
