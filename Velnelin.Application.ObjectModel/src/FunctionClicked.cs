/*
 * Enumerates seven clickable functions, numbered implicitly from zero in declaration order.
 */
namespace Velnelin.Application.ObjectModel
{
    public enum FunctionClicked
    {
        Edit,
        Mail,
        Web,
        Compass,
        Map,
        Pin,
        Properties
    }
}
