/*
 * Disposable view contract for choosing contacts, with switches for multi-select and the button
 * panel, a write-only SelectionColumns flag, the dialog result and the contacts chosen for
 * association.
 */
using System;

using System.Windows.Forms;
using Velnelin.Core.Contacts;

namespace Velnelin.Application.ObjectModel
{
	public interface IContactSelectionView : IView, IDisposable, ISupportDataItemSelection, ICustomTitledView
	{
        bool MultiSelectMode { get; set;}
        bool ButtonPanelVisible { get; set;}
        DialogResult DialogResult { get; }
        bool SelectionColumns { set; }
        
        IContact[] ContactsForAssociation { get; }
	}
}
