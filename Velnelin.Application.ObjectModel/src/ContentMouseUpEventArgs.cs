/*
 * Wraps a Windows Forms mouse-up event with the topic it concerns. The mouse arguments must be
 * non-null; the topic may be null.
 */
using System;
using System.Windows.Forms;
using Velnelin.Core;

namespace Velnelin.Application.ObjectModel
{
  public sealed class ContentMouseUpEventArgs : EventArgs
  {
    private MouseEventArgs args_;
    private ITopic content_;

    public ContentMouseUpEventArgs(
      MouseEventArgs mouseArgs,
      ITopic content) {
      Utility.EnsureNotNull(mouseArgs, "mouseArgs");
      this.args_ = mouseArgs;
      this.content_ = content;
    }

    public MouseEventArgs Args { get {return args_;} }
    public ITopic Content { get { return content_; } }
  }
}
