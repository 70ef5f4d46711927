/*
 * Disposable view contract that shows a message, a web page, raw HTML or a note, and queues cache
 * and offline requests by URL and document id. It carries settable state, go-away and time-grid
 * flags, a read-only show mode and URL, and raises events for minimize, restore and maximize
 * clicks.
 */
using System;

using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
    public interface IMailMessageView : IView, IDisposable
    {
        bool InGoAway { get; set;}
        ViewState State { get; set; }
        ViewShowMode ShowMode { get; }
        
        bool InTimeGrid { get; set; }
        string Url { get; }
        
        void ShowMessage(IMessage message, bool showWindowControls);
        void ShowWeb(string url, bool setHome);
        void ShowWebMaximized(string url);
        void ShowHtml(string html, string optionalCaption);
        void QueueCacheRequest(string url, string urlDocumentId);
        void QueueOfflineRequest(string url, string urlDocumentId);
        void ShowNote(string subject, string body);
        
        event EventHandler MinimizeClicked;
        event EventHandler RestoreClicked;
        event EventHandler MaximizeClicked;
    }
}
