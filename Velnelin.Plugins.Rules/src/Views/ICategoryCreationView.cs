/*
 * Contract for a view that shows one category's name, description and image, with its mode and
 * system-category flag. Initialize attaches the controller to the view.
 */
using System.Drawing;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Plugins.Rules.Views
{
    interface ICategoryCreationView : Velnelin.Application.ObjectModel.IView
    {
        void Initialize(ICategoryCreationController controller);

        CategoryViewMode Mode { get; set; }
        bool SystemCategory { get; set; }

        string CategoryName { get; set; }
        string CategoryDescription { get; set; }
        Image Image { get; set; }
    }
}
