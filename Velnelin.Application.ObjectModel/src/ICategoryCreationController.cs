/*
 * Controller contract for category creation: Initialize takes a preferred name and description,
 * and the created category and preferred values are read back.
 */
using System.Drawing;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
    public interface ICategoryCreationController : IController
    {
        void Initialize(string preferedName, string preferedDescription);

        ICategory CreatedCategory { get; }
        string PreferedName { get; }
        string PreferedDescription { get;}
        Image PreferedImage { get; }
    }
}
