using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Velnelin.Core;
using Velnelin.Core.Configuration;

namespace Velnelin.Application.ObjectModel {
  /// <remarks>This class implements the IView interface.
  /// All other UserControl views inherit from it.
  /// However, a class that implements the IView interface 
  /// can also inherit from the UserControl class.</remarks>
  public class UserControlViewBase : UserControl, IView {
    #region Fields -----------------------------------------------------

    /// <summary>
    /// Guards only the two event delegates below, not the view state.
    /// </summary>
    object eventLock = new object();

    #region Shared fields
    protected IShell shell_;
    #endregion
    #region Events fields
    private event EventHandler<CommandRequestEventArgs> commandRequested;
    private event EventHandler<EventArgs> signalAttention;
    #endregion
    #region View instance state
    private bool shown_ = false;
    private bool prepared_ = false;
    #endregion

    #endregion
    #region Constructor ------------------------------------------------

    public UserControlViewBase() {
      // Each view is named after its runtime type, so two instances of one view class get the same
      // name.
      this.Name = this.GetType().Name;
    }
    #endregion
    #region Scaling ----------------------------------------------------

    /// <summary>
    /// Scales the minimum and maximum size with the view, as .NET does and Mono does not: a view
    /// that grows with its font is otherwise held at its designed size and its bottom row is cut.
    /// </summary>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified) {
      Size min = MinimumSize, max = MaximumSize;
      MinimumSize = MaximumSize = Size.Empty;
      base.ScaleControl(factor, specified);
      MinimumSize = new Size((int)Math.Round(min.Width * factor.Width), (int)Math.Round(min.Height * factor.Height));
      MaximumSize = new Size((int)Math.Round(max.Width * factor.Width), (int)Math.Round(max.Height * factor.Height));
    }
    #endregion
    #region IView members ----------------------------------------------

    #region IView Members

    public Control UserInterface {
      get { return this; }
    }

    /// <summary>
    /// Runs OnPrepareView at most once; the finally marks it prepared even if it throws, so a
    /// failed preparation is never retried.
    /// </summary>
    public void PrepareView() {
      if (this.prepared_) return;
      try {
        this.OnPrepareView();
      } finally{
        this.prepared_ = true;
      }
    }

    /// <summary>
    /// Perform one time preparation, before ShownView is called.
    /// </summary>
    /// <remarks>This method ensures that the single time preparation is called only once.
    /// It will perform the nessecary actions to prepare the interface.</remarks>
    protected virtual void OnPrepareView() {
    }

    /// <summary>
    /// Overrides should call the base so Shown stays accurate.
    /// </summary>
    public virtual void ShowView() {
      shown_ = true;
    }

    public virtual void HideView() {
      shown_ = false;
    }

    public void FocusView() {
      OnFocusView();
    }

    protected virtual void OnFocusView() {}

    /// <summary>
    /// Indicates whether a view in a sessions is currently being shown.
    /// </summary>
    public bool Shown {
      get { return this.shown_; }
    }
        
    #endregion
    #region Command Events
    public event EventHandler<CommandRequestEventArgs> CommandRequested {
        add { lock(eventLock) { commandRequested += value; } }
        remove { lock(eventLock) { commandRequested -= value; } }
    }

    /// <summary>
    /// Forwards the command request to the main application.
    /// </summary>
    /// <param name="eventArgs">The requests describing which ui commands should be manipulated and how.</param>
    protected virtual void OnCommandRequest(CommandRequestEventArgs eventArgs) {
      // The delegate is copied under the lock and invoked outside it, so handlers can subscribe or
      // unsubscribe without deadlocking and a removal between check and call cannot cause a null
      // call.
      EventHandler<CommandRequestEventArgs> handlers;
      lock(eventLock) {
        handlers = this.commandRequested;
      }
      if(handlers != null)
        handlers(this, eventArgs);
    }

    /// <summary>
    /// The add command will fire a request event, it always adds the ui command to the commandToolbar.
    /// </summary>
    /// <param name="command">The command to be added to the toolbar</param>
    protected void AddCommand(ICommand command) { AddCommands(new ICommand[] {command}); }
    protected void AddCommands(IEnumerable<ICommand> commands) {
      OnCommandRequest(MakeRequestEventArgs(commands, RequestKind.Add, RequestAction.None));
    }

