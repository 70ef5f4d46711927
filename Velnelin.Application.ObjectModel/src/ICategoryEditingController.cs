/*
 * Controller contract initialized with the category it operates on.
 */
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
    public interface ICategoryEditingController : IController
    {
        void Initialize(ICategory category);
    }
}
