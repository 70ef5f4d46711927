/*
 * Property holding one header as a fixed name and a settable value.
 */
namespace Velnelin.Core
{
    public interface IMessageHeader : IProperty
    {
        string HeaderName { get; }
        string HeaderValue { get; set; }
    }
}
