/*
 * Disposable view contract initialized with a single contact.
 */
using System;

using Velnelin.Core.Contacts;

namespace Velnelin.Application.ObjectModel
{
    public interface IContactView : IView, IDisposable
    {
        void Initialize(IContact contact);
    }
}
