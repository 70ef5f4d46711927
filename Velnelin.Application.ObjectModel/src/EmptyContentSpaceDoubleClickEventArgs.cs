/*
 * Event data for a double-click on empty space in a content view. It carries the current topic,
 * the view and the moment of the click; the topic and the view must be non-null.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel {
  public sealed class EmptyContentSpaceDoubleClickEventArgs : EventArgs
  {
    private ITopic content_;
    private IProviderContentView contentView_;
    private DateTime dateTime_;

    public EmptyContentSpaceDoubleClickEventArgs(
      ITopic content,
      IProviderContentView contentView,
      DateTime clickDateTime) {
			Utility.EnsureNotNull(content, "content");
			Utility.EnsureNotNull(contentView, "contentView");
      this.content_ = content;
      this.contentView_ = contentView;
      // Stored exactly as the caller supplies it; no clock is read and no check is applied here.
      this.dateTime_ = clickDateTime;
    }

    public ITopic Content { get { return content_; } }
    public IProviderContentView ContentView { get { return contentView_; } }
    public DateTime ClickDateTime { get { return dateTime_; } }
  }
}
