/*
 * Disposable view contract initialized from the configuration manager, with commands to create a
 * contact, edit the selection and delete the selected contacts.
 */
using System;

using Velnelin.Core.Configuration;


namespace Velnelin.Application.ObjectModel
{
    public interface IContactsView : IView, IDisposable
    {
        void Initialize(IConfigurationManager configurationManager);
        void NewContact();
        void EditSelectedContact();
        void DeleteSelectedContacts();
    }
}
