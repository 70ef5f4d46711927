/*
 * Disposable view contract holding a settable contact and exposing its contact-part request
 * support.
 */
using System;

using Velnelin.Core.Contacts;

namespace Velnelin.Application.ObjectModel
{
	public interface IContactEditorView : IView, IDisposable
	{
        IContact Contact { get; set; }
        ISupportContactPartRequests ContactPartRequests { get; }
	}
}
