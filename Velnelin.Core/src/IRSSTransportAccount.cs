/*
 * Property-serializable transport account with a settable Server string.
 */
namespace Velnelin.Core
{
    public interface IRSSTransportAccount : ITransportAccount, IPropertySerializable
    {
       string Server { get; set; }
    }
}
