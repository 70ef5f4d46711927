using System;
using System.Collections.Generic;

using Velnelin.Core;
using Velnelin.Application.ObjectModel;

namespace Velnelin.Plugins.Contacts {

    /// <summary>
    /// Hands out the contact views: the contact list, one contact, the contact editor and the
    /// contact selection used to associate contacts with a channel.
    /// </summary>
    public sealed class ViewFactory : PluginBase, IViewFactory {

        public ViewFactory() :
            base(new Guid("3f6b2a9d-71c4-4e0b-9a58-c2d41e7b8f63"),"ContactsViewFactory","Contacts user interface view factory") {
        }

        /// <summary>
        /// Keep this list in step with the branches in CreateView.
        /// </summary>
        public IEnumerable<Type> SupportedViewTypes {
            get { return new Type[] { typeof(IContactsView),typeof(IContactView),typeof(IContactEditorView),typeof(IContactSelectionView) }; }
        }

        public IView CreateView(Type viewType) {
            Utility.EnsureConvertibleType<IView>(viewType,"viewType");

            if(viewType == typeof(IContactsView)) {
                return new ContactsView();
            }else if(viewType == typeof(IContactView)) {
                return new ContactView();
            }else if(viewType == typeof(IContactEditorView)) {
                return new ContactEditorView();
            }else if(viewType == typeof(IContactSelectionView)) {
                return new ContactSelectionView();
            }else {
                string err = string.Format("Unsupported view type - {0}",viewType.FullName);
                throw new ArgumentException(err,"viewType");
            }
        }
    }
}
