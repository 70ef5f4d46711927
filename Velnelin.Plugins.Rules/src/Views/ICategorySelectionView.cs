/*
 * Contract for a view listing categories. Categories are added one at a time through
 * AppendCategory, and SelectedCategory reads the chosen one back. CreateCategoryRequested asks for
 * a new category.
 */
using System.Windows.Forms;

using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Plugins.Rules.Views
{
    interface ICategorySelectionView : Velnelin.Application.ObjectModel.IView
    {
        void Initialize(ICategorySelectionController controller);

        ICategory SelectedCategory { get; }

        void AppendCategory(ICategory category);

        event CreateCategoryRequestedEventHandler CreateCategoryRequested;
    }
}
