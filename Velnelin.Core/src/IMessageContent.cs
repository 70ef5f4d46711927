/*
 * One body part: a read-only content type string and its text data.
 */
namespace Velnelin.Core
{
    public interface IMessageContent
    { 
        string ContentType { get; }
        string Data { get; set; }
    }
}
