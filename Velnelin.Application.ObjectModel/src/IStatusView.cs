/*
 * Declares a view that hands out status items, takes them back, and raises ViewEmpty.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public interface IStatusView : IView, IDisposable
	{
		IStatusViewItem AddStatusItem();
		void RemoveStatusItem(IStatusViewItem item);
		event EventHandler ViewEmpty;
	}
}
