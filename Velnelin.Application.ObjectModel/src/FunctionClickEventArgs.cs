/*
 * Event data that carries only which function was clicked, set once in the constructor.
 */
using System;

namespace Velnelin.Application.ObjectModel
{
  public class FunctionClickEventArgs : EventArgs {
    public FunctionClickEventArgs(FunctionClicked f) {
      f_ = f;
    }

    public FunctionClicked FunctionClicked { get { return f_; } }
    private FunctionClicked f_;
  }
}
