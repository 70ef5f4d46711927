/*
 * Property carrying the correlation id string of a message.
 */
namespace Velnelin.Core
{
    public interface IMessageCorrelationIdProperty : IProperty
    {
        string CorrelationId { get; set; }
    }
}
