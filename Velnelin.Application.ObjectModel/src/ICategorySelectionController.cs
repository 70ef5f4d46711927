/*
 * Controller contract initialized with a category, exposing both that initial category and the
 * selected one.
 */
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
    public interface ICategorySelectionController : IController
    {
        void Initialize(ICategory selectedCategory);

        ICategory InitialCategory { get; }
        ICategory SelectedCategory { get; }
    }
}