    protected void RemoveCommand(ICommand command) {
      RemoveCommands(new ICommand[] {command});
    }
    protected void RemoveCommands(IEnumerable<ICommand> commands) {
      OnCommandRequest(MakeRequestEventArgs(commands, RequestKind.Remove, RequestAction.None));
    }

    /// <summary>
    /// The change command requires a parameter, which dictates what operation will be  
    /// performed onto the command.
    /// </summary>
    /// <param name="command">The command which will be manipulated</param>
    /// <param name="action">The action which changes the command</param>
    /// <remarks>
    /// HideCommand and ShowCommands actions will only affect toolbar commands.
    /// </remarks>
    protected void ChangeCommand(ICommand command, RequestAction action) { ChangeCommands(new ICommand[] {command}, action); }
    protected void ChangeCommands(IEnumerable<ICommand> commands, RequestAction action) {
      OnCommandRequest(MakeRequestEventArgs(commands, RequestKind.Change, action));
    }
        
    /// <summary>
    /// A convience method in order to enable commands.
    /// </summary>
    /// <remarks>
    /// Since a lot of the events will only require enabling operation.
    /// </remarks>
    protected void EnableCommand(ICommand command) { EnableCommands(new ICommand[] {command}); }
    protected void EnableCommands(IEnumerable<ICommand> commands) {
      ChangeCommands(commands, RequestAction.Enable);
    }
        
    protected void DisableCommand(ICommand command) {  DisableCommands(new ICommand[] {command}); }
    protected void DisableCommands(IEnumerable<ICommand> commands) {
      ChangeCommands(commands, RequestAction.Disable);
    }

    protected void CheckCommand(ICommand command) { CheckCommands(new ICommand[] {command}); }
    protected void CheckCommands(IEnumerable<ICommand> commands) {
      ChangeCommands(commands, RequestAction.Check);
    }

    protected void UncheckCommand(ICommand command) { UncheckCommands(new ICommand[] {command}); }
    protected void UncheckCommands(IEnumerable<ICommand> commands) {
      ChangeCommands(commands, RequestAction.Uncheck);
    }

    protected void ShowCommand(ICommand command) { ShowCommands(new ICommand[] {command}); }
    protected void ShowCommands(IEnumerable<ICommand> commands) {
      ChangeCommands(commands, RequestAction.Show);
    }

    protected void HideCommand(ICommand command) { HideCommands(new ICommand[] {command}); }
    protected void HideCommands(IEnumerable<ICommand> commands) {
      ChangeCommands(commands, RequestAction.Hide);
    }

    /// <summary>
    /// Null commands are skipped, so an empty or all-null list still raises the event with an empty
    /// collection.
    /// </summary>
    private static CommandRequestEventArgs MakeRequestEventArgs(IEnumerable<ICommand> commands, RequestKind kind, RequestAction action) {
      CommandRequestCollection commandRequests = new CommandRequestCollection();
      foreach (ICommand command in commands)
      {
        if (command == null) continue;
        commandRequests.Add(new CommandRequest(command, kind, action));
      }
      return new CommandRequestEventArgs(commandRequests);
    }
    #endregion
    #region IShellCommunication Members
    /// <summary>
    /// The shell is only available to subclasses after this call; it stays null until then.
    /// </summary>
    public virtual void Initialize(IShell shell) {
      this.shell_ = shell;
    }
        
    #region SignalAttention
    public event EventHandler<EventArgs> SignalAttention {
        add { lock(eventLock) { signalAttention += value; } }
        remove { lock(eventLock) { signalAttention -= value; } }
    }

    protected void OnSignalAttention() {
      EventHandler<EventArgs> handlers;
      lock(eventLock) {
          handlers = this.signalAttention;
      }
      if(handlers != null)
        handlers(this, new EventArgs());
    }
    #endregion

    #endregion

    public virtual void ReactToFocus(bool flag) { }
    #endregion
  }
}
