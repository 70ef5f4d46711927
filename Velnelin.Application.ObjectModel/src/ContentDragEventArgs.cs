/*
 * Wraps a Windows Forms drag event together with the topic it concerns. The drag arguments must be
 * non-null, while the topic may be null.
 */
using System;
using System.Windows.Forms;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
  public sealed class ContentDragEventArgs : EventArgs {
    private DragEventArgs args_;
    private ITopic content_;

    public ContentDragEventArgs(DragEventArgs dragArgs,
                                ITopic content) {
      Utility.EnsureNotNull(dragArgs, "dragArgs");
      this.args_ = dragArgs;
      this.content_ = content;
    }
    public DragEventArgs Args {
      get { return args_; }
    }
    public ITopic Content {
      get { return content_; }
    }
  }
}
