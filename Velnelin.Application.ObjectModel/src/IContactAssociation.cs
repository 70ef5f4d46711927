/*
 * Declares two contracts: a disposable handler for feed subscriptions and address requests, and a
 * settable association flag paired with a ContactAssociationKind.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
    public interface IContactPartRequestHandler : IDisposable
    {
        void SubscribeToRssFeed(string url, string title);
        
        void OnAddressRequest(object sender, Core.Contacts.AddressRequestEventArgs eventArgs);
    }
    
    public interface IContactAssociation
    {
        bool Associated { get; set; }
        ContactAssociationKind Kind { get; set; }
    }
}
