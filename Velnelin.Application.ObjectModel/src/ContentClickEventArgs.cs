/*
 * Event data pairing a clicked topic with the content view it was clicked in. Both are checked
 * non-null when constructed and are read-only afterwards.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
  public sealed class ContentClickEventArgs : EventArgs
  {
    private ITopic content_;
    private IProviderContentView contentView_;

    public ContentClickEventArgs(
      ITopic content,
      IProviderContentView contentView) {
		  Utility.EnsureNotNull(content, "content");
		  Utility.EnsureNotNull(contentView, "contentView");
      this.content_ = content;
      this.contentView_ = contentView;
    }

    public ITopic Content { get { return content_; } }
    public IProviderContentView ContentView { get { return contentView_; } }
	}
}
