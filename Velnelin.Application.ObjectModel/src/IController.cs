/*
 * Base controller contract: a settable shell and an Execute method returning bool.
 */
namespace Velnelin.Application.ObjectModel
{
    public interface IController
    {
        IShell Shell { get; set; }
        bool Execute();
    }
}
