/*
 * Names the three modes that ICategoryCreationView.Mode can hold: New, Edit or View.
 */
namespace Velnelin.Plugins.Rules.Views
{
    public enum CategoryViewMode
    {
        New,
        Edit,
        View
    }
}
