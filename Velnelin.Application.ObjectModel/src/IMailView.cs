/*
 * Disposable view contract that shows a folder, or a given message collection with a free-style
 * title and search folder, with a settable mode and Begin/EndUpdate bracketing.
 */
using System;

using Velnelin.Core;
using Velnelin.Core.Search;

namespace Velnelin.Application.ObjectModel
{
	public interface IMailView : IView, IDisposable, ISupportDataItemSelection, ISupportBatchUpdates
	{
		MailViewMode Mode { get; set;}
		IFolder CurrentFolder { get; }
		
        void ShowFolder(IFolder folder);
        void Show(IMessageCollection messages, string freeStyleTitle, IFolder searchFolder);
        void BeginUpdate();
        void EndUpdate();
	}
}
