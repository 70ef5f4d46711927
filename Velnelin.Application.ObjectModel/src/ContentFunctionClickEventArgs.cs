/*
 * Event data for a function click on content. It carries the topic, its content view and which
 * function was clicked, and only the view is checked non-null.
 */
using System;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel {
  public sealed class ContentFunctionClickEventArgs : EventArgs
  {
    private ITopic content_;
    private IProviderContentView contentView_;
    /// <summary>
    /// Set once in the constructor and returned unchanged by the FunctionClicked property.
    /// </summary>
    FunctionClicked f_;

    public ContentFunctionClickEventArgs(
      ITopic content,
      IProviderContentView contentView,
      FunctionClicked f) {
      Utility.EnsureNotNull(contentView, "contentView");
      this.content_ = content;
      this.contentView_ = contentView;
      this.f_ = f;
    }

    public ITopic Content { get { return content_; } }
    public IProviderContentView ContentView { get { return contentView_; } }
    public FunctionClicked FunctionClicked { get { return f_; } }
  }
}
