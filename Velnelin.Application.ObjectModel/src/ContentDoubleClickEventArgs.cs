/*
 * Event data for a double-click, pairing a topic with its content view. Only the view is checked
 * non-null, so Content may be null.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
  public sealed class ContentDoubleClickEventArgs : EventArgs
  {
    private ITopic content_;
    private IProviderContentView contentView_;

    public ContentDoubleClickEventArgs(
      ITopic content,
      IProviderContentView contentView) {
      Utility.EnsureNotNull(contentView, "contentView");
      this.content_ = content;
      this.contentView_ = contentView;
    }

    public ITopic Content { get { return content_; } }
    public IProviderContentView ContentView { get { return contentView_; } }

  }
}
