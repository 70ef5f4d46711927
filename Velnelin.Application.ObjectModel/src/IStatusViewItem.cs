/*
 * Declares one status entry: a description, a Min-to-Max progress range, display-state setters and
 * a Cancelled event.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
	public interface IStatusViewItem
	{
		string Description
		{
			get; set;
		}
		int Min
		{
			get; set;
		}
		int Max
		{
			get; set;
		}
		int CurrentProgress
		{
			get; set;
		}
		void SetMarquee(string text);
		void SetNormal();
		void SetError(string reason);
		event EventHandler Cancelled;
	}
}
