/*
 * Contract for a view whose title can be set but not read.
 */
namespace Velnelin.Application.ObjectModel
{
    public interface ICustomTitledView
    {
        string Title { set; }
    }
}
