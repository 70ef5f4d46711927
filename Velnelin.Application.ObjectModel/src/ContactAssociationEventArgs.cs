/*
 * Carries a non-null array of contacts to event handlers; the constructor stores the array
 * reference and Contacts returns that same reference.
 */
using System;
using Velnelin.Core;
using Velnelin.Core.Contacts;

namespace Velnelin.Application.ObjectModel
{
  public sealed class ContactAssociationEventArgs : EventArgs
  {
    private IContact[] contacts_;

    public ContactAssociationEventArgs(IContact[] contacts) {
      Utility.EnsureNotNull(contacts, "contacts");
      this.contacts_ = contacts;
    }

    public IContact[] Contacts {
      get { return contacts_; }
    }
  }
}
