/*
 * Control asked through CanClose whether it may be closed now.
 */
namespace Velnelin.Core
{
    public interface IInteractiveControl
    {
        bool CanClose();
    }
}
